/*
 * Tutorial popup that hides both ad icons while it is open and shows its button after one second;
 * tapping OK starts a boost, turns on the fever background and brings the icons back before
 * destroying itself.
 */
using UnityEngine;
using System.Collections;
using System.Timers;

using UnityEngine.UI;

using LitJson;

using System.Collections.Generic;

public class Tutorial800 : MonoBehaviour {

	private int clickCount;

	public GameObject buttonObj;

	void Start () {

		AdsController.instance.IconHide1 ();
		AdsController.instance.IconHide2 ();

		StartCoroutine (DeleyDisp ());

	}

	private IEnumerator DeleyDisp(){

		yield return new WaitForSeconds(1.0f);

		buttonObj.SetActive(true);

	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void okOnClick(){

		// The boost ends ten seconds after the current TickSec value.
		UserData.instance.data.videoBoostOnTime = TimeHelper.TickSec() + 10;
		ShowVideoButton.instance.videoButton.SetActive (false);

		UserData.instance.data.feverTutoFlg = true;
		Main.instance.feverBG.SetActive (true);

		AdsController.instance.IconShow1 ();
		AdsController.instance.IconShow2 ();

		Destroy(gameObject);

	}


}

/*
 * Hides both ad icons during this step and shows its button after 1 s. The click restores the
 * icons and removes the step.
 */
using UnityEngine;
using System.Collections;

public class Tutorial6 : MonoBehaviour {

	public GameObject button;

	// Use this for initialization
	void Start () {
		AdsController.instance.IconHide1();
		AdsController.instance.IconHide2();
		StartCoroutine(DelayDisp());
	}

	IEnumerator DelayDisp(){
		yield return new WaitForSeconds(1);
		button.SetActive(true);
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void OnClick(){
		AdsController.instance.IconShow1();
		AdsController.instance.IconShow2();
		Destroy(gameObject);
	}
}

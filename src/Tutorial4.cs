/*
 * Tutorial step that enables vertical scrolling of the facility list when it starts. OK spawns
 * "Finger" and "Allow" prefabs under the object named Facility0. Reassigning Allow makes Update's
 * idle hint toggle the new arrow, based on cookie-count activity.
 */
using UnityEngine;
using System.Collections;

public class Tutorial4 : MonoBehaviour {
	private int clickCount;

	public GameObject win;
	public GameObject Allow;

	public GameObject Finger1;

	private float noOpeTime;

	private bool tapCheckStart;
	private decimal lastCookieCount;

	// Use this for initialization
	void Start () {

		FacilityController.instance.facilityScroll.vertical = true;
	}
	
	// Update is called once per frame
	void Update () {
		noOpeTime += Time.deltaTime;

		if(tapCheckStart && noOpeTime > 2){
			Allow.SetActive(true);
		}else{
			Allow.SetActive(false);
		}

		if(UserData.instance.data.currentCookieCount > lastCookieCount){
			noOpeTime = 0;
		}
		
		lastCookieCount = UserData.instance.data.currentCookieCount;
	}

	public void okOnClick(){

		GameObject finger = UGUITools.LoadAndAddChild(GameObject.Find("Facility0"),"Finger");
		finger.transform.localPosition = new Vector3(587.8f ,-132f,0f);
		finger.GetComponent<FingerAction>().vertical = true;

		// The field now points at the new arrow, so the idle check controls this one instead of
		// the one assigned in the scene.
		Allow = UGUITools.LoadAndAddChild(GameObject.Find("Facility0"),"Allow");
		Allow.transform.localPosition = new Vector3(785f,44f,0);
		
		win.SetActive(false);
		tapCheckStart = true;
		noOpeTime = 0f;
	}

	IEnumerator fingerAnim(){

		bool flg = false;
		// Repeats a swipe cue: Finger1 moves from y -400 to -130 over 0.3 s, and then the content
		// position is polled up to 6 times at 0.1 s.
		while(flg == false){


		Finger1.transform.localPosition = new Vector3(Finger1.transform.localPosition.x,-400f,0f);
		Finger1.SetActive(true);

		iTween.MoveTo(Finger1, iTween.Hash("y", -130f , "time" , 0.3f ,"islocal", true ,"easetype" ,iTween.EaseType.linear)); 

		for(var i = 0 ; i < 6 ; i++){
			// Scrolling the content above 100 ends the loop. A "finger" prefab is then placed
			// under Facility0.
			if(FacilityController.instance.Content.transform.localPosition.y >100){
				flg = true;
				break;
			}
			yield return new WaitForSeconds(0.1f);

		}

		Finger1.SetActive(false);
		yield return new WaitForSeconds(0.2f);
		}
		Finger1.SetActive(false);

		GameObject finger2 = UGUITools.LoadAndAddChild(GameObject.Find("Facility0"),"finger");
		finger2.transform.localPosition = new Vector3(77.8f ,-106.57f,0f);
		finger2.GetComponent<FingerAction>().vertical = true;
	}
}

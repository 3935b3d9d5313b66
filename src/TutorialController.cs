/*
 * Runs the first-run tutorial as a state machine on userData.data.tutoProgress, checked every
 * frame. Each handled value spawns a prefab or dialog and moves progress to a waiting value that
 * no branch matches, such as 15 or 61. The next step runs only once something sets the following
 * handled value, as the dialog callback does with 70. Values above 990 skip everything.
 */
using UnityEngine;
using System;
using System.Timers;

using UnityEngine.UI;

using LitJson;


public class TutorialController : MonoBehaviour {

	UserData userData;
	GameObject tutoObj;
	float tutoTimer;

	// Use this for initialization
	void Start () {
		userData = UserData.instance;

		// A progress value of 30 found at startup resumes at 40, so the enemy step runs.
		if (userData.data.tutoProgress == 30) {
			userData.data.tutoProgress = 40;
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (userData.data.tutoProgress > 990) {
			return;
		}
		// The checks run in order within one frame, so progress 0 passes through 10 and reaches
		// 15, spawning Tutorial1 on the first frame.
		if(userData.data.tutoProgress == 0){
			FacilityController.instance.facilityScroll.vertical = false;
			userData.data.tutoProgress = 10;
		}
		if (userData.data.tutoProgress == 10) {
			userData.data.tutoProgress = 15;
			tutoObj = UGUITools.LoadAndAddChild (Main.instance.uiroot, "Tutorial1");
			tutoObj.transform.localPosition = Vector3.zero;
		}
		if (userData.data.tutoProgress == 20) {
			userData.data.tutoProgress = 30;
			tutoObj = UGUITools.LoadAndAddChild (Main.instance.uiroot, "Tutorial2");
			tutoObj.transform.localPosition = Vector3.zero;
		}
		if (userData.data.tutoProgress == 40) {
			Main.instance.comeEnemy ();
			userData.data.comingEnemy = 1;
			userData.data.tutoProgress = 41;
		}
		if (userData.data.tutoProgress == 41) {
			userData.data.tutoProgress = 42;
			tutoObj = UGUITools.LoadAndAddChild (Main.instance.uiroot, "FrontTapGuard");
			// The value 50 given to the guard is the next state this method handles.
			tutoObj.GetComponent<FrontTapGuard> ().Setup (2.0f, 50);
		}
		if (userData.data.tutoProgress == 50) {
			userData.data.tutoProgress = 51;
			tutoObj = UGUITools.LoadAndAddChild (Main.instance.uiroot, "Tutorial3");
			tutoObj.transform.localPosition = Vector3.zero;
			tutoObj.name = "Tutorial3";
		}
		if (userData.data.tutoProgress == 60) {
			userData.data.tutoProgress = 61;
			// Moving progress to 61 first means the 500 cookies are granted once, and the dialog
			// callback then sets 70.
			userData.data.currentCookieCount += 500;
			DialogManager.Instance.SetLabel ("Ok", "Cancel", "Close");
			DialogManager.Instance.ShowSubmitDialog (
				string.Empty, 
				TextData.MasterByID (46).text.Replace (":", "\r\n"),
				(result) => {
					userData.data.tutoProgress = 70;
				}
			);
		}
		if (userData.data.tutoProgress == 70) {
			userData.data.tutoProgress = 71;
			tutoObj = UGUITools.LoadAndAddChild (Main.instance.uiroot, "Tutorial4");
			tutoObj.transform.localPosition = Vector3.zero;
			tutoObj.name = "Tutorial4";
		}
		if (userData.data.tutoProgress == 80) {
			userData.data.tutoProgress = 81;
			GameObject.Destroy (GameObject.Find ("Tutorial4"));
			GameObjectHelper.DestroyByTag ("finger");
		}
		if (userData.data.tutoProgress == 90) {
			userData.data.tutoProgress = 91;
			tutoObj = UGUITools.LoadAndAddChild (Main.instance.uiroot, "Tutorial5");
			tutoObj.transform.localPosition = Vector3.zero;
		}
		if (userData.data.tutoProgress == 100) {
			userData.data.currentCookieCount += 3000;
			DialogManager.Instance.SetLabel ("Ok", "Cancel", "Close");
			DialogManager.Instance.ShowSubmitDialog (
				string.Empty, 
				TextData.MasterByID (48).text.Replace (":", "\r\n"),
				(result) => {
				}
			);
			// Final step: grants 3000 cookies, schedules the next enemy, re-enables the scrolling
			// that was turned off at progress 0, sets 999 so later frames return early, and saves.
			Main.instance.nextComingEnemyTime = Main.instance.getNextComingEnemyTime();
			FacilityController.instance.facilityScroll.vertical = true;
			userData.data.tutoProgress = 999;
			AdsController.instance.IconShow1 ();
			AdsController.instance.IconShow2 ();
			UserData.Save ();
		}
	}
}

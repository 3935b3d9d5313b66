/*
 * Second tutorial step. After the first window is closed, the hint arrow shows after 2 s without
 * the per-tap value rising. When that value exceeds 4, the hints are hidden and the second window
 * opens 2.5 s later. Its button sets progress to 40 and removes the tutorial.
 */
using UnityEngine;
using System.Collections;

public class Tutorial2 : MonoBehaviour {
	private int clickCount;
	
	public GameObject win1;
	public GameObject win2;
	public GameObject Allow;
	public GameObject finger;

	private float noOpeTime;

	private bool tapCheckStart;
	private decimal lastClickMakeCount;

	private bool win2Flg;

	public GameObject btn1Obj;
	public GameObject btn2Obj;

	// Use this for initialization
	void Start () {
		StartCoroutine(GameObjectHelper.DeleyObjectShow(btn1Obj));
	}
	
	// Update is called once per frame
	void Update () {
		noOpeTime += Time.deltaTime;
		
		if(tapCheckStart && noOpeTime > 2){
			Allow.SetActive(true);
		}else{
			Allow.SetActive(false);
		}

		// win2Flg makes the second window's opening coroutine start only once, even though the
		// condition stays true on later frames.
		if(UserData.instance.data.clickMakeCount > 4 && win2Flg == false){

			win2Flg = true;
			tapCheckStart = false;
			finger.SetActive(false);
			Allow.SetActive(false);

			StartCoroutine(Win2OpenProc());
			 
		}

		// An increase in per-tap value counts as activity and resets the idle timer.
		if(UserData.instance.data.clickMakeCount > lastClickMakeCount){
			noOpeTime = 0;
		}
		
		lastClickMakeCount = UserData.instance.data.clickMakeCount;
	}

	IEnumerator Win2OpenProc(){
		yield return new WaitForSeconds(2.5f);
		win2.SetActive(true);
		StartCoroutine(GameObjectHelper.DeleyObjectShow(btn2Obj));
	}

	public void OnClick(){
		win1.SetActive(false);
		tapCheckStart = true;
		noOpeTime = 0f;
	}

	public void OnClick2(){
		UserData.instance.data.tutoProgress = 40;
		Destroy(gameObject);
	}
}

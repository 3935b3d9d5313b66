/*
 * Tracks idle time against the per-tap value and toggles the hint arrow. OnClick only hides the
 * window.
 */
using UnityEngine;

public class Tutorial3 : MonoBehaviour {
	private int clickCount;

	public GameObject win1;
	public GameObject Allow;
	
	private float noOpeTime;
	
	private bool tapCheckStart;

	private decimal lastClickMakeCount;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		noOpeTime += Time.deltaTime;
		
		if(tapCheckStart && noOpeTime > 2){
			Allow.SetActive(true);
		}else{
			Allow.SetActive(false);
		}

		// An increase since last frame resets the idle timer.
		if(UserData.instance.data.clickMakeCount > lastClickMakeCount){
			noOpeTime = 0;
		}

		lastClickMakeCount = UserData.instance.data.clickMakeCount;
	}

	public void OnClick(){
		win1.SetActive(false);
	}
}

/*
 * First tutorial step. Once OK closes the window, a hint arrow appears whenever 2 s pass without
 * the current cookie count rising. When the count exceeds 19, progress becomes 20 and the tutorial
 * removes itself.
 */
using UnityEngine;

public class Tutorial1 : MonoBehaviour {
	private int clickCount;

	public GameObject win;
	public GameObject Allow;

	private float noOpeTime;

	private bool tapCheckStart;

	private decimal lastCookieCount;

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

		if(UserData.instance.data.currentCookieCount > 19){
			UserData.instance.data.tutoProgress = 20;
			Destroy(gameObject);
		}

		// Compares with last frame's count, so any gain resets the idle timer.
		if(UserData.instance.data.currentCookieCount > lastCookieCount){
			noOpeTime = 0;
		}

		lastCookieCount = UserData.instance.data.currentCookieCount;
	}

	public void okOnClick(){
		win.SetActive(false);
		tapCheckStart = true;
		noOpeTime = 0f;
	}
}

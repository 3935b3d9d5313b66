/*
 * Loads the scene named Target on a button click, on any screen click or after LoadTime seconds,
 * each as enabled by its flag, but only once AllowTime seconds have passed since Start.
 */
using UnityEngine;
using System.Collections;

public class LoadScene : MonoBehaviour {
	
	public string Target;
	
	public bool OnClickLoad;
	
	public bool OnScreenClickLoad;
	
	public bool OnTimeLoad;
	
	public float LoadTime;
	
	public float AllowTime;

	private float timer = 0;
	
	private bool allowed;
	
	
	void Start () {
		if (AllowTime <= 0) {
			allowed = true;
		} else {
			StartCoroutine(AllowWait());
		}
		
		if (OnTimeLoad) {
			StartCoroutine(OnTimer());
		}
		
	}
	
	IEnumerator OnTimer (){
		
		
		yield return new WaitForSeconds(LoadTime);
		
		// If AllowTime exceeds LoadTime, allowed is still false here, and the timed load is
		// dropped for good.
		_LoadScene();
		
		
	}
	
	
	
	
	
	IEnumerator AllowWait (){
		

		yield return  new WaitForSeconds(AllowTime);
		
		allowed = true;
					
	}
	
	
	
	
	
	void Update () {
	
		if (Input.GetMouseButtonDown(0)) {
			if (OnScreenClickLoad) {
				_LoadScene ();
			}
		}
	
	}
	
	void OnClick () {
		if (OnClickLoad) {
			_LoadScene ();
		}
	}
	
	void OnMouseUpAsButton () {
		if (OnClickLoad) {
			_LoadScene ();
		}
	}
	
	
	void _LoadScene (){
		if (allowed) {
			Application.LoadLevel(Target);
		}
	}
	
}

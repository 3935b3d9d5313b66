/*
 * Tweens a CanvasGroup's alpha from from to to over tweenDuration with iTween, optionally on
 * Start; iTween calls OnColorUpdated by name with each value.
 */
using UnityEngine;
using System.Collections;

public class FadeCanvasGroup : MonoBehaviour {
	
	public float from;
	
	public float to;
	
	public bool autoStart;
	
	public float tweenDuration = 1.0f;
	
	// Use this for initialization
	void Start () {
		if (autoStart) {Fade ();}
	}

	public void Fade (){
		
		Hashtable table = new Hashtable ();
		table.Add("from", from);
		table.Add("to", to);
		table.Add("time", tweenDuration);
		table.Add("onupdate", "OnColorUpdated");
		
		iTween.ValueTo (gameObject, table);
		
	}
	
	/// <summary>
	/// Overwrites the stored fields, so a later parameterless Fade repeats these values.
	/// </summary>
	public void Fade (float paramFrom,float paramTo,float paramDuration ){

		from = paramFrom;
		to = paramTo;
		tweenDuration = paramDuration;
		
		Fade ();
		
	}

	void OnColorUpdated(float a){
		GetComponent<CanvasGroup>().alpha = a;
	}
}

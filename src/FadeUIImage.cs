/*
 * Fades a UI Image's alpha with iTween from from to to over tweenDuration, starting in Start when
 * autoStart is set, or whenever Fade is called.
 */
using UnityEngine;
using System.Collections;

public class FadeUIImage : MonoBehaviour {
	
	public float from;
	
	public float to;
	
	public bool autoStart;
	
	public float tweenDuration = 1.0f;
	
	// Use this for initialization
	void Start () {
		if (autoStart) { Fade();}
	}

	public void Fade (){
		
		Hashtable table = new Hashtable ();
		table.Add("from", from);
		table.Add("to", to);
		table.Add("time", tweenDuration);
		table.Add("onupdate", "OnColorUpdated");
		
		iTween.ValueTo (gameObject, table);

	}

	
	public void Fade (float paramFrom,float paramTo,float paramDuration ){

		from = paramFrom;
		to = paramTo;
		tweenDuration = paramDuration;
		
		Fade ();
		
	}


	
	/// <summary>
	/// Named in the onupdate entry, so iTween finds it by that string; renaming it stops the fade
	/// from applying.
	/// </summary>
	void OnColorUpdated(float a){
		Color temp = GetComponent<UnityEngine.UI.Image>().color;
		GetComponent<UnityEngine.UI.Image>().color  = new Color(temp.r, temp.g, temp.b, a);
	}
}

/*
 * Tweens the SpriteRenderer's alpha from from to to over tweenDuration through iTween's ValueTo;
 * Fade must be called because Start does nothing.
 */
using UnityEngine;
using System.Collections;

public class FadeSpriteRenderer : MonoBehaviour {

	public float from;
	
	public float to;
	
	public float tweenDuration = 1.0f;
	
	// Use this for initialization
	void Start () {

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
	/// Rebuilds the colour keeping red, green and blue, since only the alpha is tweened.
	/// </summary>
	void OnColorUpdated(float a){
		Color temp = GetComponent<SpriteRenderer>().color;
		GetComponent<SpriteRenderer>().color  = new Color(temp.r, temp.g, temp.b, a);
	}
}

/*
 * Plays a one-shot explosion: the fire grows to full scale over 0.25 s, starts a 0.3 s fade after
 * 0.15 s, and the object is destroyed 0.65 s after Anim starts.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Explosion : MonoBehaviour {

	public GameObject fire; 

	// Use this for initialization
	void Start () {
	
	}

	public void Anim() {
		StartCoroutine(AnimCo());
	}

	IEnumerator AnimCo() {
		iTween.ScaleTo(fire.gameObject, iTween.Hash("x", 1.0f, "y",1.0f, "time", 0.25f, "easetype", iTween.EaseType.linear));
		yield return new WaitForSeconds(0.15f);
		fire.GetComponent<FadeUIImage>().Fade(1.0f, 0.0f, 0.3f);
		yield return new WaitForSeconds(0.5f);
		Destroy(gameObject);
	}

	// Update is called once per frame
	void Update () {
	
	}
}

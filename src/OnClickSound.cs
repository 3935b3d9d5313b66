/*
 * Plays clip on click and ignores further clicks for 2 seconds after each play, as next counts
 * down every frame.
 */
using UnityEngine;

public class OnClickSound : MonoBehaviour {
	
	public AudioClip clip;
	
	float next;
	
	void Start () {
		
	}
	void Update () {
		next -= Time.deltaTime; 
	}
	
	void OnMouseUpAsButton () {
		OnClick();
	}
	
	
	void OnClick () {
		if (next > 0) { return; }
		
		AudioSource.PlayClipAtPoint(clip, Vector3.zero);
		next = 2.0f;
	}
}

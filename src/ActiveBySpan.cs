using UnityEngine;
using System.Collections;

/// <summary>
/// Every 0.1 s shows target while the time since start lies inside one of the spans (x to y
/// seconds) and hides it otherwise, acting only when that changes.
/// </summary>
public class ActiveBySpan : MonoBehaviour {
	
	
	public GameObject target;
	
	public Vector2[] list;
	
	private bool last;
	
	// Use this for initialization
	void Start () {

		StartCoroutine(Update01sec ());
	}
	
	
	IEnumerator Update01sec () {
		float start = Time.time;
		while (true) {
			float t = Time.time - start;
			bool now = false;
			foreach (Vector2 span in list) {
				if (t >= span.x && t < span.y) { now = true; }
			}
			if (now != last) {
				target.SetActive (now);
				last = now;
			}
			yield return new WaitForSeconds (0.1f);
		}
	}
	
	
}

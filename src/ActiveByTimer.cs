/*
 * Hides target at Start, then counts StartAt and EndAt down every frame, shows target once StartAt
 * reaches zero and destroys this object once EndAt also has.
 */
using UnityEngine;

public class ActiveByTimer : MonoBehaviour {
	
	public float StartAt;
	
	public float EndAt;
	
	public GameObject target;

	private bool started;
	
	// Use this for initialization
	void Start () {
		
		target.SetActive(false);
		
	}
	
	// Update is called once per frame
	void Update () {
		
		StartAt -= Time.deltaTime;
		EndAt -= Time.deltaTime;
		
		if (!started) {
				if (StartAt <= 0f) {
					target.SetActive(true);
					started = true;
				}
		}
		if (started) {
				if (EndAt <= 0f) {
					Destroy(gameObject);
				}
		}
		
	}
}

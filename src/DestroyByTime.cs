/*
 * Destroys this GameObject time seconds after Start runs.
 */
using UnityEngine;

public class DestroyByTime : MonoBehaviour {
	
	public float time;
	
	void Start () {
		
		Destroy(gameObject,time);
	}
	
}

using UnityEngine;
using System.Collections;

/// <summary>
/// Holds a target, a list of spans and a last-state flag, but the coroutine yields nothing.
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
		
		
		return null;
		
	}
	
	
}

/*
 * Destroys its own GameObject when OnClick is called.
 */
using UnityEngine;

public class ClickToDestroy : MonoBehaviour {
	
	void Start () {
		
	}
	
	void Update () {
		
	}
	
	public void OnClick () {
		Destroy (this.gameObject);
	}
}

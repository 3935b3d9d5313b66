using UnityEngine;

/// <summary>
/// Has only empty Start and Update, so adding it to an object does nothing.
/// </summary>
public class OnClickDebug : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
}

/*
 * At start, sets a fullscreen resolution whose height is scale and whose width keeps the screen's
 * current aspect ratio.
 */
using UnityEngine;

public class ApplicationInitiater : MonoBehaviour {
	
	public int scale;
	
	// Use this for initialization
	void Start () {
		ScaleScreen();
	}
	
	void ScaleScreen () {
		
		float ratio = (float)scale / (float) Screen.height;
		int width = Mathf.RoundToInt(Screen.width * ratio);

		Screen.SetResolution(width, scale, true);
		
	}
	

	void Update () {
	}
}

using UnityEngine;

/// <summary>
/// Debug slider that speeds up game time and the attached audio pitch together, from 1 to 10 times.
/// </summary>
public class EndingDebug : MonoBehaviour {
	
	private float timescale = 1;
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
	void OnGUI () {
		GUILayout.BeginArea (new Rect (0, Screen.height * 0.9f, Screen.width, Screen.height * 0.1f));
		timescale = GUILayout.HorizontalSlider (timescale, 1, 10);
		GUILayout.EndArea ();
		// Applied on every OnGUI call, so timeScale is overridden even while the slider is
		// untouched.
		Time.timeScale = timescale;
		GetComponent<AudioSource>().pitch = timescale;
	}
}

/*
 * Shows a downloaded texture as a clickable banner that opens TargetURL when released.
 */
using UnityEngine;

public class PRTexture : MonoBehaviour {
	
	private string TargetURL;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	public void SetTexture (Texture2D tex) {
		GetComponent<GUITexture>().texture = tex;
		// Scales vertically by screen width over texture width; for example, 1080 / 540 gives 2.
		float ratioX = (float)Screen.width / (float)tex.width;
		transform.localScale = new Vector3(1,ratioX,1);
	}
	
	public void SetURL (string url) {
		TargetURL = url;
	}
	
	void OnMouseUpAsButton () {
		if (TargetURL == string.Empty) { return; }
		
		Application.OpenURL(TargetURL);
	}
}

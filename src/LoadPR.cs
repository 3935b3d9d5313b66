/*
 * Downloads a data text and an image in parallel from two URLs, and each coroutine calls OpenLink
 * when it finishes. Only after both have arrived does OpenLink give the image and the current
 * platform's link to PRTexture and show the target and its black backing.
 */
using UnityEngine;
using System.Collections;

[ExecuteInEditMode]
public class LoadPR : MonoBehaviour {

	public GUITexture target;
	public GUITexture blackback;
	public string DataURL;
	public string ImageURL;
	
	private string dist;
	private Texture2D tex;
	private bool DataLoaded;
	private bool ImageLoaded;
	
	
	void Awake () {
		StartCoroutine(LoadData());
		StartCoroutine(LoadImage());
	}
	
	
	IEnumerator LoadData () {
		WWW w = new WWW (DataURL);
		yield return w;

		Hashtable LoadedData = HashtableHelper.ParseStrToTable (w.text,'}','{');
		dist = LoadedData.Contains(Application.platform.ToString()) ? (string)LoadedData[Application.platform.ToString()] : string.Empty;
		
		// If the table has no entry for Application.platform, DataLoaded stays false and the
		// banner never shows.
		if (dist != string.Empty) {
			DataLoaded = true;
		}
		
		OpenLink ();
		
	}
	
	IEnumerator LoadImage () {
		WWW w = new WWW (ImageURL);
		yield return w;

		tex = w.texture;
		ImageLoaded = true;
		
		OpenLink ();
		
	}
	
	private void OpenLink () {
		
		if (DataLoaded && ImageLoaded){
			PRTexture prTexture = target.GetComponent<PRTexture>();
			prTexture.SetTexture (tex);
			prTexture.SetURL (dist);
			target.enabled = blackback.enabled = true;
		}
		
	}
	
	
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
}

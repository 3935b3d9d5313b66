using UnityEngine;

public class RecommendController : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

  /// <summary>
  /// Opens the developer's Google Play page outside the app.
  /// </summary>
  public void OnClick() {
    Application.OpenURL("https://play.google.com/store/apps/developer?id=Sample+Studio");
  }
}

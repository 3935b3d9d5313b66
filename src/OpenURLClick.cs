using UnityEngine;

public class OpenURLClick : MonoBehaviour {

	public RuntimePlatform[] platform;
	public string[] url;
	public string urlOther;
	public string Kindle;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	void OpenURL (string url) {
		#if !UNITY_EDITOR
			Application.OpenURL (url);
		#endif
	}
	
	
	void OnClick () {
            		
		Debug.Log ("************** OpenURL");
		
		UserData userData = UserData.instance;
		userData.data.appReview = true;
		UserData.Save();
		
		OpenURL (GetURL());
	}
	
	string GetURL (){

		for (int i = 0 ; i < platform.Length ; i++){
			RuntimePlatform p = platform[i];
			if (Application.platform == p) {
				return url[i];
			}
		}
		
		return (urlOther);
		
	}


}

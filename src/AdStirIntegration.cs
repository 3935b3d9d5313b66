/*
 * Wraps the AdStir rewarded video for one spot: Start registers the callbacks and loads, OnLoad
 * marks the ad ready and shows this object, and Show plays it after a one-second wait. OnComplete,
 * OnCancel and OnFailToLoad clear loaded; after a completed view, OnClose reports the reward to
 * AdsController, and OnClose then requests the next ad.
 */
using UnityEngine;
using System.Collections;

public class AdStirIntegration : MonoBehaviour {

	const string media = "MEDIA-PLACEHOLDER";
	const int spot = 1;

	/// <summary>
	/// Set in Awake so other scripts can reach this object before its Start runs.
	/// </summary>
	public static AdStirIntegration instance;

	private AdstirVideoReward videoReward;
	
	public bool loaded;
	
	public bool loadError;
	
	public bool videoCompleteFlg;

	void Awake () {
		instance = this;
	}
	
	public void Start () {
		gameObject.SetActive(false);
		AdstirVideoReward.SetMediaUserID ("Please Set Unique User Identifier");
		AdstirVideoReward.Init (media, new int[] { spot });
		AdstirVideoReward.OnLoad = OnLoad;
		AdstirVideoReward.OnFailToLoad = OnFailToLoad;
		AdstirVideoReward.OnComplete = OnComplete;
		AdstirVideoReward.OnCancel = OnCancel;
		AdstirVideoReward.OnClose = OnClose;
		Load ();
		
	}
	
	public void Load (){
		Debug.Log("############### AdStir Load");

		// Skipping when loaded keeps a ready ad from being requested again; the object stays
		// hidden until OnLoad.
		if(!loaded)
		{
			AdstirVideoReward.Load (spot);
			videoCompleteFlg = false;
			gameObject.SetActive(false);
		}
	}
	
	public void Show (){

		StartCoroutine(ShowWithWait());
		
	}
	
	
	IEnumerator ShowWithWait (){

		if (loaded) {
			InterstitialCompatibilityPlugin.InterstitialCompat();
			yield return new WaitForSeconds(1);
			AdstirVideoReward.Show (spot);
		}
		
		yield return null;
	}


	public void OnLoad(int spot) {
		Debug.Log ("AdStir Loaded.");
		loaded = true;
		gameObject.SetActive(true);

	}

	public void OnFailToLoad(int spot) {
		Debug.Log ("AdStir Failed to load.");
		loadError = true;
		loaded = false;
	}

	public void OnComplete(int spot){
		Debug.Log ("Rewarded");
		videoCompleteFlg = true;
		loaded = false;
		// OnComplete calls OnClose itself, so the reward is paid there while videoCompleteFlg is
		// still set.
		OnClose(spot);
	}
	
	public void OnCancel(int spot){
		Debug.Log ("Canceld.");
		loaded = false;
		AdsController.instance.ShowVideoFlg = false;
		BGMManager.instance.Mute(false);
	}
	
	public void OnClose(int spot){
		Debug.Log ("Interstitial Closed.");
		BGMManager.instance.Mute(false);
		if(videoCompleteFlg)
		{
			videoCompleteFlg = false;
			AdsController.instance.videoAdsComplete(AdStirIntegration.spot);
		}
		
		Load ();
	}
}

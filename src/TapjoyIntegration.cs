/*
 * Static wrapper around the Tapjoy Unity SDK. Init must run before any content is loaded; it
 * subscribes handlers to connect, video, currency and placement events and sets user info. The
 * video and offerwall placements are created lazily, requested, and shown only when ready. After a
 * connect, the offerwall is preloaded. Dismissing the offerwall reloads it and queries the
 * currency balance, which is credited as crystals and then spent. Dismissing a completed video
 * reports it to AdsController. The static flags videoCompleteFlg and loadErrorVideo carry state
 * between callbacks and other code.
 */
using UnityEngine;
using System;

public class TapjoyIntegration : object{
	
	public static TapjoyUnity.TJPlacement placementVideo = null;
	public static TapjoyUnity.TJPlacement placementOfferwall = null;
	public static TapjoyUnity.TJPlacement placementAppClose;

	public static GameObject bgmObject;
    public static bool        videoCompleteFlg;
    public static bool        loadErrorVideo;

	public bool viewIsShowing;
	public static bool isConnected;
	public static bool GetingCurrencyBalanceResponse;

	public static void Init(){

		Debug.Log("********* Tapjoy Init **********");
		// Initialize for connect callbacks.
		TapjoyUnity.Tapjoy.OnConnectSuccess += HandleOnConnectSuccess;	
		TapjoyUnity.Tapjoy.OnConnectFailure += HandleOnConnectFailure;
		
		// Initialize for video ad callbacks.
		TapjoyUnity.Tapjoy.OnVideoStart +=   HandleOnVideoStart;	
		TapjoyUnity.Tapjoy.OnVideoError +=   HandleOnVideoError;
		TapjoyUnity.Tapjoy.OnVideoComplete +=HandleOnVideoComplete;	

		// get currency
		TapjoyUnity.Tapjoy.OnGetCurrencyBalanceResponse +=
			HandleOnGetCurrencyBalanceResponse;	
		TapjoyUnity.Tapjoy.OnGetCurrencyBalanceResponseFailure +=
			HandleOnGetCurrencyBalanceResponseFailure;	

		// spand currency
		TapjoyUnity.Tapjoy.OnSpendCurrencyResponse +=
			HandleOnSpendCurrencyResponse;
		TapjoyUnity.Tapjoy.OnSpendCurrencyResponseFailure +=
			HandleOnSpendCurrencyResponseFailure;

		// earn currency
		TapjoyUnity.Tapjoy.OnEarnedCurrency +=
			HandleOnEarnedCurrency;

		// awerd currency
		TapjoyUnity.Tapjoy.OnAwardCurrencyResponse +=
			HandleAwardCurrencyResponse;
		TapjoyUnity.Tapjoy.OnAwardCurrencyResponseFailure +=
			HandleAwardCurrencyResponseFailure;

		// Initialize Placements
		TapjoyUnity.TJPlacement.OnRequestSuccess += HandleOnPlacementRequestSuccess;		

		TapjoyUnity.TJPlacement.OnRequestFailure += HandleOnPlacementRequestFailure;
		TapjoyUnity.TJPlacement.OnContentReady += HandleOnPlacementContentReady;
		TapjoyUnity.TJPlacement.OnContentShow += HandleOnPlacementContentShow;	
		TapjoyUnity.TJPlacement.OnContentDismiss += HandleOnPlacementContentDismiss;	
		TapjoyUnity.TJPlacement.OnPurchaseRequest += HandleOnPurchaseRequest;		
		TapjoyUnity.TJPlacement.OnRewardRequest += HandleOnRewardRequest;

		// setting info
		TapjoyUnity.Tapjoy.SetAppDataVersion("99999999");
		TapjoyUnity.Tapjoy.SetUserID(SystemInfo.deviceUniqueIdentifier);
		TapjoyUnity.Tapjoy.SetUserLevel(1);
		TapjoyUnity.Tapjoy.SetUserFriendCount(0);
		TapjoyUnity.Tapjoy.SetUserCohortVariable(1,"User");

        // Clears any completion left over, so a video dismissed later pays only after its own
        // completion event.
        videoCompleteFlg = false;

	}

    /// <summary>
    /// Removes only the placement handlers. Connect, video and currency handlers stay subscribed.
    /// </summary>
    public static void Destroy(){
        TapjoyUnity.TJPlacement.OnContentDismiss -= HandleOnPlacementContentDismiss;
        TapjoyUnity.TJPlacement.OnContentReady -= HandleOnPlacementContentReady;
        TapjoyUnity.TJPlacement.OnContentShow -= HandleOnPlacementContentShow;
        TapjoyUnity.TJPlacement.OnRequestFailure -= HandleOnPlacementRequestFailure;
        TapjoyUnity.TJPlacement.OnRequestSuccess -= HandleOnPlacementRequestSuccess;
        
        TapjoyUnity.TJPlacement.OnPurchaseRequest -= HandleOnPurchaseRequest;
        TapjoyUnity.TJPlacement.OnRewardRequest -= HandleOnRewardRequest;
        
    }

	public static void LoadVideoContent(){
		

		// The placement is created once and reused, but every call requests fresh content.
		if(placementVideo == null){
			 ShowMessage("************** Tapjoy CreatePlacement************");
			placementVideo = TapjoyUnity.TJPlacement.CreatePlacement("placement_video_android");
		}
			
		if(placementVideo != null){
			ShowMessage("************** Tapjoy Request Content************");
			placementVideo.RequestContent();
		}
	}

	public static void showVideoContent(){
		// Requires LoadVideoContent to have created the placement. Nothing is shown unless content
		// is ready.
		if(placementVideo.IsContentReady()){
			InterstitialCompatibilityPlugin.InterstitialCompat();
			placementVideo.ShowContent();
		}
	}

	public static void LoadOfferwallContent(){
		ShowMessage("************** Tapjoy LoadOfferwallContent************");

		if(placementOfferwall == null){
			ShowMessage("************** Tapjoy CreatePlacement************");
			placementOfferwall = TapjoyUnity.TJPlacement.CreatePlacement("placement_offerwall_android");
		}
		if(placementOfferwall != null){
			ShowMessage("************** Tapjoy Request Content************");
			placementOfferwall.RequestContent();
		}
	}

	public static void showOfferwallContent(){
		ShowMessage("************** Tapjoy ShowOfferwallContent************");
		// Like the video, this requires LoadOfferwallContent to have run first.
		if(placementOfferwall.IsContentReady() ){
			ShowMessage("************** Tapjoy ShowOfferwallContent Content Ready************");
			// TJPlacement.ShowContent() launches the Tapjoy Offerwall
			placementOfferwall.ShowContent();
		}else{
			ShowMessage("************** Tapjoy ShowOfferwallContent Content NG************");
		}
	}

	public static void Quit(){
		ShowMessage("placementAppClose == null ?" + (placementAppClose == null) + " isReady:" + (placementAppClose != null && placementAppClose.IsContentReady()));

		// If app-close content is ready, it is shown instead of quitting. On iPhone the method
		// returns without unsubscribing or quitting.
		if(placementAppClose != null && placementAppClose.IsContentReady()){
			placementAppClose.ShowContent();
		}else{

		if(Application.platform == RuntimePlatform.IPhonePlayer )
			return;
		
        Debug.Log("************************** Tapjoy Application Quit");

        Destroy();
		Application.Quit();
		}
	}
		
	private static void HandleOnOffersResponseFailure(string error){
		ShowMessage("HandleOnOffersResponseFailure:" + error);

	}

	private static void HandleOnOffersResponse(){
		
	}

	/// <summary>
	/// format always goes through string.Format, so it must be a valid composite format even when
	/// no args are passed.
	/// </summary>
	public static void ShowMessage(string format, params object [] args){
		string message = string.Format(format,args);
		Debug.Log(message);
	}
	

	// Connect Callbacks 

    private static void HandleOnConnectSuccess()
	{
		ShowMessage("TapjoyIntegration.HandleOnConnectSuccess");
		isConnected = true;
		// Preloads the offerwall as soon as the connection exists.
		LoadOfferwallContent();
	} 
	
    
	private static void HandleOnConnectFailure()
	{
	    ShowMessage("HandleOnConnectFailure");	
	}

	// Video Callbacks.
    
	private static void HandleOnVideoStart(){
		// Music stays muted while a video plays. It is unmuted on error or when any placement is
		// dismissed.
		BGMManager.instance.Mute(true);
	    ShowMessage("HandleOnVideoStart");
	}

	private static void HandleOnVideoError(string error){
		BGMManager.instance.Mute(false);
		// A failed video clears AdsController's ShowVideoFlg.
		AdsController.instance.ShowVideoFlg = false;
	    ShowMessage("HandleOnVideoError");
	}
    
	private static void HandleOnVideoComplete(){
		 ShowMessage("***************HandleOnVideoComplete");
		// Only records completion. The reward waits for the dismiss callback.
		videoCompleteFlg = true;

	} 

	private static void HandleOnViewDidClose(int type){
		ShowMessage("HandleOnViewDidClose: " + type);

	}
	
    
	// The on view will close callback
   
	private static void HandleOnViewWillClose(int type){
		ShowMessage("HandleOnViewWillClose: " + type);
	}
  
	// The on view did open callback
 
	private static void HandleOnViewDidOpen(int type){
		ShowMessage("HandleOnViewDidOpen: " + type);
	}
    
	// The on view will open callback
   
	private static void HandleOnViewWillOpen(int type){
		ShowMessage("HandleOnViewWillOpen: " + type);
	}
	
	// The currency balance response callback
	private static void HandleOnGetCurrencyBalanceResponse(string currencyName, int amount)
	{
	    ShowMessage("HandleOnGetCurrencyBalanceResponse  Currency Balance: " + currencyName + " " + amount);
		// With a balance of 5, the dialog shows text entry 55 with ##num## replaced by 5, the
		// player gains 5 crystals, and the data is saved before 5 is spent on the server. A
		// balance of 0 or less does nothing.
		if(amount > 0){
			DialogManager.Instance.SetLabel("Ok","Cancel","Close");
			DialogManager.Instance.ShowSubmitDialog( TextData.MasterByID(55).text.Replace("##num##" , amount.ToString()) , (bool result) => 
				{Debug.Log("submited!");});
			UserData.instance.data.currentCrystal += amount;

			UserData.Save();

			// The spend result is only logged by the spend handlers; the crystals are already
			// credited.
			TapjoyUnity.Tapjoy.SpendCurrency(amount); // spend the crarended crystal.
		}
	}
	
    
	// The currency balance response failure callback.
	private static void HandleOnGetCurrencyBalanceResponseFailure(string error)
	{
		Debug.Log("C#: HandleOnGetCurrencyBalanceResponseFailure: " + error);
	}

	private static void HandleOnSpendCurrencyResponse(string currencyName, int amount){
		ShowMessage("HandleON Spend LoveCrystal :" + amount);	
	}

	private static void HandleOnSpendCurrencyResponseFailure(string error)
	{
		Debug.Log("C#: HandleOnSpendCurrencyResponseFailure: " + error);
	}

	private static void HandleOnEarnedCurrency(string currencyName, int amount)
	{
	    ShowMessage("HandleOnEarnedCurrency Currency Balance: " + currencyName + " " + amount);
	}


	private static void HandleAwardCurrencyResponse(string currencyName, int balance) 
	{
	    Debug.Log("C#: HandleOnAwardCurrencySucceeded: currencyName: " + currencyName + ", balance: " + balance);
	}
    
	private static void HandleAwardCurrencyResponseFailure(string error)
	{
		Debug.Log("C#: HandleOnAwardCurrencyResponseFailure: " + error);
	}

	// Placement Callbacks.

	private static void HandleOnPlacementRequestSuccess(TapjoyUnity.TJPlacement placement)
	{
		ShowMessage("HandleOnPlacementRequestSuccess({0}), isAvailable={1}, isReady={2}", placement.GetName(), placement.IsContentAvailable(),placement.IsContentReady());

		// Only the video placement updates loadErrorVideo. Results for other placements are just
		// logged.
		if(placementVideo == placement){
			loadErrorVideo = false;
		}
	}
    
    
	private static void HandleOnPlacementRequestFailure(TapjoyUnity.TJPlacement placement, string error)
	{
		ShowMessage("HandleOnPlacementRequestFailure({0}, {1})", placement.GetName(), error);

		if(placementVideo == placement){
			loadErrorVideo = true;
		}
	}
    
    
	private static void HandleOnPlacementContentReady(TapjoyUnity.TJPlacement placement)
	{
		ShowMessage("HandleOnPlacementContentReady({0})", placement.GetName());
	
		if(placementVideo == placement){
			loadErrorVideo = false;
		}
	}
	
    
	private static void HandleOnPlacementContentShow(TapjoyUnity.TJPlacement placement)
	{
		ShowMessage("HandleOnPlacementContentShow({0})", placement.GetName());
	}
    
	private static void HandleOnPlacementContentDismiss(TapjoyUnity.TJPlacement placement)
	{
		ShowMessage("************ HandleOnPlacementContentDismiss({0})", placement.GetName());

		// Each offerwall close reloads it for next time and checks for currency earned inside it.
		if(placement == placementOfferwall){
			LoadOfferwallContent();
			TapjoyUnity.Tapjoy.GetCurrencyBalance();
		}else
        if(placement == placementVideo && videoCompleteFlg){
            videoCompleteFlg = false;
            AdsController.instance.videoAdsComplete(0);
		}
		

		// Unmutes after any dismiss, including the offerwall.
		BGMManager.instance.Mute(false);
	}

	public static void deleySpend(){
		TapjoyUnity.Tapjoy.SpendCurrency(1);
	}

	private static void HandleOnPurchaseRequest(TapjoyUnity.TJPlacement placement, TapjoyUnity.TJActionRequest actionRequest, string productId)
	{
		ShowMessage("HandleOnPurchaseRequest {0} {1} {2}", placement.GetName(), actionRequest.requestID, productId);
		// Acknowledges the request without granting anything in this code.
		actionRequest.Completed();
	}
	
    
	private static void HandleOnRewardRequest(TapjoyUnity.TJPlacement placement, TapjoyUnity.TJActionRequest actionRequest, string itemId, int quantity)
	{
		ShowMessage("HandleOnRewardRequest {0} {1} {2} {3}", placement.GetName(), actionRequest.requestID, itemId, quantity);
		actionRequest.Completed();
	}


   



}

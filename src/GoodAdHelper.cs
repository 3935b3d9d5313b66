/*
 * Shows an interstitial ad on Android. It fetches the current Unity activity through UnityPlayer
 * and passes it to the SDK's static showInterstitialV2 method, reassigning the static fields on
 * every call.
 */
using UnityEngine;

public class GoodAdHelper {

    private static AndroidJavaClass plugin;
    private static AndroidJavaClass unityPlayer;
    private static AndroidJavaObject activity;

    public GoodAdHelper()
	{
        
	}

    public static void LoadShowGoodAd()
    {

        unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        
        //UnityPlayerActivityからcurrentActivityフィールドを参照
        activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");

        //goodADSDKクラスを参照。
        plugin = new AndroidJavaClass("com.revolabinc.goodad.goodADSDK");

        //goodADSDKクラスの、showInterstitialV2メソッドを呼ぶ
        plugin.CallStatic("showInterstitialV2", activity);
    }

}

using UnityEngine;
using System.Collections;

/// <summary>
/// Ads of the main screen: the video ad settings, the Tapjoy start, the two ad icons, the
/// interstitial, the offerwall and the reward for a watched video.
/// </summary>
public class AdsController : MonoBehaviour {
	public static AdsController instance;

	public GameObject adIcon1;
	public GameObject adIcon2;

	/// <summary>
	/// True while a video is being shown. ShowCMDialog sets it; the ad callbacks clear it.
	/// </summary>
	public bool ShowVideoFlg;

	/// <summary>
	/// Which network goes first (id 0 Tapjoy, 1 AdStir). Tapjoy first until the settings arrive.
	/// </summary>
	public AdsSettingData movieData = new AdsSettingData();

	// The video boost multiplies taps by 10 for this many seconds.
	const long VIDEO_BOOST_SEC = 60;

	// Tapjoy's handlers are static and the Main scene can load again, so they are added once.
	static bool tapjoyStarted;

	void Awake () {
		instance = this;
	}

	void Start () {
		StartCoroutine(LoadSetting());

		if (!tapjoyStarted) {
			tapjoyStarted = true;
			TapjoyIntegration.Init();
			TapjoyUnity.Tapjoy.Connect();
		}
		StartCoroutine(LoadVideo());
	}

	IEnumerator LoadSetting() {
		yield return StartCoroutine(AdsSettingData.loadFromWWW());
		if (AdsSettingData.Masters != null) {
			AdsSettingData data = AdsSettingData.MasterByID(AdsSettingData.RefreshMovieKind());
			if (data != null) {
				movieData = data;
			}
		}
		Debug.Log("AdsController movieData:" + movieData.id);
	}

	/// <summary>
	/// Placements are made only after the connection succeeds.
	/// </summary>
	IEnumerator LoadVideo() {
		while (!TapjoyIntegration.isConnected) {
			yield return null;
		}
		TapjoyIntegration.LoadVideoContent();
	}

	public void IconShow1() {
		adIcon1.SetActive(true);
	}

	public void IconHide1() {
		adIcon1.SetActive(false);
	}

	public void IconShow2() {
		adIcon2.SetActive(true);
	}

	public void IconHide2() {
		adIcon2.SetActive(false);
	}

	public void showInterstitial() {
		Debug.Log("AdsController showInterstitial");
		GoodAdHelper.LoadShowGoodAd();
	}

	public void ShowOfferwall() {
		Debug.Log("AdsController ShowOfferwall");
		if (TapjoyIntegration.isConnected) {
			TapjoyIntegration.showOfferwallContent();
		}
	}

	/// <summary>
	/// The reward for a watched video: spot 0 is Tapjoy, the others AdStir (which loads its next
	/// ad itself when closed).
	/// </summary>
	public void videoAdsComplete(int spot) {
		Debug.Log("AdsController videoAdsComplete spot:" + spot);
		UserData.instance.data.videoBoostOnTime = TimeHelper.TickSec() + VIDEO_BOOST_SEC;
		UserData.instance.data.videoViewCounts++;
		ShowVideoFlg = false;
		UserData.Save();

		if (spot == 0) {
			TapjoyIntegration.LoadVideoContent();
		}
	}
}

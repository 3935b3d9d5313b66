using UnityEngine;
using System.Collections;

/// <summary>
/// Captures the screen, hands the picture to the phone's share sheet and starts the share boost
/// (income ×1.5, see Main and TapAreaController) when it is available.
/// </summary>
public class Screenshot : MonoBehaviour {
	public static Screenshot instance;

	/// <summary>
	/// 0 the main screen, 1 the status window; picks the share message.
	/// </summary>
	public int scrMode;

	const string FILE_NAME = "screenshot.png";
	// つまり光り始めてから30分間ブースト可能時間となる。
	const long BOOST_SEC = 60 * 30;

	void Awake () {
		instance = this;
	}

	public void SSStart(bool shopHide) {
		StartCoroutine(SSProcess(shopHide));
	}

	IEnumerator SSProcess(bool shopHide) {
		if (shopHide) {
			BottomButtonController.instance.ShowAndHideShareButton(false);
		}
		// The button disappears from the next drawn frame.
		yield return null;

		// On a phone the file name is taken relative to persistentDataPath; the file is written at
		// the end of the frame.
		Application.CaptureScreenshot(FILE_NAME);
		yield return null;
		string path = Application.persistentDataPath + "/" + FILE_NAME;
		Debug.Log("Screenshot saved " + path);

		if (shopHide) {
			BottomButtonController.instance.ShowAndHideShareButton(true);
		}

		Share(path);
		Boost();
	}

	string ShareText() {
		UserData.StoredData data = UserData.instance.data;
		if (scrMode == 1) {
			return TextData.MasterByID(69).text.Replace("##num##", string.Format("{0:#,0}", data.totalCookieCount));
		}
		return TextData.MasterByID(68).text.Replace("##num##", string.Format("{0:#,0}", data.currentCookieCount));
	}

	/// <summary>
	/// An ACTION_SEND intent with the picture and the message, through the Android chooser.
	/// </summary>
	void Share(string path) {
		AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
		AndroidJavaObject intent = new AndroidJavaObject("android.content.Intent");
		intent.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
		AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
		AndroidJavaObject uri = uriClass.CallStatic<AndroidJavaObject>("parse", "file://" + path);
		intent.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uri);
		intent.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), ShareText());
		intent.Call<AndroidJavaObject>("setType", "image/png");

		AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		AndroidJavaObject chooser = intentClass.CallStatic<AndroidJavaObject>("createChooser", intent, TextData.MasterByID(70).text);
		activity.Call("startActivity", chooser);
	}

	/// <summary>
	/// The boost starts only when boostAvailavleTime has passed; the next one is
	/// Main.shareBoostAvailMinutes away.
	/// </summary>
	void Boost() {
		UserData.StoredData data = UserData.instance.data;
		long now = TimeHelper.TickSec();
		if (data.boostAvailavleTime > now) {
			Debug.Log("Share boost not yet available:" + (data.boostAvailavleTime - now));
			return;
		}
		data.boostOnTime = now + BOOST_SEC;
		data.boostAvailavleTime = now + Main.instance.shareBoostAvailMinutes * 60L;
		Debug.Log("Share boost until " + data.boostOnTime);
		UserData.Save();
	}
}

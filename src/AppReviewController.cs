/*
 * Shows a yes/no review prompt and, on yes, stores the review flag, saves it and opens a store
 * page in the external browser.
 */
using UnityEngine;
using UnityEngine.UI;

public class AppReviewController : MonoBehaviour {
	public Image buttonImage;
	public GameObject reviewGetImage;//口コミ報酬締め括り画像

	void Start () {
		
		reviewGetImage.SetActive (true);
	}

	public void OnClick () {
		DialogManager.Instance.SetLabel("Yes", "No", "Close");
		// The prompt uses text entry 51 by default and entry 50 when appReviewCrystal is already
		// set.
		var message = TextData.MasterByID(51).text;
		if (UserData.instance.data.appReviewCrystal) {
			message = TextData.MasterByID (50).text;
		}
		DialogManager.Instance.ShowSelectDialog(message, delegate(bool result) {
			if(result) {
				// The flag is saved before OpenURL, so it is on disk even if the app loses focus
				// right after.
				UserData.instance.data.appReview = true;
				UserData.Save ();
				Application.OpenURL("https://play.google.com/store/apps/details?id=com.Zenrotro.MoneyClicker&hl=ja");
			}
		});
	}

	void Update () {
		
	}
}

/*
 * Handles the bottom tab bar, switching between the main view, the shop window and the status
 * window. It also drives interstitial ads and the ad icons for each tab. The first visit to the
 * shop or the ranking tab loads a one-time explainer window and saves a flag, so the explainer
 * appears once. The share button captures a screenshot whose mode depends on whether the status
 * window is open.
 */
using UnityEngine;

public class BottomButtonController : MonoBehaviour {
	public static BottomButtonController instance;
	public GameObject shopWindow;		//ショップウィンドウ
	public GameObject statusWindow;		//ステータスウィンドウ

	public int[] status;
	public GameObject[] Btn;

	GameObject window;

	void Awake () {
		instance = this;
	}

	void Start () {
		// One zeroed status slot per entry in Btn.
		status = new int[Btn.Length];
		for(int i = 0 ; i < status.Length ; i++) {
			status[i] = 0;
		}
	}

	void Update () {

	}

	public void OnClickBtn1 (int id) {	//ボタン押した時の判定
		// Tab clicks are ignored unless tutoProgress is exactly 999.
		if (UserData.instance.data.tutoProgress != 999) {
			return;
		}

		switch (id) {
		case 0:		//メイン
			shopWindow.SetActive (false);
			statusWindow.SetActive (false);
			AdsController.instance.ShowVideoFlg = false;	//ビデオ押したら生産力２倍にする用のフラグの更新

			// While comingEnemy is positive, returning to the main tab halts the facility scroll
			// and snaps its content back to the origin.
			if (UserData.instance.data.comingEnemy > 0) {
				FacilityController.instance.facilityScroll.StopMovement ();
				FacilityController.instance.Content.transform.localPosition = Vector3.zero;
			}

			AdsController.instance.showInterstitial ();	//ショップやステータスから戻ると表示
			AdsController.instance.IconShow1();
			AdsController.instance.IconShow2();
			break;
		case 1:		//ショップ
			shopWindow.SetActive (true);
			statusWindow.SetActive (false);
			Main.instance.itemBadge.SetActive (false);
			UserData.instance.data.shopBadgeFlg = false;

			UserData.Save ();


			// The shopOpen check comes before the code that sets it, so the first shop visit shows
			// no interstitial and later visits do.
			if (UserData.instance.data.shopOpen) {AdsController.instance.showInterstitial ();}	//初リスページは広告出ない
			AdsController.instance.IconHide1();
			AdsController.instance.IconHide2();

			if(!UserData.instance.data.shopOpen){GameObject window = UGUITools.LoadAndAddChild (Main.instance.uiroot, "ShopOpenWin");window.transform.localPosition = Vector3.zero;UserData.instance.data.shopOpen = true;UserData.Save();}	//ショップ見たことなければ縦長ショップ見ようね説明
			break;

		case 2:
			shopWindow.SetActive (false);
			statusWindow.SetActive (true);

			if (UserData.instance.data.rankingOpen) {
				AdsController.instance.showInterstitial ();//初リスページは広告出ない
			}
			AdsController.instance.IconHide1();
			AdsController.instance.IconHide2();

			if(!UserData.instance.data.rankingOpen){GameObject window = UGUITools.LoadAndAddChild (Main.instance.uiroot, "rankingOpenWin");window.transform.localPosition = Vector3.zero;UserData.instance.data.rankingOpen = true;UserData.Save();}	//ランキング見たことなければ縦長ランキング見ようね説明
			break;

		default:
			break;
		}
	}

	public void OnClickShare(bool shopHide){		//ＳＳする際にシェアボタン隠す為の条件
		// Sharing is ignored while tutoProgress is below 250. scrMode is 1 when the status window
		// is active and 0 otherwise.
		if (UserData.instance.data.tutoProgress < 250) {
			return;
		}

		if (Main.instance.statusWin.activeSelf) {
			Screenshot.instance.scrMode = 1;
			Screenshot.instance.SSStart(shopHide);

		} else {
			Screenshot.instance.scrMode = 0;
			Screenshot.instance.SSStart(shopHide);
		}


	}

	public void ShowAndHideShareButton(bool flg){
		// Btn needs at least four entries, because index 3 is the share button.
		Btn [3].SetActive (flg);
	}


}

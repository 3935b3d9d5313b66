/*
 * Drives the main screen. Awake loads the save and the master tables. Start spawns coins and calls
 * ResumeProcess, which settles the income earned while the app was closed against friend visits
 * listed in friendHistTemp. Update accrues income every frame from autoMakeSpeed and
 * shareBoostVal, or drains it while comingEnemy is 2, and advances the visitor state: 0 means
 * none, 1 or 2 means present, 3 means tea, 4 means leaving. Each finished visit goes through
 * calcDamageByFriend into a ten-entry history, and most state changes are saved at once.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;
using System;
using LitJson;
using Parse;

public class Main : MonoBehaviour {
	/// <summary>
	/// Assigned in Awake. Other scripts reach this component through it, so it is only valid once
	/// Awake has run.
	/// </summary>
	public static Main instance;
	private UserData userData;
	/// <summary>
	/// Accumulates frame time so that coin spawning and boost checks run roughly once per second.
	/// </summary>
	private float sec;
	/// <summary>
	/// Income multiplier set by CheckBoost: 1.5 while boostOnTime lies ahead, otherwise 1.0. It
	/// scales both earned income and the displayed rate.
	/// </summary>
	public float shareBoostVal;
	// Use this for initialization
	void Awake () {
		Screen.fullScreen = false;
		Application.targetFrameRate = 60;

		instance = this;
		userData = UserData.instance;

		// The save has to be loaded before tutoProgress is read below.
		UserData.Load();

		// A save whose tutorial progress is below 250 is wiped, so quitting mid-tutorial restarts
		// it.
		if(userData.data.tutoProgress<250){
			UserData.ResetData ();
		}

		// マスタ読み込み
		TextData.LoadMasters();
		// These loaders return early once loaded. Update, comeEnemy and Calc look rows up in these
		// tables, so they must be filled before those run.
		FacilityData.LoadMasters ();
		PowerupItemData.LoadMasters ();
		CapitalItemData.LoadMasters ();
		FriendData.LoadMasters ();

		// 次の来客予定処理
		if(userData.data.tutoProgress==999){
			// A first visitor is scheduled only after the tutorial has reached 999. During the
			// tutorial, Update never spawns visitors on a timer.
			nextComingEnemyTime = getNextComingEnemyTime ();
		}

		
	}
	public Text cookieText;
	public Text cookieSpeedText;
	public GameObject uiroot;

	public GameObject centerCoin;

	public GameObject homeBadge;
	public GameObject itemBadge;

	public GameObject statusWin;

	public bool feverOnFlg;

	public GameObject feverBG;

	public GameObject Housha;

	/// <summary>
	/// Sorting order given to each new falling coin, so later coins draw on top. It wraps to 0
	/// after 8000.
	/// </summary>
	private int order;

	// Use this for initialization
	void Start () {
		// The number of falling coins equals the character count of autoMakeSpeed as text. For
		// example, 1234.5 is "1234.5", six characters, so six coins spawn.
		MakeTapCoin(0,1.686f,getCenterCoinNo ());
		if(userData.data.autoMakeSpeed>0){
			for (int i = 0; i < userData.data.autoMakeSpeed.ToString().Length; i++) {
				GameObject obj = (GameObject)Instantiate(Resources.Load<GameObject>("FallCoin"), new Vector2(UnityEngine.Random.Range(3.5f,-3.5f), UnityEngine.Random.Range(8f,-5f)), Quaternion.Euler(Vector3.zero));
				obj.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("coin_"+getFallCoinNo());
			}
		}
		CheckBoost();
		FacilityController.instance.buildFacilities();

		instance.itemBadge.SetActive(userData.data.shopBadgeFlg);

		// バナー表示
		AdsController.instance.IconShow1 ();
		AdsController.instance.IconShow2 ();

		// ResumeProcess is also called when the app returns from background. resumeFlg prevents it
		// running twice.
		ResumeProcess ();
	}

	/// <summary>
	/// Visitor gaps in seconds. Random.Range with ints excludes the maximum, so a gap is 60 to 299.
	/// </summary>
	public int comingEnemyDurationStart = 60;
	public int comingEnemyDurationEnd = 300;
	public long nextComingEnemyTime;
	public long getNextComingEnemyTime(){
		return TimeHelper.TickSec () + UnityEngine.Random.Range (comingEnemyDurationStart,comingEnemyDurationEnd);
	}

	public int friendRandom;
	/// <summary>
	/// Pausing saves the game. Resuming shows an ad only when both boost times have expired and no
	/// video is playing, then settles the offline period.
	/// </summary>
	void OnApplicationPause(bool pauseStatus){
		// フォアグラウンド再開
		if(pauseStatus){
			UserData.Save ();
		}else{
			// バックグラウンドから抜けてきたら、お客さんの処理
			if (userData.data.boostOnTime < TimeHelper.TickSec () && userData.data.videoBoostOnTime < TimeHelper.TickSec () && AdsController.instance.ShowVideoFlg==false ) {
				GoodAdHelper.LoadShowGoodAd ();
			}
			ResumeProcess ();
		}
	}

	private int OpenFacilityCount;
	public bool resumeFlg=false;
	public int shareBoostAvailMinutes;
	public void ResumeProcess(){
		// resumeFlg is set below and never cleared in this class, so once set, every later call
		// returns here.
		if(resumeFlg){
			return;
		}
		if(userData.data.tutoProgress<250){
			return;
		}
		// 今回の再開ではじめての呼び出しのとき
		resumeFlg = true;

		Debug.Log("*************** Start Resume Process **************");

		// 開店済み施設数
		// 稼げる施設数――それに応じて幸運補正をつける
		int openCount = 0;
		// Counts the facilities above level 0 out of the 11. The count selects the share of income
		// a visitor takes while the app was closed, for example 7 open gives ratio 0.7.
		for(int i=0; i<11;i++){
			if(userData.data.facilitiesLevel[i]>0){
				openCount++;
			}
		}
		OpenFacilityCount = openCount;
		float ratio = 0f;
		if(OpenFacilityCount<6){
			ratio = 0.6f;
		}else if(OpenFacilityCount<8){
			ratio = 0.7f;
		}else if(OpenFacilityCount<10){
			ratio = 0.8f;
		}else{
			ratio = 0.9f;
		}
		// お客さんが出ていた時に閉じたとき
		userData.data.comingEnemy = 0;
		if (GameObject.Find ("Enemy") != null) {
			Destroy (GameObject.Find ("Enemy"));
		}
		PiggyBank.instance.Setup ();
		userData.data.comingEnemyAppearTime = 0;
		userData.data.comingEnemyBackTime = 0;
		userData.data.comingEnemyKind = 0;
		userData.data.comingEnemyDamage = 0;

		// closedSec is now minus lastSuspendTime, and base offline income is autoMakeSpeed*0.03
		// per closed second. Speed 100 closed for 600 s gives 1800.
		long tickSec = TimeHelper.TickSec();

		// 閉じていた時間（秒）
		long closedSec = tickSec - userData.data.lastSuspendTime;

		// 収入予定額
		decimal netIncome = (decimal)(userData.data.autoMakeSpeed * 0.03) * closedSec;

		// お客さんがいた時間数
		long totalEnemyStayTime = 0;
		// 収入が食われた予定額
		decimal totalDamage = 0;

		// 現在起こっているイベントを実行する

		bool friendFlg = false;
		// Each entry holds [0] appear time, [1] kind, [2] leave time and [3] a tea flag. Entries
		// shorter than four are skipped. The first entry that appears after now stops the loop, so
		// no entry after it is examined.
		foreach (long[] hist in userData.data.friendHistTemp) {
			if (hist.Length < 4) {
				continue;
			}
			if (hist [0] > tickSec) {
				Debug.Log ("********** hist[0] is Over nowtime");
				break;
			}
			// A visitor met with tea is repelled: it costs one tea set, does no damage, and is
			// written to history straight away.
			if (hist [3] == 1) {
				// 今回紅茶を持ってきている
				// ひとつ消費する
				// ダメージがあったぶんを追加する
				userData.data.comeEnemyCount++;
				userData.data.comingEnemyAppearTime = hist [0];
				userData.data.comingEnemyKind = (int)hist [1];
				userData.data.teaset--;
				userData.data.repelEnemyCount++;
				userData.data.useRepelItemCount++;
				userData.data.comingEnemyDamage = 0;
				friendFlg = false;
				calcDamageByFriend ();
			}else{
				// Stay time is leave minus appear. If the visitor has not left yet, the stay is
				// cut off at now, friendFlg is set, and the loop stops without recording the
				// visit, because the visit is still live.
				long stayTime = hist [2] - hist [0];
				// 現在時分がお手紙より大きい時、ある
				if (hist [2] > tickSec) {
					stayTime = tickSec - hist [0];
					// おわってない場合
					friendFlg = true;
				}
				else {
					userData.data.comeEnemyCount++;
				}
				userData.data.comingEnemyAppearTime = hist [0];
				userData.data.comingEnemyKind = (int)hist [1];
				userData.data.comingEnemyBackTime = hist [2];
				// Damage is stay*speed*0.03*ratio. For example, 200 s at speed 100 with ratio 0.6
				// gives 360.
				userData.data.comingEnemyDamage = (decimal)(stayTime * (userData.data.autoMakeSpeed * 0.03)*ratio);
				totalDamage += userData.data.comingEnemyDamage;
				totalEnemyStayTime += stayTime;

				
				// Second counts are multiplied by TimeSpan.TicksPerSecond to build DateTimes for
				// the log only.
				DateTime d1 = new DateTime(hist [0] * TimeSpan.TicksPerSecond);
				DateTime d2 = new DateTime(hist [2] * TimeSpan.TicksPerSecond);
				Debug.Log("######## coming enemy info"+d1+"  "+hist [1]+"  "+d2+"  "+stayTime+"  "+userData.data.comingEnemyDamage);

				Debug.Log("friendFlg:"+friendFlg);
				if(friendFlg==true){
					break;
				}

				calcDamageByFriend ();
			}

		}
		Debug.Log("****************** totalDamage:"+totalDamage);
		Debug.Log("****************** netIncome:"+netIncome);
		// Visitor seconds are removed from offline income, then damage is subtracted as well.
		// Closed 600 s at speed 100 with that visit gives 1800−600−360 = 840.
		netIncome -= (decimal)(totalEnemyStayTime*(userData.data.autoMakeSpeed*0.03));
		decimal addIncome = netIncome - totalDamage;

		Debug.Log("****************** addIncome:"+addIncome);
		// A negative result is added as it is. Update clamps currentCookieCount at zero on the
		// next frame.
		userData.data.currentCookieCount+=addIncome;
		userData.data.totalCookieCount+=addIncome;
		// まだ破かれていない来客があるなら
		if(friendFlg==true){
			// The unfinished visitor is shown again with its original comingEnemyBackTime, so
			// Update dismisses it once that time passes.
			userData.data.comingEnemy = 1;
			BGMManager.instance.playBGM ("bgm_enemy");

			DateTime d1 = new DateTime(TimeHelper.TickSec() * TimeSpan.TicksPerSecond);
			DateTime d2 = new DateTime(userData.data.comingEnemyBackTime * TimeSpan.TicksPerSecond);
			Debug.Log("Now:"+d1+"    comingEnemyBackTime:"+d2);
			StartCoroutine (comeEnemyProcess (true));
		}else{
			userData.data.comingEnemy = 0;
			BGMManager.instance.playBGM ("bgm_main");
			// With no visitor left, the next arrival is scheduled from now.
			nextComingEnemyTime = getNextComingEnemyTime ();
		}

		if(userData.data.teaset<0){
			// Tea entries decrement teaset without checking it, so it is floored at zero here.
			userData.data.teaset=0;
		}

		if(userData.data.appReview == true && userData.data.appReviewCrystal == false){
			// Setting appReviewCrystal before granting makes the 20-crystal reward one-time, and
			// saving at once keeps it from being granted again after a restart. Text 66 has ':'
			// turned into line breaks.
			userData.data.appReviewCrystal = true;
			userData.data.currentCrystal +=	20;
			UserData.Save ();
			DialogManager.Instance.SetLabel("Ok","Cancel","Close");
			DialogManager.Instance.ShowSubmitDialog (string.Empty, TextData.MasterByID (66).text.Replace (":","\r\n"), (bool result) => {
				return;
			});
		}
	}


	/// <summary>
	/// Places the centre coin at x with y at 10, swaps its sprite to coin_N, and passes the target
	/// y to DownAction.
	/// </summary>
	public void MakeTapCoin(float x,float y,int coinSpriteNo){


		centerCoin.transform.position = new Vector2(x,10);

		centerCoin.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("coin_"+coinSpriteNo);
		centerCoin.GetComponent<CenterCoin>().DownAction (y);
	}
	/// <summary>
	/// Maps clickMakeCount to a coin sprite tier using the thresholds below. For example, 750
	/// clicks gives tier 5, and 10,000,000 or more gives 12.
	/// </summary>
	public int getCenterCoinNo(){
        int no = 0;
        if (userData.data.clickMakeCount < 5) {
            no = 0;
        }
        else if (userData.data.clickMakeCount < 10)
        {
            no = 1;
        }
        else if (userData.data.clickMakeCount < 50)
        {
            no = 2;
        }
        else if (userData.data.clickMakeCount < 100)
        {
            no = 3;
        }
        else if (userData.data.clickMakeCount < 500)
        {
            no = 4;
        }
        else if (userData.data.clickMakeCount < 1000)
        {
            no = 5;
        }
        else if (userData.data.clickMakeCount < 2000)
        {
            no = 6;
        }
        else if (userData.data.clickMakeCount < 5000)
        {
            no = 7;
        }
        else if (userData.data.clickMakeCount < 10000)
        {
            no = 8;
        }
        else if (userData.data.clickMakeCount < 100000)
        {
            no = 9;
        }
        else if (userData.data.clickMakeCount < 1000000)
        {
            no = 10;
        }
        else if (userData.data.clickMakeCount < 10000000)
        {
            no = 11;
        }
        else {
			no = 12;

		}
		return no;
	}
    /// <summary>
    /// Uses the same thresholds as getCenterCoinNo up to 10,000 clicks. Every count from 10,000 up
    /// gives 9.
    /// </summary>
    public int getFallCoinNo()
    {
        int no = 0;
        
        if (userData.data.clickMakeCount < 5)
        {
            no = 0;
        }
        else if (userData.data.clickMakeCount < 10)
        {
            no = 1;
        }
        else if (userData.data.clickMakeCount < 50)
        {
            no = 2;
        }
        else if (userData.data.clickMakeCount < 100)
        {
            no = 3;
        }
        else if (userData.data.clickMakeCount < 500)
        {
            no = 4;
        }
        else if (userData.data.clickMakeCount < 1000)
        {
            no = 5;
        }
        else if (userData.data.clickMakeCount < 2000)
        {
            no = 6;
        }
        else if (userData.data.clickMakeCount < 5000)
        {
            no = 7;
        }
        else if (userData.data.clickMakeCount < 10000)
        {
            no = 8;
        }
        else if (userData.data.clickMakeCount < 100000)
        {
			no = 9;
        }
        else if (userData.data.clickMakeCount < 1000000)
        {
            no = 9;
        }
		else if (userData.data.clickMakeCount < 10000000)
		{
			no = 9;
		}
		else {
			no = 9;
		}
        return no;
    }
    /// <summary>
    /// Divides by 10 until the value is below 10, keeping the fraction. 12345 becomes 1.2345.
    /// Values already below 10, including negative ones, come back unchanged.
    /// </summary>
    public decimal getUpperVal(decimal src){
		decimal i = src;

		while (true) {
			if (i < 10)
				return i;
			i /= 10;
		}
	}

	/// <summary>
	/// A live share boost sets the multiplier to 1.5. A video boost alone shows the fever
	/// background but keeps 1.0. Boost music plays only when no visitor is present.
	/// </summary>
	private void CheckBoost(){
		if (userData.data.boostOnTime > TimeHelper.TickSec () || userData.data.videoBoostOnTime > TimeHelper.TickSec() ) {
			if(userData.data.boostOnTime > TimeHelper.TickSec ()){
				shareBoostVal = 1.5f;
			}else{
				shareBoostVal = 1.0f;
			}

			if (userData.data.comingEnemy == 0) {
				BGMManager.instance.playBGM ("bgm_boost");
			}
			feverBG.SetActive (true);
		} else {
			if(userData.data.boostOnTime < TimeHelper.TickSec ()){
				shareBoostVal = 1.0f;
			}
			feverBG.SetActive (false);
			if (userData.data.comingEnemy > 0) {
				BGMManager.instance.playBGM ("bgm_enemy");
			} else {
				BGMManager.instance.playBGM ("bgm_main");
			}
		}
	}

	/// <summary>
	/// Recomputes autoMakeSpeed as the sum of getSpeed over all 11 facility levels, refreshes the
	/// open count used by the damage rates, and saves.
	/// </summary>
	public void Calc(){
		//施設建設完了
		double totalSpeed = 0;

		int openCount = 0;
		for (int i = 0; i < 11; i++) {
			totalSpeed += FacilityData.getSpeed (i, userData.data.facilitiesLevel [i]);
			if(userData.data.facilitiesLevel[i]>0){
				openCount++;
			}
		}
		OpenFacilityCount = openCount;
		userData.data.autoMakeSpeed = totalSpeed;
		UserData.Save ();
	}

	public void CheckComplete(){
		// Completion requires all 44 powerup levels at 3 or above, every capital item nonzero, all
		// four tea levels at 2 or above, and at least 10,000,000 clicks. The flag is saved before
		// the window opens, so the window shows only once.
		if (userData.data.completeFlg == true) {
			return;
		}

		for (int i = 0; i < 11; i++) {
			for (int j = 0; j < 4; j++) {
				if (userData.data.powerupItemLevel [i] [j] < 3) {
					return;
				}
			}
		}
		for (int k = 0; k < userData.data.capitalItemValue.Length; k++) {
			if (userData.data.capitalItemValue [k] == 0) {
				return;
			}
		}
		for (int l = 0; l < 4; l++) {
			if ( userData.data.teaItemLevel [l] < 2 ) {
				return;
			}
		}
		if(userData.data.clickMakeCount < 10000000){
			return;
		}

		userData.data.completeFlg = true;
		UserData.Save ();

		GameObject completeWin = UGUITools.LoadAndAddChild (uiroot, "CompleteWin");
		completeWin.transform.localPosition = Vector3.zero;
		completeWin.GetComponent<CompleteWin> ().Setup ();

	}

	void Update () {

		sec += Time.deltaTime;
		// Resetting sec to 0 discards the time beyond one second, so this block runs slightly less
		// than once per second.
		if(sec>1){
			sec = 0;
			if (userData.data.autoMakeSpeed > 0) {
				for (int i = 0; i < userData.data.autoMakeSpeed.ToString().Length; i++) {
					GameObject obj = (GameObject)Instantiate(Resources.Load<GameObject>("FallCoin"), new Vector2(UnityEngine.Random.Range(3.5f,-3.5f), UnityEngine.Random.Range(4.7f,5.7f)), Quaternion.Euler(Vector3.zero));
					SpriteRenderer sr = obj.GetComponent<SpriteRenderer>();
					sr.sprite = Resources.Load<Sprite>("coin_"+getFallCoinNo());
					sr.sortingOrder = order;
					order++;
					if(order>8000){
						order=0;
					}
				}
			}
			CheckBoost ();
		}

		decimal deltaMake = 0;
		if (userData.data.autoMakeSpeed != 0) {
			// Dividing by 1/deltaTime is the same as multiplying by deltaTime. Speed 120 with
			// boost 1.5 at 60 fps gives 3 per frame.
			deltaMake = (decimal)((float)(userData.data.autoMakeSpeed*shareBoostVal)/(1 / Time.deltaTime));
		}

		// Only state 2 drains income. It removes a share of that frame's income from the current
		// and ranking counts, but not from the total, and adds it to comingEnemyDamage. With 7
		// open facilities the share is 0.1, so 0.3 per frame in the example above.
		if (userData.data.comingEnemy == 2) {
			float damageRate = 0f;
			if(OpenFacilityCount < 6){
				damageRate = 0.05f;
			}else if(OpenFacilityCount<8){
				damageRate = 0.1f;
			}else if(OpenFacilityCount<10){
				damageRate = 0.15f;
			}else{
				damageRate = 0.2f;
			}
			double damage = (double)deltaMake * damageRate;
			userData.data.comingEnemyDamage += (decimal)damage;

			userData.data.currentCookieCount -= (decimal)damage;
			userData.data.rankingCookie -= (decimal)damage;
			cookieText.color = Color.red;
		} else {
			userData.data.currentCookieCount += deltaMake;
			userData.data.totalCookieCount += deltaMake;
			userData.data.rankingCookie += deltaMake;
			if(shareBoostVal==1.5f){
				cookieText.color = Color.cyan;
				cookieSpeedText.color = Color.cyan;
			}else{
				cookieText.color = Color.white;
				cookieSpeedText.color = Color.white;
            }

		}
		if(userData.data.currentCookieCount > userData.data.maxCookie){
			// maxCookie records the highest current count reached, checked before the clamp below.
			userData.data.maxCookie = userData.data.currentCookieCount;
        }

		// n is the 1-based capital item id that matches array index n−1. Only items whose value is
		// above 1 grow, by their speed per second spread across frames.
		int n = 1;
		foreach (var value in userData.data.capitalItemValue) {
			if (value > 1) {
				decimal growth = (decimal)(CapitalItemData.MasterByID (n).speed / (1 / UnityEngine.Time.deltaTime));
				userData.data.capitalItemValue [n - 1] += growth;
			}
			n++;
		}

		if(userData.data.currentCookieCount<0){
			userData.data.currentCookieCount=0;
        }
		// The cast to ulong drops the fraction for display.
		cookieText.text = string.Format ("{0:#,0}円", (ulong)(userData.data.currentCookieCount));
		cookieSpeedText.text = string.Format ("{0:N1}円/秒", (userData.data.autoMakeSpeed*shareBoostVal));
		tapItemLevelText.text = userData.data.tapItemLevel.ToString();
		nextCostText.text = string.Format ("{0:#,0}",userData.data.tapItemPrice);

		// 来店する可能性を計算する
		if (userData.data.comingEnemy == 0) {
			// A visitor arrives only once the tutorial is at 999 and the scheduled time has
			// passed.
			if(nextComingEnemyTime < TimeHelper.TickSec() && userData.data.tutoProgress==999){
				userData.data.comingEnemy = 1;
				homeBadge.SetActive (true);
				comeEnemy ();
			}else{
				homeBadge.SetActive (false);
			}
		} else {
			if (userData.data.comingEnemy == 1 || userData.data.comingEnemy == 2) {
				// お客さん来てるとき
				if(userData.data.tutoProgress == 999){
					// チュートリアル以外――自動破り防止
					if(TimeHelper.TickSec ()  > userData.data.comingEnemyBackTime) {
						// When comingEnemyBackTime has passed, Enemy.OnClick is called on the
						// object named Enemy.
						GameObject go = GameObject.Find("Enemy");
						if(go!=null){
							go.GetComponent<Enemy>().OnClick();
						}
					}
				}
			} else if (userData.data.comingEnemy == 3) {
				// TEA来たとき
				changeTeaScene ();
			}
		}
	}
	/// <summary>
	/// Kind is chosen from 1 to 4, because the int Range maximum is excluded. Leave time is arrival
	/// plus that friend's stayTime, so a stayTime of 120 means the visitor leaves 120 s later. A
	/// FriendData row must exist for each kind.
	/// </summary>
	public void comeEnemy(){
		userData.data.comingEnemyAppearTime = TimeHelper.TickSec ();
		userData.data.comingEnemyDamage = 0;
		userData.data.comeEnemyCount++;
		userData.data.comingEnemyKind = UnityEngine.Random.Range (1, 5);
		// チュートリアル中はホットケーキ屋さん
		if(userData.data.tutoProgress<250){
			userData.data.comingEnemyKind = 1;
		}
		userData.data.comingEnemyBackTime = userData.data.comingEnemyAppearTime + FriendData.MasterByID (userData.data.comingEnemyKind).stayTime;

		Debug.Log("stayTime:"+FriendData.MasterByID (userData.data.comingEnemyKind).stayTime);
		Debug.Log("ticksec:"+TimeHelper.TickSec() + ":::" + userData.data.comingEnemyBackTime);

		StartCoroutine (comeEnemyProcess (false));
	}
	IEnumerator comeEnemyProcess(bool resumed){
		Debug.Log("******Start Of ComeEnemyProcess");
		BGMManager.instance.playBGM ("bgm_enemy");
		// The Enemy prefab goes under PiggyBank's parent and is renamed Enemy, so
		// GameObject.Find("Enemy") in Update and ResumeProcess can locate it.
		GameObject obj = UGUITools.LoadAndAddChild (PiggyBank.instance.gameObject.transform.parent.gameObject, "Enemy");
		obj.name = "Enemy";
		obj.transform.localPosition = new Vector3(-771, -123, 0);

		yield return null;
	}

	/// <summary>
	/// Records the visit to history first. The coroutine sets state 4 before its first yield, so
	/// Update does not call this again next frame.
	/// </summary>
	private void changeTeaScene(){
		calcDamageByFriend ();
		StartCoroutine (changeTeaSceneProcess());
	}

	IEnumerator changeTeaSceneProcess(){
		userData.data.comingEnemy = 4;
		Debug.Log ("TeaTeaTeaTeaTeaTeaTeaTeaTeaTeaTeaTea");
		SoundEffect.Play ("se_goodbyeEnemy");
		if (userData.data.tutoProgress == 51) {
			if (GameObject.Find ("Tutorial3") != null) {
				Destroy (GameObject.Find ("Tutorial3"));
			}
		}
		// After a two-second pause, tutorial step 51 moves to 60 instead of scheduling the next
		// visitor, then the state returns to 0.
		yield return new WaitForSeconds (2);
		CheckBoost();
		if (userData.data.tutoProgress == 51) {
			userData.data.tutoProgress = 60;
		}else{
			nextComingEnemyTime = getNextComingEnemyTime ();	
		}
		userData.data.comingEnemy = 0;	
		yield return null;
	}

	public Text nextCostText;
	public Text tapItemLevelText;
	public void calcDamageByFriend() {
		// Each entry holds appear time, kind, and damage truncated to a whole number. The same
		// truncated damage is added to lostCookieCount.
		long[] entry = new long[3];
		entry [0] = userData.data.comingEnemyAppearTime;
		entry [1] = userData.data.comingEnemyKind;
		entry [2] = (long)userData.data.comingEnemyDamage;
		userData.data.lostCookieCount += (long)userData.data.comingEnemyDamage;

		List<long[]> hisList = new List<long[]> ();
		foreach (var val in userData.data.friendHistory) {
			hisList.Add (val);
		}
		// The newest entry goes first. With ten entries already stored, the insert makes eleven
		// and the entry at index 10 is dropped.
		hisList.Insert (0, entry);
		if (hisList.Count > 10) {
			hisList.RemoveAt (10);
		}
		userData.data.friendHistory = hisList.ToArray ();

		UserData.Save ();
	}
}

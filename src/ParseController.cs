/*
 * Keeps the local UserData singleton in step with one "UserData" row in a Parse table, keyed by
 * this device's unique identifier. LoadUserData fetches the newest matching row, and
 * restoreUserData copies its columns into UserData.instance.data. sendUserData finds a row or
 * creates one, fills it through setUserDataToParseData and saves it. Update drives uploads: once
 * restore mode ends, it tries one about every 60 seconds if tutorial progress has reached 900.
 * Both directions share the parseUserData field and must agree on column names and on the text
 * formats used for decimals, friend history and capitalItemValue.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using Parse;

public class ParseController : MonoBehaviour
{	
	/// <summary>
	/// Set in Awake so other scripts can reach the live controller, which survives scene loads.
	/// </summary>
	public static ParseController instance;
	
	UserData userData;	
	
	/// <summary>
	/// Awake starts this at 50, so the first upload check fires about 10 seconds after restore mode
	/// ends rather than a full 60.
	/// </summary>
	float uploadTime;	
	
	/// <summary>
	/// While true, Update starts no new upload.
	/// </summary>
	bool uploading;

	/// <summary>
	/// While true, Update neither counts toward nor starts uploads. It is cleared after five
	/// seconds of frames or when restoreUserData finishes.
	/// </summary>
	public bool restoreMode = true; // アプリ起動時に復元モードにする。

	float restoreTimeout;

	/// <summary>
	/// The Parse row last fetched or created, shared by restore, delete and upload; whichever call
	/// sets it last decides which row it holds.
	/// </summary>
	ParseObject parseUserData;

	public string deviceId;

	void Awake(){
		instance = this;
		DontDestroyOnLoad(gameObject);
		deviceId = SystemInfo.deviceUniqueIdentifier;
		uploadTime = 50;
	}

	// デバイス固有情報からテーブルを検索し、
	// レコードがあればユーザーデーをパースデータから復元する。
	public void LoadUserData(){
		userData = UserData.instance;
		Debug.Log("#################### Parse Fetch Start");
		
		Debug.Log(deviceId);
		ParseQuery<ParseObject> query = ParseObject.GetQuery("UserData")
			.WhereEqualTo("UniqueKey", deviceId);

		// Sorting by updatedAt descending makes FirstAsync pick the most recently saved row when
		// several share this device's key.
		ParseQuery<ParseObject> mainQuery = query.OrderByDescending("updatedAt");
		// The continuation stores the fetched row in parseUserData, then calls restoreUserData,
		// which reads from that field.
		mainQuery.FirstAsync().ContinueWith(task => {
			parseUserData = task.Result;
			restoreUserData();
		});
	}
	
	void Start () {
		userData = UserData.instance;
	}

	void Update () {

		// アプリ起動後は復元モード。セーブしない。操作させたくないならここで。
		if (restoreMode){
			// Counts frame time until 5 seconds pass, then leaves restore mode. The return keeps
			// the upload timer from advancing meanwhile.
			restoreTimeout += Time.deltaTime;
			if (restoreTimeout > 5.0f){
				restoreTimeout = 0f;
				restoreMode = false;
			}
			return;
		}

		// 60秒に一回データを更新する。
		uploadTime += Time.deltaTime;				
		// The timer resets to 0 whether or not an upload starts, so a skipped attempt waits a full
		// 60 seconds before the next check.
		if (uploadTime > 60){			
			uploadTime = 0f;

			Debug.Log("************ uploading:"+uploading);

			if (uploading){
				// アップロード中だったら抜ける。
				return;
			} 

			// アップロード条件に合っていなかったら端折る。
			if (userData.data.tutoProgress >= 900){
				// Set before the coroutine starts, so a later Update cannot start a second upload
				// before sendUserData runs.
				uploading = true;
				StartCoroutine(sendUserData());
			}
		}
	}

	/// <summary>
	/// Reads a Parse list column as IList&lt;int&gt; and copies it into a new int array of the same
	/// length. It serves the columns that setUserDataToParseData writes as int arrays.
	/// </summary>
	int[] getRestoredIntArray(string colName){
		Debug.Log("Restore Array colName:"+colName);
		var list = parseUserData.Get<IList<int>>(colName);
		int[] ar = new int[list.Count];
		list.CopyTo(ar, 0);
		return ar;
	}

	/// <summary>
	/// Reverses the comma-joined text written for capitalItemValue, parsing each piece with the
	/// invariant culture: "1.5,0,2" becomes {1.5, 0, 2}.
	/// </summary>
	decimal[] getRestoreddecimalArray(string colName){
		Debug.Log("Restore Array colName:"+colName);
		string[] ar = parseUserData.Get<string>(colName).Split(',');
		List<decimal> list = new List<decimal>();
		foreach(var ar1 in ar){
			list.Add(decimal.Parse(ar1, CultureInfo.InvariantCulture));
		}
		return list.ToArray();
	}

	/// <summary>
	/// Overwrites UserData.instance.data from parseUserData, one column at a time, using the layout
	/// setUserDataToParseData writes; parseUserData and userData must already be set. Decimal
	/// fields come back from strings through decimal.Parse, mirroring their ToString() on upload.
	/// The numbered log markers show how far a restore got.
	/// </summary>
	public void restoreUserData(){

		Debug.Log("!!!!!!!!!!!!! Restore Data !!!!!!!!!!!!!!!!");

		userData.data.tutoProgress = parseUserData.Get<int>("tutoProgress");
		userData.data.feverTutoFlg = parseUserData.Get<bool>("feverTutoFlg");
		userData.data.capitalTutoFlg = parseUserData.Get<bool>("capitalTutoFlg");

		userData.data.currentCookieCount = decimal.Parse(parseUserData.Get<string>("currentCookieCount"));		// 現在のクッキーカウント
		userData.data.currentCrystal = parseUserData.Get<int>("currentCrystal");			// エナジー
		userData.data.clickMakeCount = decimal.Parse(parseUserData.Get<string>("clickMakeCount")); 	// クッキー生産力
		userData.data.autoMakeSpeed = parseUserData.Get<double>("autoMakeSpeed"); 	// 自動量産力
		
		Debug.Log("aaaaaaaaaaaaaaaaaaa");
		
		userData.data.comingEnemy = parseUserData.Get<int>("comingEnemy");				// 襲来敵の有無
		userData.data.comingEnemyAppearTime = parseUserData.Get<long>("comingEnemyAppearTime");	// 襲来敵の出現時刻
		userData.data.comingEnemyBackTime = parseUserData.Get<long>("comingEnemyBackTime");	// 襲来敵の消失時刻
		
		Debug.Log("bbbbbbbbbbbbbbbbbbbbbbb");
		
		userData.data.comingEnemyKind = parseUserData.Get<int>("comingEnemyKind");			// 襲来敵の種類
		userData.data.comingEnemyDamage = decimal.Parse(parseUserData.Get<string>("comingEnemyDamage"));		// 襲来敵のダメージ総量
		userData.data.lastSuspendTime = parseUserData.Get<long>("lastSuspendTime");			// 最終ポーズ時刻
		userData.data.shopBadgeFlg = parseUserData.Get<bool>("shopBadgeFlg");			// ショップbadgeのオンオフ
		
		Debug.Log("ccccccccccccccccccccccccccc");
		
		userData.data.userName = parseUserData.Get<string>("userName");				// ユーザーネーム
		userData.data.totalCookieCount = decimal.Parse(parseUserData.Get<string>("totalCookieCount"));
		
		Debug.Log("dddddddddddddddddddddddddd");
		
		userData.data.maxCookie = decimal.Parse(parseUserData.Get<string>("maxCookie"));
		userData.data.firstCookieTime = parseUserData.Get<long>("firstCookieTime");
		userData.data.totalClickMakeCount = decimal.Parse(parseUserData.Get<string>("totalClickMakeCount"));
		userData.data.totalClickCount = parseUserData.Get<long>("totalClickCount");
		
		Debug.Log("eeeeeeeeeeeeeeeeeeeeeeee");
		
		userData.data.tapItemLevelIncremental = parseUserData.Get<int>("tapItemLevelIncremental");
		userData.data.tapItemPrice = decimal.Parse(parseUserData.Get<string>("tapItemPrice"));
		userData.data.comeEnemyCount = parseUserData.Get<long>("comeEnemyCount");
		userData.data.repelEnemyCount = parseUserData.Get<long>("repelEnemyCount");
		
		Debug.Log("eeee222222222222222222222222");
		
		userData.data.lostCookieCount = parseUserData.Get<long>("lostCookieCount");
		userData.data.useRepelItemCount = parseUserData.Get<long>("useRepelItemCount");
		userData.data.capitalHistory = parseUserData.Get<bool>("capitalHistory");
		userData.data.rankingCookie = decimal.Parse(parseUserData.Get<string>("rankingCookie"));
			
		Debug.Log("eeee3333333333333333333333333");
		
		// Splitting on ':' gives one piece per friend, and only pieces containing a comma are
		// parsed into three longs. Example: "1,2,3:4,5,6" yields {{1,2,3},{4,5,6}}, while an empty
		// string yields an empty array rather than the single empty row ResetData uses.
		userData.data.friendHistory = new long[][]{new long[0]};
		string[] hist = parseUserData.Get<string>("friendHistory").Split(':');
		List<long[]> histList = new List<long[]>();
		if (hist.Length >0){
			foreach(string h in hist){
				if (h.IndexOf(",") != -1){
					long[] h1 = new long[3];
					string[] h2 = h.Split(',');
					h1[0] = long.Parse(h2[0]);
					h1[1] = long.Parse(h2[1]);
					h1[2] = long.Parse(h2[2]);
					histList.Add(h1);
				}
			}
		}
		userData.data.friendHistory = histList.ToArray();
		userData.data.friendHistTemp = new long[][]{new long[0]};
		
		Debug.Log("eeee444444444444444444444444444");
		
		userData.data.facilitiesLevel = getRestoredIntArray("facilitiesLevel");		// 施設のレベル
		// The 11 rows come from separate columns, powerupItemLevel_0 to powerupItemLevel_10,
		// matching the loop in setUserDataToParseData.
		userData.data.powerupItemLevel = new int[][]{
			getRestoredIntArray("powerupItemLevel_0"),
			getRestoredIntArray("powerupItemLevel_1"),
			getRestoredIntArray("powerupItemLevel_2"),
			getRestoredIntArray("powerupItemLevel_3"),
			getRestoredIntArray("powerupItemLevel_4"),
			getRestoredIntArray("powerupItemLevel_5"),
			getRestoredIntArray("powerupItemLevel_6"),
			getRestoredIntArray("powerupItemLevel_7"),
			getRestoredIntArray("powerupItemLevel_8"),
			getRestoredIntArray("powerupItemLevel_9"),
			getRestoredIntArray("powerupItemLevel_10")
		};
		userData.data.capitalItemValue = getRestoreddecimalArray("capitalItemValue");	// 超巨大バー獲得時のアイテムへのQP加算額
		
		Debug.Log("fffffffffffffffffffffffffffffff");
		
		userData.data.tapItemLevel = parseUserData.Get<int>("tapItemLevel");	// クリックアイテムの強化レベル
		userData.data.teaItemLevel = getRestoredIntArray("teaItemLevel");		// ティーアイテムのレベル（順番：１位～３位＋ビデオ報酬
		userData.data.maxTeaSet = parseUserData.Get<int>("maxTeaSet");		// 得る事の出来るティーアイテムの数
		userData.data.teaset = parseUserData.Get<int>("teaset");			// 現在得ているティーアイテムの数
		
		Debug.Log("gggggggggggggggggggggggggggg");
		
		userData.data.appReview = parseUserData.Get<bool>("appReview");
		userData.data.appReviewCrystal = parseUserData.Get<bool>("appReviewCrystal");
		
		Debug.Log("hhhhhhhhhhhhhhhhhhhhhhhhhhhhhhh");
		
		userData.data.boostAvailavleTime = parseUserData.Get<long>("boostAvailavleTime");		// ゲームに10分間連続でアクセスしたらブーストスタートする（ブーストボタンが光る)
		userData.data.boostOnTime = parseUserData.Get<long>("boostOnTime");	// つまり光り始めてから30分間ブースト可能時間となる。
		
		Debug.Log("iiiiiiiiiiiiiiiiiiiiiiiiiiii");
		
		userData.data.videoBoostAvailavleTime = parseUserData.Get<long>("videoBoostAvailavleTime");		// ビデオボストが実行できるかどうか
		userData.data.videoViewCounts = parseUserData.Get<int>("videoViewCounts");			// ビデオを見た回数
		userData.data.videoBoostLastDay = parseUserData.Get<string>("videoBoostLastDay");	// ×最後にビデオを見た日時　一日の回数制限なしに変更
		userData.data.videoBoostOnTime = parseUserData.Get<long>("videoBoostOnTime");		// ビデオブーストがスタートした時間
		userData.data.completeFlg = parseUserData.Get<bool>("completeFlg");		// ティータイム獲得時にオンにする。達成時のメール実行

		// Ends restore mode at once, so Update starts counting toward uploads without waiting out
		// the five-second window.
		restoreMode = false;
		
		Debug.Log("******* Restore from Parse ********");

	}

	/// <summary>
	/// Finds this device's newest row the same way LoadUserData does and deletes only that row.
	/// parseUserData is left pointing at the deleted object.
	/// </summary>
	public void deleteData(){
		ParseQuery<ParseObject> query = ParseObject.GetQuery("UserData")
			.WhereEqualTo("UniqueKey", deviceId);
		
		ParseQuery<ParseObject> mainQuery = query.OrderByDescending("updatedAt");
		mainQuery.FirstAsync().ContinueWith(task => {
			parseUserData = task.Result;
			parseUserData.DeleteAsync();
		});
	}

	// Parseデータを更新して保存する。
	IEnumerator sendUserData () {
		
		// Runs as a coroutine but yields only once; the lookup and the save finish later in task
		// continuations.
		userData = UserData.instance;

		Debug.Log("********** Starting Parse Upload **************");
		uploading = true;
		
		ParseQuery<ParseObject> query = ParseObject.GetQuery("UserData")
			.WhereEqualTo("UniqueKey", deviceId);
		
		// A null result means no row has this device's key, so a new "UserData" object is created;
		// otherwise the found row is updated. Unlike LoadUserData, this lookup applies no
		// ordering.
		query.FirstOrDefaultAsync().ContinueWith( task => {
			// Cleared as soon as the lookup returns, so a later check may start another upload
			// while this save is still running.
			uploading = false;

			Debug.Log("********** result ==>"+task.Result);

			if (task.Result == null){
				Debug.Log("********** new **************");
			    // create new
				parseUserData = new ParseObject("UserData");
				
			} else {
				Debug.Log("********** update **************");
			    // update
				parseUserData = task.Result;
			}

			setUserDataToParseData();
			
			Debug.Log("********** before save **************");
			parseUserData.SaveAsync().ContinueWith(t2 => {
				
				Debug.Log("********** saving **************");
				
				// Each inner exception of a faulted or cancelled save is logged, with its Parse
				// code when it is a ParseException and its type name otherwise. Nothing is
				// retried.
				if ((t2.IsFaulted || t2.IsCanceled) && t2.Exception != null){
					foreach (var e in t2.Exception.InnerExceptions){
						ParseException pe = e as ParseException;
						Debug.Log("Parse CloudCallStr Error:  " + e.Message + ",  "+(pe != null ? pe.Code.ToString() : e.GetType().Name));
					}
				}
			});
		});

		yield return null;
		
	}

	/// <summary>
	/// Writes each synced field into parseUserData under the names restoreUserData reads. Decimals
	/// go out as ToString() text, int arrays as list columns, and friend history and
	/// capitalItemValue as joined strings.
	/// </summary>
	public void setUserDataToParseData(){

		Debug.Log("***** set Parse Data ******");
		
		parseUserData["ostype"] = "ANDROID";
		// Written on every save, so a newly created row can be found by the UniqueKey queries in
		// this class.
		parseUserData["UniqueKey"] = deviceId;

		parseUserData["tutoProgress"] = userData.data.tutoProgress;
		parseUserData["feverTutoFlg"] = userData.data.feverTutoFlg;
		parseUserData["capitalTutoFlg"] = userData.data.capitalTutoFlg;

		parseUserData["currentCookieCount"] = userData.data.currentCookieCount.ToString();		// 現在のクッキーカウント
		parseUserData["currentCrystal"] = userData.data.currentCrystal;			// エナジー
		parseUserData["clickMakeCount"] = userData.data.clickMakeCount.ToString(); 	// クッキー生産力
		parseUserData["autoMakeSpeed"] = userData.data.autoMakeSpeed; 	// 自動量産力
		
		Debug.Log("aaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaa");
		
		parseUserData["comingEnemy"] = userData.data.comingEnemy;				// 襲来敵の有無
		parseUserData["comingEnemyAppearTime"] = userData.data.comingEnemyAppearTime;	// 襲来敵の出現時刻
		parseUserData["comingEnemyBackTime"] = userData.data.comingEnemyBackTime;	// 襲来敵の消失時刻

		Debug.Log("bbbbbbbbbbbbbbbbbbbbbbbbbb");
		
		parseUserData["comingEnemyKind"] = userData.data.comingEnemyKind;			// 襲来敵の種類
		parseUserData["comingEnemyDamage"] = userData.data.comingEnemyDamage.ToString();		// 襲来敵のダメージ総量
		parseUserData["lastSuspendTime"] = userData.data.lastSuspendTime;			// 最終ポーズ時刻

		Debug.Log("cccccccccccccccccccccccccccccc");
		
		parseUserData["shopBadgeFlg"] = userData.data.shopBadgeFlg;			// ショップbadgeのオンオフ
		parseUserData["userName"] = userData.data.userName;				// ユーザーネーム

		parseUserData["totalCookieCount"] = userData.data.totalCookieCount.ToString();
		parseUserData["maxCookie"] = userData.data.maxCookie.ToString();

		parseUserData["firstCookieTime"] = userData.data.firstCookieTime;

		parseUserData["totalClickMakeCount"] = userData.data.totalClickMakeCount.ToString();
		parseUserData["totalClickCount"] = userData.data.totalClickCount;

		parseUserData["tapItemLevelIncremental"] = userData.data.tapItemLevelIncremental;
		parseUserData["tapItemPrice"] = userData.data.tapItemPrice.ToString();

		parseUserData["comeEnemyCount"] = userData.data.comeEnemyCount;
		parseUserData["repelEnemyCount"] = userData.data.repelEnemyCount;
		parseUserData["useRepelItemCount"] = userData.data.useRepelItemCount;
		parseUserData["lostCookieCount"] = userData.data.lostCookieCount;
		parseUserData["capitalHistory"] = userData.data.capitalHistory;
		parseUserData["rankingCookie"] = userData.data.rankingCookie.ToString();
		
		Debug.Log("ddddddddddddddddddddddddddddddddddddddd");
		
		// Joins each non-empty entry as "a,b,c", with ':' after every index but the last:
		// {{1,2,3},{4,5,6}} gives "1,2,3:4,5,6". If the last entry is empty, a trailing ':'
		// remains, and restore ignores that piece because it has no comma.
		string hist = string.Empty;
		int histCount = userData.data.friendHistory.Length;
		
		Debug.Log("histCount:"+histCount);
		
		for(int i=0;i<histCount;i++){
			long[] h = userData.data.friendHistory[i];
			if (h.Length == 0) continue;
			string js = ":";
			if (i == histCount-1) js = string.Empty;
			hist += h[0]+","+h[1]+","+h[2]+js;
		}
		
		Debug.Log("hist");
		
		parseUserData["friendHistory"] = hist;
		parseUserData["facilitiesLevel"] = userData.data.facilitiesLevel;		// 施設のレベル
		
		// Writes 11 separate columns, so powerupItemLevel needs at least 11 rows.
		for(int i=0;i<11;i++){
			parseUserData["powerupItemLevel_"+i] = userData.data.powerupItemLevel[i];
		}
		
		Debug.Log("eeeeeeeeeeeeeeeeeeeeeeeeeeeeeeeeeeeeeeeeeeeee");
		
		// Joined with commas in the invariant culture so getRestoreddecimalArray can parse it
		// back: {1.5, 0, 2} becomes "1.5,0,2".
		string capItems = string.Empty;
		int c = userData.data.capitalItemValue.Length;
		for(int i=0;i<c;i++){
			decimal d = userData.data.capitalItemValue[i];
			string js = ",";
			if (i == c-1) js = string.Empty;
			capItems += d.ToString(CultureInfo.InvariantCulture) +js;
		}
		
		parseUserData["capitalItemValue"] = capItems;	// 超巨大バー獲得時のアイテムへのQP加算額
		
		Debug.Log("fffffffffffffffffffffffffffffffffffffffffffffff");
		
		parseUserData["tapItemLevel"] = userData.data.tapItemLevel;	// クリックアイテムの強化レベル
		parseUserData["teaItemLevel"] = userData.data.teaItemLevel;		// ティーアイテムのレベル（順番：１位～３位＋ビデオ報酬
		parseUserData["maxTeaSet"] = userData.data.maxTeaSet;		// 得る事の出来るティーアイテムの数
		parseUserData["teaset"] = userData.data.teaset;			// 現在得ているティーアイテムの数
		
		parseUserData["appReview"] = userData.data.appReview;
		parseUserData["appReviewCrystal"] = userData.data.appReviewCrystal;
	
		parseUserData["boostAvailavleTime"] = userData.data.boostAvailavleTime;		// ゲームに10分間連続でアクセスしたらブーストスタートする（ブーストボタンが光る)
		parseUserData["boostOnTime"] = userData.data.boostOnTime;	// つまり光り始めてから30分間ブースト可能時間となる。
		parseUserData["videoBoostAvailavleTime"] = userData.data.videoBoostAvailavleTime;		// ビデオボストが実行できるかどうか
		parseUserData["videoViewCounts"] = userData.data.videoViewCounts;			// ビデオを見た回数
		parseUserData["videoBoostLastDay"] = userData.data.videoBoostLastDay;	// ×最後にビデオを見た日時　一日の回数制限なしに変更
		parseUserData["videoBoostOnTime"] = userData.data.videoBoostOnTime;		// ビデオブーストがスタートした時間
		parseUserData["completeFlg"] = userData.data.completeFlg;		// ティータイム獲得時にオンにする。達成時のメール実行
		
	}
}

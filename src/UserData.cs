/*
 * Holds the player's state in one lazily created singleton, whose StoredData is packed by
 * MsgPackHelper and stored locally through ES2. ResetData returns game progress to starting values
 * and saves it. The sound and vibration toggles flip one flag each without saving. ParseController
 * copies many of the same fields to and from the server.
 */
using UnityEngine;
using System;

public class UserData
{
	/// <summary>
	/// Field bag that Save packs whole and Load replaces whole. Its arrays stay null until
	/// ResetData or Load fills them.
	/// </summary>
	public class StoredData{
		public string UniqueKey;
		public string Name;
		public bool BGMOn;
		public bool SEOn;
		public bool VIBEOn;
		public float BGMVolume;
		public float SEVolume;

		/// <summary>
		/// CreatedAt is set in the constructor and ModifiedAt on every Save, both from
		/// TimeHelper.TickSec().
		/// </summary>
		public long CreatedAt;
		public long ModifiedAt;

		public int tutoProgress;
		public bool feverTutoFlg;
		public bool capitalTutoFlg;

		public decimal currentCookieCount;		// 現在のクッキーカウント
		public int currentCrystal;			// エナジー
		public decimal clickMakeCount; 	// クッキー生産力
		public double autoMakeSpeed; 	// 自動量産力
		public int comingEnemy;				// 襲来敵の有無
		public long comingEnemyAppearTime;	// 襲来敵の出現時刻
		public long comingEnemyBackTime;	// 襲来敵の消失時刻
		public int comingEnemyKind;			// 襲来敵の種類
		public decimal comingEnemyDamage;		// 襲来敵のダメージ総量
		public long lastSuspendTime;			// 最終ポーズ時刻
		public bool shopBadgeFlg;			// ショップbadgeのオンオフ
		public string userName;				// ユーザーネーム
		public decimal totalCookieCount;		// 総クッキー数（ランク計算用）
		public decimal maxCookie;
		public long firstCookieTime;
		public decimal totalClickMakeCount;
		public long totalClickCount;
		public int tapItemLevelIncremental;
		public decimal tapItemPrice;
		public long comeEnemyCount;
		public long repelEnemyCount;
		public long useRepelItemCount;
		public long lostCookieCount;
		public bool capitalHistory;
		public decimal rankingCookie;

		/// <summary>
		/// ResetData starts both arrays with one empty row; each non-empty friendHistory entry must
		/// hold three values when uploaded.
		/// </summary>
		public long[][] friendHistory;
		public long[][] friendHistTemp;

		public int[] facilitiesLevel;		// 施設のレベル
		public int[][] powerupItemLevel;	// 施設を強化するアイテムのレベル
		public decimal[] capitalItemValue;	// 超巨大バー獲得時のアイテムへのQP加算額

		public int tapItemLevel;	// クリックアイテムの強化レベル
		public int[] teaItemLevel;		// ティーアイテムのレベル（順番：１位～３位＋ビデオ報酬
		public int maxTeaSet;		// 得る事の出来るティーアイテムの数
		public int teaset;			// 現在得ているティーアイテムの数

		public bool shopOpen;
		public bool rankingOpen;
		public bool appReview;
		public bool appReviewCrystal;
		public long boostAvailavleTime;		// ゲームに10分間連続でアクセスしたらブーストスタートする（ブーストボタンが光る)
		public long boostOnTime;	// つまり光り始めてから30分間ブースト可能時間となる。
		public long videoBoostAvailavleTime;		// ビデオボストが実行できるかどうか
		public int videoViewCounts;			// ビデオを見た回数
		public string videoBoostLastDay;	// ×最後にビデオを見た日時　一日の回数制限なしに変更
		public long videoBoostOnTime;		// ビデオブーストがスタートした時間
		public bool completeFlg;		// ティータイム獲得時にオンにする。達成時のメール実行
	}

    const string SAVE_PATH = "UserData";
    const string SAVE_PASS = "YOUR_SAVE_PASSWORD";
    static UserData singleton;

	public StoredData data;

	/// <summary>
	/// A new instance gets a random GUID key, music and sound effects on, vibration off and a
	/// CreatedAt stamp. Game fields keep default values until ResetData or Load.
	/// </summary>
	public UserData(){
		data = new StoredData();
		data.UniqueKey = Guid.NewGuid().ToString();
		data.BGMOn = data.SEOn = true;
		data.CreatedAt = TimeHelper.TickSec();
	}

	public static UserData instance{
        get {
            // Created on first access, so every caller shares one object; Load replaces its data,
            // not the instance.
            if (singleton == null){
                singleton = new UserData();
            }
            return singleton;
        }
    }

	/// <summary>
	/// Stamps ModifiedAt, packs the whole StoredData and writes the bytes under SAVE_PATH.
	/// </summary>
	public static void Save()
	{
		BeforeSave();
		var encoded = MsgPackHelper.Pack(instance.data);
		ES2.Save(encoded, SAVE_PATH);
	}

	private static void BeforeSave()
	{
		instance.data.ModifiedAt = TimeHelper.TickSec();

	}

	public static void Load()
	{
		// With no save present, the current data is kept, which on a first run is the
		// constructor's defaults.
		if (ES2.Exists(SAVE_PATH)){
			var encoded = ES2.LoadArray<byte>(SAVE_PATH);
			instance.data = (StoredData)MsgPackHelper.UnPack(encoded, typeof(StoredData));
		}
	}

	private static void AfterLoad(){
	}

	/// <summary>
	/// facilityId counts from 1. The method scans that facility's four power-up slots and returns
	/// the highest index whose value is 3: {3,3,1,0} gives 1, while {3,0,0,0} and a row with no 3
	/// both give 0.
	/// </summary>
	public static int getItemLevel(int facilityId){
		int level = 0;
		for(int i=0;i<4;i++){
			if (instance.data.powerupItemLevel[facilityId-1][i] == 3){
				level = i;
			}
		}
		return level;
	}

	/// <summary>
	/// Resets progress and counters and resizes arrays: 11 facility levels, 11 rows of 4 power-up
	/// levels, 12 capitalItemValue entries and tea levels {1,0,0,0}. UniqueKey, Name, CreatedAt and
	/// the sound settings are untouched, and the final Save stores the reset at once.
	/// </summary>
	public static void ResetData(){

		instance.data.tutoProgress = 0;
		instance.data.feverTutoFlg = false;
		instance.data.capitalTutoFlg = false;

    	instance.data.currentCookieCount = 0;		// 現在のクッキーカウント
    	instance.data.currentCrystal = 0;			// エナジー
    	instance.data.clickMakeCount = 1; 	// クッキー生産力
		instance.data.autoMakeSpeed = 0; 	// 自動量産力
    	instance.data.autoMakeSpeed = 0; 	// 自動量産力
    	instance.data.comingEnemy = 0;				// 襲来敵の有無
		instance.data.comingEnemyAppearTime = 0;	// 襲来敵の出現時刻
		instance.data.comingEnemyBackTime = 0;	// 襲来敵の消失時刻
		instance.data.comingEnemyKind = 0;			// 襲来敵の種類
		instance.data.comingEnemyDamage = 0;		// 襲来敵のダメージ総量
		instance.data.lastSuspendTime = 0;			// 最終ポーズ時刻
		instance.data.shopBadgeFlg = false;			// ショップbadgeのオンオフ
		instance.data.userName = string.Empty;				// ユーザーネーム
		instance.data.totalCookieCount = 0;
		instance.data.maxCookie = 0;
		instance.data.firstCookieTime = 0;
		instance.data.totalClickMakeCount = 0;
		instance.data.totalClickCount = 0;
		instance.data.tapItemLevelIncremental = 0;
		instance.data.tapItemPrice = 0;
		instance.data.comeEnemyCount = 0;
		instance.data.repelEnemyCount = 0;
		instance.data.useRepelItemCount = 0;
		instance.data.lostCookieCount = 0;
		instance.data.capitalHistory = false;
		instance.data.rankingCookie = 0;

		instance.data.tapItemLevelIncremental = 0;

		// Each array starts with one empty row, which the log below reads through
		// friendHistTemp[0].
		instance.data.friendHistory = new long[][]{new long[0]};
		instance.data.friendHistTemp = new long[][]{new long[0]};
		
		instance.data.facilitiesLevel = new int[11];		// 施設のレベル
		instance.data.powerupItemLevel = new int[][]{new int[4],new int[4],new int[4],new int[4],new int[4],new int[4],new int[4],new int[4],new int[4],new int[4],new int[4]};
		instance.data.capitalItemValue = new decimal[12];	// 超巨大バー獲得時のアイテムへのQP加算額
		
		instance.data.tapItemLevel = 0;	// クリックアイテムの強化レベル
		instance.data.teaItemLevel = new int[]{1,0,0,0};		// ティーアイテムのレベル（順番：１位～３位＋ビデオ報酬
		instance.data.maxTeaSet = 0;		// 得る事の出来るティーアイテムの数
		instance.data.teaset = 0;			// 現在得ているティーアイテムの数

		instance.data.shopOpen = false;
		instance.data.rankingOpen = false;
		instance.data.appReview = false;
		instance.data.appReviewCrystal = false;
		instance.data.boostAvailavleTime = 0;		// ゲームに10分間連続でアクセスしたらブーストスタートする（ブーストボタンが光る)
		instance.data.boostOnTime = 0;	// つまり光り始めてから30分間ブースト可能時間となる。
		instance.data.videoBoostAvailavleTime = 0;		// ビデオボストが実行できるかどうか
		instance.data.videoViewCounts = 0;			// ビデオを見た回数
		instance.data.videoBoostLastDay = string.Empty;	// ×最後にビデオを見た日時　一日の回数制限なしに変更
		instance.data.videoBoostOnTime = 0;		// ビデオブーストがスタートした時間
		instance.data.completeFlg = false;		// ティータイム獲得時にオンにする。達成時のメール実行


		Debug.Log("userData:"+instance.data.friendHistTemp[0].Length);

		Save();
	}

	/// <summary>
	/// These toggles change only the in-memory flag; the change is stored by the next Save.
	/// </summary>
	public static void SwitchBGMOnOff()
	{
		instance.data.BGMOn = !instance.data.BGMOn;
	}

	public static void SwitchSEOnOff()
	{
		instance.data.SEOn = !instance.data.SEOn;
	}

	public static void SwitchVIBEOnOff()
	{
		instance.data.VIBEOn = !instance.data.VIBEOn;
	}

}

/*
 * Downloads ad weighting rows as JSON into the static Masters array, then picks one row id at
 * random in proportion to its ratio: RefreshMovieKind picks among type 0 rows and
 * RefreshBannerKind among type 1 rows. loadFromWWW must have completed successfully before any
 * lookup, because every static query reads Masters.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using LitJson;

public class AdsSettingData {
	public static AdsSettingData[] Masters;

	public int id;
	public string adsName;
	public int ratio;
	public int type;

	public static IEnumerator loadFromWWW(){
		Debug.Log (" ------------- AdsSetting download ------------");
		// The current second is appended as a query string, so each request URL is different.
		string dataUrl = "http://app.gamestudio.example/res/moneyclicker/AdsSetting.txt?"+TimeHelper.TickSec();

		WWW www = new WWW (dataUrl);
		yield return www;

		// On an error Masters keeps its previous value, which is null if nothing has loaded yet.
		if (  www.error == null) {
			Debug.Log (www.text);
			Masters = JsonMapper.ToObject<AdsSettingData[]> (www.text);
		}
	}

	public AdsSettingData GetNext(){
		return Masters.Where (m => m.id > id).OrderBy (m => m.id).FirstOrDefault ();
	}

	public static AdsSettingData MasterByID(int id){
		return Masters.Where (m => m.id == id).FirstOrDefault ();
	}
	public static AdsSettingData[] loadByType(int type){
		return Masters.Where(m => m.type==type).ToArray();
	}

	/// <summary>
	/// This is a weighted pick. With ratios 3 and 1, val is 4 and selectVal falls in 0..3, so 0–2
	/// return the first id and 3 returns the second. No rows, or a zero total, gives 0.
	/// </summary>
	public static int RefreshMovieKind(){
		int val = 0;
		foreach(AdsSettingData settingData in AdsSettingData.loadByType(0)){
			val = val + settingData.ratio;
		}
		int selectVal = UnityEngine.Random.Range (0, val);
		int baseVal = 0;
		foreach(AdsSettingData settingData in AdsSettingData.loadByType(0)){
			baseVal = baseVal + settingData.ratio;
			if (selectVal < baseVal) {
				return settingData.id;
			}
		}
		return 0;
	}

	public static int RefreshBannerKind(){
		int val = 0;
		foreach(AdsSettingData settingData in AdsSettingData.loadByType(1)){
			val = val + settingData.ratio;
		}
		int selectVal = UnityEngine.Random.Range (0, val);
		int baseVal = 0;
		foreach(AdsSettingData settingData in AdsSettingData.loadByType(1)){
			baseVal = baseVal + settingData.ratio;
			if (selectVal < baseVal) {
				return settingData.id;
			}
		}
		return 0;
	}

}

/*
 * Holds the facility table, loaded once from the FacilityData text asset, and derives a facility's
 * upgrade price and output rate at a given level. Both helpers take a zero-based index and read
 * the row whose id is index+1.
 */
using UnityEngine;
using System;
using System.Linq;
using LitJson;

public class FacilityData {
	public static FacilityData[] Masters;

	public int id;
	public string name;
	public decimal price;
	public int crystal;
	public double speed;
	public int unlock1;
	public int unlock2;
	public string text;
	public int mode;
	

	public static void LoadMasters() {
		if (Masters != null) {
			return;
		}

		TextAsset txt = Resources.Load<TextAsset>("FacilityData");

		Masters = JsonMapper.ToObject<FacilityData[]> (txt.text);

	}

	public static FacilityData MasterByID(int id) {
		return Masters.Where (m => m.id == id).FirstOrDefault ();
	}

	public FacilityData GetNext(){
		return Masters.Where (m => m.id > id).OrderBy (m => m.id).FirstOrDefault ();
	}

	//index 施設のIDの番号です 1番だったら０
	public static decimal getPrice(int idIndex,int level){
		FacilityData fd = FacilityData.MasterByID (idIndex+1);
		decimal returnVal = fd.price;
		for(int i=0;i<100;i++){
			if(level == i){
				break;
			}
			returnVal = decimal.Round(returnVal * 1.15m,MidpointRounding.AwayFromZero);
		}
		return returnVal;
	}

	//index 施設のIDの番号です 1番だったら０
	public static double getSpeed(int idIndex,int level){
		if (level == 0) {
			return 0;
		}
		FacilityData fd = FacilityData.MasterByID (idIndex + 1);
		double returnVal = fd.speed * level;
		// 強化ロゴ３　→　生産数２倍
		int exval = 1;
		for (int i = 1; i < 4; i++) {
			if (UserData.instance.data.powerupItemLevel [idIndex] [i] == 3) {
				exval = 2 * (int)Mathf.Pow (10, i-1);
			}
		}
		returnVal *= exval;
		return returnVal;
	}

}

/*
 * Loads the powerup item table once from the powerupItem text asset into the static Masters array.
 * Lookups scan that array by id, by facility and level, or for the next higher id, and all of them
 * need LoadMasters to have run first.
 */
using UnityEngine;
using System.Linq;
using LitJson;

public class PowerupItemData {
	public static PowerupItemData[] Masters;

	public int id;
	public string name;
	public decimal price;
	public int crystal;
	public string text;

	public string facilityText;
	public int facilityId;
	public int itemLevel;

	public string unlockText;

	public static void LoadMasters() {
		if (Masters != null) {
			return;
		}

		TextAsset txt = Resources.Load<TextAsset>("powerupItem");
		Masters = JsonMapper.ToObject<PowerupItemData[]> (txt.text);

	}

	public static PowerupItemData MasterByID(int id) {
		return Masters.Where (m => m.id == id).FirstOrDefault ();
	}

	/// <summary>
	/// Returns the first row that matches both facility id and item level, or null when none
	/// matches.
	/// </summary>
	public static PowerupItemData MasterByFacilityAndLevel(int fid,int level) {
		return Masters.Where (m => m.facilityId == fid &&  m.itemLevel == level).FirstOrDefault ();
	}

	public PowerupItemData GetNext(){
		return Masters.Where (m => m.id > id).OrderBy (m => m.id).FirstOrDefault ();
	}
}

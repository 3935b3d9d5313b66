/*
 * Loads the capital item table once from the bundled CapitalData text asset into the static
 * Masters array. LoadMasters must run before MasterByID or GetNext, since both scan that array.
 */
using UnityEngine;
using System.Linq;
using LitJson;

public class CapitalItemData {
	public static CapitalItemData[] Masters;

	public int id;
	public string name;
	public decimal price;
	public int crystal;
	public int speed;
	public string text;

	public static void LoadMasters() {
		if (Masters != null) {
			return;
		}
        
        TextAsset txt = Resources.Load<TextAsset>("CapitalData");
        Masters = JsonMapper.ToObject<CapitalItemData[]>(txt.text);
    }

	public static CapitalItemData MasterByID(int id) {
		return Masters.Where (m => m.id == id).FirstOrDefault ();
	}

	public CapitalItemData GetNext(){
		return Masters.Where (m => m.id > id).OrderBy (m => m.id).FirstOrDefault ();
	}
}

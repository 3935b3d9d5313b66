/*
 * Loads the friend table once from the FriendData text asset. Main looks rows up by id and adds
 * stayTime, in seconds, to a visitor's arrival time to set when it leaves.
 */
using UnityEngine;
using System.Linq;
using LitJson;

public class FriendData {
	public static FriendData[] Masters;

	public int id;
	public string friendName;
	public int stayTime;
	public string friendText;
	public string stayText;

	public static void LoadMasters() {
		if (Masters != null) {
			return;
		}

		TextAsset txt = Resources.Load<TextAsset>("FriendData");
		Masters = JsonMapper.ToObject<FriendData[]> (txt.text);

	}

	public static FriendData MasterByID(int id) {
		return Masters.Where (m => m.id == id).FirstOrDefault ();
	}

	public FriendData GetNext(){
		return Masters.Where (m => m.id > id).OrderBy (m => m.id).FirstOrDefault ();
	}
}

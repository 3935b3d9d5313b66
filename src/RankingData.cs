/*
 * Downloads one week's ranking list as JSON into the static Masters array and looks entries up by
 * their numeric id.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using LitJson;

public class RankingData
{
	public static RankingData[] Masters;

	public string id;
	public string uniqueKey;
	public string userName;
	public string score;

	public static IEnumerator loadList(int week){
		// Masters stays null until a download succeeds, and also when it fails.
		Masters = null;
		Debug.Log("Get Ranking Data");
		string dataUrl = "http://game-server.example/moneyclicker/Ranking/?week="+week+"&dummy="+TimeHelper.TickSec();
		Debug.Log(dataUrl);
		WWW www = new WWW(dataUrl);
		yield return www;
		if (www.error == null){
			Masters = JsonMapper.ToObject<RankingData[]>(www.text);
		}
	}

	public static RankingData MasterByID(int id)
	{
		return Masters.Where (m => int.Parse (m.id) == id).FirstOrDefault ();
	}

	public RankingData GetNext()
	{
		// Ids are strings, parsed on each comparison; the result is the entry with the next higher
		// id, or null.
		return Masters.Where (m => int.Parse (m.id) > int.Parse (id)).OrderBy (m => int.Parse (m.id)).FirstOrDefault ();
	}
}

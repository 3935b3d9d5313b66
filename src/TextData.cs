/*
 * Loads text entries once from the bundled "textData" JSON resource into Masters, then finds an
 * entry by id or the entry with the next higher id.
 */
using System;
using System.Linq;
using UnityEngine;

[Serializable]
public class TextData
{
	public static TextData[] Masters;
	
	public int id;
	public string text;
	
	public static void LoadMasters()
	{
		if (Masters != null) return;
		
		var txt = Resources.Load<TextAsset>("textData");
		
		Masters = LitJson.JsonMapper.ToObject<TextData[]>(txt.text);
	}
	
	public static TextData MasterByID(int id)
	{
		return Masters.Where(m => m.id == id).FirstOrDefault();
	}
	
	public TextData GetNext()
	{
		return Masters.Where(m => m.id > id)
			.OrderBy(m => m.id).FirstOrDefault();
	}
	
}

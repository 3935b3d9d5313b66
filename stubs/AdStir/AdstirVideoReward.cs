// Stands in for the AdStir rewarded video SDK: an ad network that always fills. Load reports on a later
// frame; Show plays the video through (start, complete, close), each on a later frame.
using System;
using System.Collections.Generic;
using UnityEngine;

public class AdstirVideoReward
{
	public static Action<int> OnLoad, OnFailToLoad, OnComplete, OnCancel, OnClose;

	static readonly HashSet<int> loaded = new HashSet<int>();

	public static void SetMediaUserID(string id) { Debug.Log("AdStir media user id " + id); }

	public static void Init(string media, int[] spots) { Debug.Log("AdStir init " + media + " spots " + string.Join(",", spots)); }

	public static void Load(int spot)
	{
		Debug.Log("AdStir load " + spot);
		Engine.Post(() => {
			loaded.Add(spot);
			if (OnLoad != null) OnLoad(spot);
		});
	}

	public static void Show(int spot)
	{
		if (!loaded.Remove(spot)) return;
		Engine.Post(() => {
			Debug.Log("AdStir video started " + spot);
			Engine.Post(() => {
				if (OnComplete != null) OnComplete(spot);
				Engine.Post(() => { if (OnClose != null) OnClose(spot); });
			});
		});
	}
}

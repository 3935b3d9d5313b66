// Stand-in for the native tracking SDK, which is not part of this project: each call is logged
// with its JSON and goes nowhere else.
using System;
using UnityEngine;

namespace Nex8Tracking.Internal.Native
{
	public sealed class LoggingTracking : ITracking
	{
		private static void Log(string call, string json)
		{
			Debug.Log("Tracking " + call + " " + json);
		}

		public void InitializeTracker(string sdkKey) { Log("InitializeTracker", sdkKey); }
		public void SetTrackingMode(Int32 mode) { Log("SetTrackingMode", mode.ToString()); }
		public void OpenedApp() { Log("OpenedApp", string.Empty); }
		public void OptOutTracking() { Log("OptOutTracking", string.Empty); }

		/// <summary>
		/// Without the SDK there is no opt-out page, so the answer is an empty address.
		/// </summary>
		public void GetOptOutUrl(Action<String> callback)
		{
			Log("GetOptOutUrl", string.Empty);
			callback(String.Empty);
		}

		public void StartSession() { Log("StartSession", string.Empty); }
		public void EndSession() { Log("EndSession", string.Empty); }
		public void DisplayedItems(string itemsJson) { Log("DisplayedItems", itemsJson); }
		public void AddedToShippingCart(string itemsJson) { Log("AddedToShippingCart", itemsJson); }
		public void BoughtItems(string cartJson) { Log("BoughtItems", cartJson); }
		public void RegisteredMember(string memberJson) { Log("RegisteredMember", memberJson); }
		public void LoggedIn(string memberJson) { Log("LoggedIn", memberJson); }
		public void PageView(string urlScheme) { Log("PageView", urlScheme); }
		public void SearchedItems(string keyWord) { Log("SearchedItems", keyWord); }
		public void CustomEvent(string eventKey, string parametersJson) { Log("CustomEvent", eventKey + " " + parametersJson); }
	}
}

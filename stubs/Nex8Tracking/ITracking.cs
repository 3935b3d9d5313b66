// Stands in for the native tracking SDK's interface: the calls that Tracker hands on to the platform's SDK.
using System;

namespace Nex8Tracking.Internal.Native
{
	/// <summary>
	/// What Tracker hands on to the platform's tracking SDK; lists and objects come as JSON text.
	/// </summary>
	public interface ITracking
	{
		void InitializeTracker(string sdkKey);
		void SetTrackingMode(Int32 mode);
		void OpenedApp();
		void OptOutTracking();
		void GetOptOutUrl(Action<String> callback);
		void StartSession();
		void EndSession();
		void DisplayedItems(string itemsJson);
		void AddedToShippingCart(string itemsJson);
		void BoughtItems(string cartJson);
		void RegisteredMember(string memberJson);
		void LoggedIn(string memberJson);
		void PageView(string urlScheme);
		void SearchedItems(string keyWord);
		void CustomEvent(string eventKey, string parametersJson);
	}
}

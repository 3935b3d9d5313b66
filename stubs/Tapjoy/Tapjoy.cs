// Stands in for the Tapjoy ad network SDK (TapjoyUnity): it always fills. Connect, requests, shows and
// currency calls answer on later frames; a video plays through (show, start, complete, dismiss). The
// offerwall's earned currency is EarnedCurrencyForTest (0 unless a test sets it); spending reduces it.
using System;
using UnityEngine;

namespace TapjoyUnity
{
	public static class Tapjoy
	{
		const string CurrencyName = "crystal";

		public static int EarnedCurrencyForTest;

		public static event Action OnConnectSuccess, OnConnectFailure, OnVideoStart, OnVideoComplete;
		public static event Action<string> OnVideoError, OnGetCurrencyBalanceResponseFailure, OnSpendCurrencyResponseFailure, OnAwardCurrencyResponseFailure;
		/// <summary>
		/// OnEarnedCurrency, OnAwardCurrencyResponse and every failure event except the spend one
		/// are never raised here, whereas the Tapjoy SDK raises OnEarnedCurrency when the offerwall
		/// credits currency.
		/// </summary>
		public static event Action<string, int> OnGetCurrencyBalanceResponse, OnSpendCurrencyResponse, OnEarnedCurrency, OnAwardCurrencyResponse;

		public static void Connect()
		{
			Debug.Log("Tapjoy connect");
			Engine.Post(() => { if (OnConnectSuccess != null) OnConnectSuccess(); });
		}

		public static void SetAppDataVersion(string version) { Debug.Log("Tapjoy app data version " + version); }
		public static void SetUserID(string id) { Debug.Log("Tapjoy user id " + id); }
		public static void SetUserLevel(int level) { Debug.Log("Tapjoy user level " + level); }
		public static void SetUserFriendCount(int count) { Debug.Log("Tapjoy friend count " + count); }
		public static void SetUserCohortVariable(int index, string value) { Debug.Log("Tapjoy cohort " + index + " " + value); }

		public static void GetCurrencyBalance()
		{
			Engine.Post(() => { if (OnGetCurrencyBalanceResponse != null) OnGetCurrencyBalanceResponse(CurrencyName, EarnedCurrencyForTest); });
		}

		public static void SpendCurrency(int amount)
		{
			Engine.Post(() => {
				if (amount > EarnedCurrencyForTest) {
					if (OnSpendCurrencyResponseFailure != null) OnSpendCurrencyResponseFailure("Balance too low");
					return;
				}
				EarnedCurrencyForTest -= amount;
				if (OnSpendCurrencyResponse != null) OnSpendCurrencyResponse(CurrencyName, EarnedCurrencyForTest);
			});
		}

		internal static void Video(bool complete)
		{
			var e = complete ? OnVideoComplete : OnVideoStart;
			if (e != null) e();
		}
	}

	public class TJActionRequest
	{
		public string requestID;

		public void Completed() { Debug.Log("Tapjoy action request completed " + requestID); }
	}

	public class TJPlacement
	{
		public static event Action<TJPlacement> OnRequestSuccess, OnContentReady, OnContentShow, OnContentDismiss;
		public static event Action<TJPlacement, string> OnRequestFailure;
		public static event Action<TJPlacement, TJActionRequest, string> OnPurchaseRequest;
		public static event Action<TJPlacement, TJActionRequest, string, int> OnRewardRequest;

		readonly string name;
		bool available, ready;

		TJPlacement(string name) { this.name = name; }

		public static TJPlacement CreatePlacement(string name) { return new TJPlacement(name); }

		public string GetName() { return name; }
		public bool IsContentAvailable() { return available; }
		public bool IsContentReady() { return ready; }

		static void Raise(Action<TJPlacement> e, TJPlacement p) { if (e != null) e(p); }

		public void RequestContent()
		{
			Debug.Log("Tapjoy request " + name);
			Engine.Post(() => {
				available = true;
				Raise(OnRequestSuccess, this);
				Engine.Post(() => {
					ready = true;
					Raise(OnContentReady, this);
				});
			});
		}

		// Content plays once; it must be requested again to show again.
		public void ShowContent()
		{
			// Showing content that is not ready does nothing and raises no event.
			if (!ready) return;
			available = ready = false;
			// Whether a video plays depends only on whether the placement name contains "video",
			// not on the content the network sends.
			bool video = name.Contains("video");
			Debug.Log("Tapjoy show " + name);
			Engine.Post(() => {
				Raise(OnContentShow, this);
				if (video) Tapjoy.Video(false);
				Engine.Post(() => {
					if (video) Tapjoy.Video(true);
					Engine.Post(() => Raise(OnContentDismiss, this));
				});
			});
		}
	}
}

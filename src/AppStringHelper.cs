/*
 * Downloads and parses a table of app strings and store links, then answers lookups from it. load
 * reads the Data/ReviewHelper text resource and uses its content as the address of a WWW request.
 * It passes the response body to HashtableHelper.ParseStrToTable, with '}' between entries and '{'
 * between key and value, and stores the result in the shared static LoadedData. Each key getter
 * calls init first, so the first lookup blocks until that download finishes. ReviewURL,
 * RecommendURL and CompanyURL only choose which platform getter to call, and on platforms other
 * than Android and iPhone they return an empty string without loading anything.
 */
using UnityEngine;
using System.Collections;

public class AppStringHelper : ScriptableObject
{
	/// <summary>
	/// Set to true before the load starts, so later calls return at once and no retry happens, even
	/// if the resource was missing.
	/// </summary>
	public static bool _init = false;
	public AppStringHelper()
	{
	}

	/// <summary>
	/// Stays null until load has parsed a downloaded response.
	/// </summary>
	public static Hashtable LoadedData = null;
	/// <summary>
	/// Guarded by _init, so only the first call does any work: it runs load to its end, waiting
	/// for the download.
	/// </summary>
	public static void init(){
		if (_init) {
			return;
		}
		_init = true;
		// Drives the coroutine by hand rather than through a MonoBehaviour. Each yielded value is
		// cast to WWW and polled every 10 ms until isDone, so the parse after the yield sees a
		// finished download.
		IEnumerator e = load ();
		while (e.MoveNext ()) {
			while (!((WWW)e.Current).isDone) { System.Threading.Thread.Sleep (10); }
		}
	}

	/// <summary>
	/// The resource text is never parsed itself; only the response is. For example, a response
	/// "AppName{Demo}IOSReview{x}" gives AppName → Demo and IOSReview → x.
	/// </summary>
	public static IEnumerator load(){
		const char delimline = '}';
		const char delimval = '{';
		TextAsset txtast = Resources.Load<TextAsset>( "Data/ReviewHelper" );
		if(txtast != null){
			WWW w = new WWW(txtast.text);
			yield return w;
			LoadedData = HashtableHelper.ParseStrToTable (w.text,delimline,delimval);
		}
	}

	public static string AppName{
		get {
			init ();
			// A missing key yields string.Empty rather than null, and every key getter below
			// follows this pattern.
			return LoadedData.ContainsKey ("AppName") ? (string)LoadedData ["AppName"] : string.Empty;
		}
	}
	public static string AppSiteURL{
		get {
			init ();
			return LoadedData.ContainsKey ("AppSite") ? (string)LoadedData ["AppSite"] : string.Empty;
		}
	}
	public static string TwitterURL{
		get {
			init ();
			return LoadedData.ContainsKey ("TwitterURL") ? (string)LoadedData ["TwitterURL"] : string.Empty;
		}
	}
	public static string FacebookURL{
		get {
			init ();
			return LoadedData.ContainsKey ("FacebookURL") ? (string)LoadedData ["FacebookURL"] : string.Empty;
		}
	}

	public static string ReviewURL {
		get{
			switch (Application.platform) {
			case RuntimePlatform.Android:
				// Amazon devices report Android as their platform, so IsKindle decides between the
				// Kindle and plain Android entries.
				return  DeviceHelper.IsKindle ? KindleReviewURL : AndroidReviewURL;
			case RuntimePlatform.IPhonePlayer:
				return  IOSReviewURL;
			default:
				return string.Empty;
			}
		}
	}

	public static string RecommendURL {
		get{
			switch (Application.platform) {
			case RuntimePlatform.Android:
				return  DeviceHelper.IsKindle ? KindleRecommendURL : AndroidRecommendURL;
			case RuntimePlatform.IPhonePlayer:
				return  IOSRecommendURL;
			default:
				return string.Empty;
			}
		}
	}
	public static string CompanyURL {
		get{
			switch (Application.platform) {
			case RuntimePlatform.Android:
				return  DeviceHelper.IsKindle ? KindleCompanyURL : AndroidCompanyURL;
			case RuntimePlatform.IPhonePlayer:
				return  IOSCompanyURL;
			default:
				return string.Empty;
			}
		}
	}

	public static string AndroidReviewURL {
		get{
			init ();
			return LoadedData.ContainsKey ("AndroidReview") ? (string)LoadedData ["AndroidReview"] : string.Empty;
		}
	}
	public static string IOSReviewURL {
		get{
			init ();
			return LoadedData.ContainsKey ("IOSReview") ? (string)LoadedData ["IOSReview"] : string.Empty;
		}
	}
	public static string KindleReviewURL {
		get{
			init ();
			return LoadedData.ContainsKey ("KindleReview") ? (string)LoadedData ["KindleReview"] : string.Empty;
		}
	}
	public static string AndroidRecommendURL {
		get{
			init ();
			return LoadedData.ContainsKey ("AndroidRecommend") ? (string)LoadedData ["AndroidRecommend"] : string.Empty;
		}
	}
	public static string IOSRecommendURL {
		get{
			init ();
			return LoadedData.ContainsKey ("IOSRecommend") ? (string)LoadedData ["IOSRecommend"] : string.Empty;
		}
	}
	public static string KindleRecommendURL {
		get{
			init ();
			return LoadedData.ContainsKey ("KindleRecommend") ? (string)LoadedData ["KindleRecommend"] : string.Empty;
		}
	}
	public static string AndroidCompanyURL {
		get{
			init ();
			return LoadedData.ContainsKey ("AndroidCompany") ? (string)LoadedData ["AndroidCompany"] : string.Empty;
		}
	}
	public static string IOSCompanyURL {
		get{
			init ();
			return LoadedData.ContainsKey ("IOSCompany") ? (string)LoadedData ["IOSCompany"] : string.Empty;
		}
	}
	public static string KindleCompanyURL {
		get{
			init ();
			return LoadedData.ContainsKey ("KindleCompany") ? (string)LoadedData ["KindleCompany"] : string.Empty;
		}
	}
}

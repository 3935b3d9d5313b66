/*
 * Starts the game on an empty data folder or on a save written by UserData itself, then checks the
 * first screen, a tap, and that quitting writes the session back. Saved fills only the fields
 * these checks read and stamps the suspend time as now.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The start from scene Init to Main, a tap on the coin, and a saved game that continues.
public class StartTest : GameTest {
	static UserData.StoredData D { get { return UserData.instance.data; } }

	/// <summary>
	/// Counts root objects by name, since several TapFallCoin clones can share one.
	/// </summary>
	static int Count(string name) { return Engine.Roots.Count(g => g.name == name); }

	// A save past the tutorial, written by the game's own code before the start.
	static void Saved(decimal money, int power, int level, decimal price) {
		UserData.ResetData();
		D.tutoProgress = 999;
		D.feverTutoFlg = true;
		D.currentCookieCount = money;
		D.clickMakeCount = power;
		D.tapItemLevel = level;
		D.tapItemPrice = price;
		D.lastSuspendTime = TimeHelper.TickSec();
		UserData.Save();
	}

	[Fact]
	public void FirstStartWaitsForTheCloudThenShowsMainWithTutorial1() {
		string screen = Start();
		Assert.Equal("Main", Engine.SceneName);
		// no cloud record: the restore ends by ParseController's 5-second wait
		Assert.InRange(Engine.Time, 5f, 5.5f);
		Assert.Contains("cookieText: 0円", screen);
		Assert.Contains("cookieSpeedText: 0.0円/秒", screen);
		Assert.Contains("message: ようこそ！まん中のコインをタップ", screen);
		// A first start leaves the progress at 15 and the save file written.
		Assert.Equal(15, D.tutoProgress);
		Assert.True(File.Exists(Path.Combine(dataDir, "UserData")));
	}

	[Fact]
	public void TapEarnsClickMakeCountButNotWhileAWindowIsOpen() {
		Saved(100, 7, 7, 63);
		Start();
		string screen = Do("tap");
		// A tap adds clickMakeCount 7, so 100 becomes 107; the total and ranking money each gain
		// 7, while the click count gains 1.
		Assert.Contains("cookieText: 107円", screen);
		Assert.Contains("ClickText(Clone): +7円", screen);
		Assert.Equal("7 1 7 7", string.Join(" ", D.totalCookieCount, D.totalClickCount, D.totalClickMakeCount, D.rankingCookie));
		Assert.Contains("Se_Coin", AudioSource.Played);
		Assert.Equal(1, Count("TapFallCoin(Clone)"));
		screen = Do("wait 2");
		Assert.Equal(0, Count("TapFallCoin(Clone)"));
		Assert.DoesNotContain("ClickText", screen);

		// While FacilityWindow is open, a tap earns nothing.
		Do("click Facility0 OnClickBuy");
		Assert.NotNull(GameObject.Find("FacilityWindow(Clone)"));
		Assert.Contains("cookieText: 107円", Do("tap"));
	}

	[Fact]
	public void SavedGameContinuesAndIsSavedOnQuit() {
		Saved(12345, 7, 7, 63);
		string screen = Start();
		Assert.Contains("cookieText: 12,345円", screen);
		Assert.Contains("tapItemLevelText: 7", screen);
		Assert.Contains("nextCostText: 63", screen);
		Assert.DoesNotContain("message:", screen);
		Do("tap");
		Do("quit");
		// Zeroing money before Load shows that 12352 (12345 plus one 7-yen tap) came from the file
		// written at quit.
		D.currentCookieCount = 0;
		UserData.Load();
		Assert.Equal(12352m, D.currentCookieCount);
	}
}

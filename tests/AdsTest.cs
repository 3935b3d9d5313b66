/*
 * Each test writes a save with Seed, starts the game on it, then sends commands through Do and
 * searches the screen text Do returns for labels and dialogs, while the saved fields are read
 * through D. Times are checked as ranges relative to Now rather than exact values. Interstitial
 * calls are counted from what the game writes to the error stream.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Ads, crystal purchases, share boost, review, credits and menus, after the tutorial.
public class AdsTest : GameTest {
	/// <summary>
	/// Looked up on every use, so it is always the object UserData.instance holds at that moment,
	/// even after ResetData or Load has run.
	/// </summary>
	static UserData.StoredData D { get { return UserData.instance.data; } }
	/// <summary>
	/// Seconds from TimeHelper.TickSec, the same clock the saved times such as videoBoostOnTime are
	/// compared against.
	/// </summary>
	static long Now { get { return TimeHelper.TickSec(); } }
	static AudioSource Bgm { get { return BGMManager.instance.GetComponent<AudioSource>(); } }

	// A save past the tutorial (and the fever tutorial), written by the game's own code.
	static void Seed(Action<UserData.StoredData> set = null) {
		// ResetData first, so nothing from an earlier test leaks in; set runs after the defaults,
		// so it can override them (tutoProgress = 300 puts the player back in the tutorial), and
		// Save comes last so that Start loads the result.
		UserData.ResetData();
		D.tutoProgress = 999;
		D.feverTutoFlg = D.shopOpen = D.rankingOpen = true;
		if (set != null) set(D);
		UserData.Save();
	}

	[Fact]
	public void WatchedVideoGivesTheTenfoldTapBoost() {
		Seed();
		Start();
		Assert.Contains("動画を見てタップ10倍", Do("wait 2"));
		Do("click ShowVideoButton OnClick");
		Do("click ShowCMDialog OnClickYes");
		// While the video plays the music is muted; it comes back to 1 once the video has ended.
		Assert.Equal(0f, Bgm.volume);
		Do("wait 3");
		// The tenfold boost lasts 50 to 60 seconds past the moment Now is read after the wait.
		Assert.InRange(D.videoBoostOnTime, Now + 50, Now + 60);
		Assert.Equal(1, D.videoViewCounts);
		Assert.False(AdsController.instance.ShowVideoFlg);
		Assert.Equal(1f, Bgm.volume);
		Assert.True(Main.instance.feverBG.activeSelf);
		Assert.Contains("ClickText(Clone): +10円", Do("tap"));
		// Under the boost a tap shows +10円 in yellow, (1, 1, 0, 1).
		Assert.Equal(new Color(1f, 1f, 0f, 1f), GameObject.Find("ClickText(Clone)").GetComponent<Text>().color);
	}

	[Fact]
	public void YesWhenNoVideoIsReadyAnyMoreLeavesTheMusicOn() {
		Seed();
		Start();
		Do("wait 2");
		Do("click ShowVideoButton OnClick");
		// Both video sources are emptied after the dialog has opened, so Yes finds nothing to play
		// and never mutes the music.
		TapjoyIntegration.placementVideo = null;
		AdStirIntegration.instance.loaded = false;
		Do("click ShowCMDialog OnClickYes");
		Assert.Equal(1f, Bgm.volume);
		Assert.False(AdsController.instance.ShowVideoFlg);
	}

	[Fact]
	public void VideoButtonHidesUnansweredOrRefusedAndComesBackLater() {
		Seed();
		Start();
		GameObject button = ShowVideoButton.instance.videoButton;
		Do("wait 2");
		Assert.True(button.activeSelf);
		// Left unanswered for 61 seconds, the button hides itself and availability moves 100 to
		// 120 seconds ahead.
		Do("wait 61");
		Assert.False(button.activeSelf);
		Assert.InRange(D.videoBoostAvailavleTime, Now + 100, Now + 120);
		// One second in the past, so the button returns within the next wait.
		D.videoBoostAvailavleTime = Now - 1;
		Do("wait 2");
		Do("click ShowVideoButton OnClick");
		Do("click ShowCMDialog OnClickNo");
		Do("wait 2");
		Assert.False(button.activeSelf);
		// Refusing hides the button for 50 to 60 seconds and starts no boost.
		Assert.InRange(D.videoBoostAvailavleTime, Now + 50, Now + 60);
		Assert.Equal(0, D.videoBoostOnTime);
	}

	/// <summary>
	/// Product index against the crystals it adds: 0 gives 100, 4 gives 1,400.
	/// </summary>
	[Theory]
	[InlineData(0, 100)]
	[InlineData(1, 210)]
	[InlineData(2, 600)]
	[InlineData(3, 900)]
	[InlineData(4, 1400)]
	public void CrystalPurchaseAddsOnlyWhenPaid(int product, int crystals) {
		Seed();
		Start();
		Do("click BottomButtonController OnClickBtn1 1");
		Assert.Contains("ButtonText5: ¥1,480", Do("click RewardArea OnClickPurchase"));
		Assert.Contains("crystalNumText: 0", Do("click PurchaseWindow OnClickPurchase " + product));
		UnityEngine.Purchasing.StandInStore.PaysForTest = true;
		Assert.Contains("crystalNumText: " + crystals, Do("click PurchaseWindow OnClickPurchase " + product));
		// Reloading from disk shows the purchase was saved, not only shown.
		UserData.Load();
		Assert.Equal(crystals, D.currentCrystal);
	}

	[Fact]
	public void OfferwallEarningsBecomeCrystalsOnce() {
		Seed();
		Start();
		TapjoyUnity.Tapjoy.EarnedCurrencyForTest = 30;
		Do("wait 1");
		Do("click BottomButtonController OnClickBtn1 1");
		Do("click RewardArea OnClickReward");
		Assert.Contains("dialog: 30クリスタルを獲得しました！", Do("wait 1"));
		Assert.Equal(30, D.currentCrystal);
		// The pending earnings are taken down to 0, so the second visit shows no dialog and the
		// count stays 30.
		Assert.Equal(0, TapjoyUnity.Tapjoy.EarnedCurrencyForTest);
		Do("yes");
		Do("click RewardArea OnClickReward");
		Assert.DoesNotContain("dialog:", Do("wait 1"));
		Assert.Equal(30, D.currentCrystal);
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void ShareBoostStartsOnlyWhenAvailable(bool available) {
		// 0 makes the boost available now; otherwise it stays locked for another 600 seconds.
		long gate = available ? 0 : Now + 600;
		Seed(d => d.boostAvailavleTime = gate);
		Start();
		GameObject share = BottomButtonController.instance.Btn[3];
		BottomButtonController.instance.OnClickShare(true);
		// The share button stays hidden while the screenshot is taken and is back after 1.5
		// seconds.
		Assert.False(share.activeSelf);
		Do("wait 1.5");
		Assert.True(share.activeSelf);
		Assert.True(File.Exists(Path.Combine(dataDir, "screenshot.png")));
		Do("pause");
		// In both cases the pause schedules a reminder notification with text 10.
		bool reminder = Area730.Notifications.AndroidNotifications.Scheduled.Any(n => n.Body == TextData.MasterByID(10).text);
		if (available) {
			// An available boost runs 1,800 seconds and locks the next one for 3,600; the cookie
			// text turns cyan while it runs.
			Assert.InRange(D.boostOnTime, Now + 1790, Now + 1800);
			Assert.InRange(D.boostAvailavleTime, Now + 3590, Now + 3600);
			Assert.Equal(Color.cyan, Main.instance.cookieText.color);
		} else {
			Assert.Equal(0, D.boostOnTime);
			Assert.Equal(gate, D.boostAvailavleTime);
			Assert.Equal(Color.white, Main.instance.cookieText.color);
		}
		Assert.True(reminder);
	}

	[Theory]
	[InlineData("AppReviewController", "dialog: レビューを書いてくれたら20クリスタル")]
	[InlineData("OpenURLClick", null)]
	public void ReviewGivesTwentyCrystalsOnce(string button, string asks) {
		Seed();
		Start();
		Do("click BottomButtonController OnClickBtn1 2");
		string screen = Do("click " + button + " OnClick");
		if (asks != null) {
			Assert.Contains(asks, screen);
			Do("yes");
		}
		Assert.Single(Application.OpenedUrls);
		Do("pause");
		// The reward comes on the first resume after the page was opened; a second pause and
		// resume gives no dialog, so the crystals stay 20.
		Assert.Contains("dialog: レビューありがとう！ / 20クリスタル", Do("resume"));
		Do("yes");
		Do("pause");
		Assert.DoesNotContain("dialog:", Do("resume"));
		Assert.Equal(20, D.currentCrystal);
		// Once rewarded, the button asks a different question.
		Assert.Contains("dialog: レビューを書きに行きますか？", Do("click AppReviewController OnClick"));
	}

	[Fact]
	public void MenusSwitchWindowsWithInterstitialsAfterFirstVisits() {
		// Both first-visit flags off, so each window's first opening also shows its introduction.
		Seed(d => d.shopOpen = d.rankingOpen = false);
		Start();
		GameObject shop = BottomButtonController.instance.shopWindow, status = Main.instance.statusWin, icon = AdsController.instance.adIcon1;
		TextWriter stderr = Console.Error;
		StringWriter log = new StringWriter();
		// Interstitial calls are written to Console.Error; it is swapped for a StringWriter and
		// put back in finally, even when an assert fails.
		Console.SetError(log);
		try {
			Do("click BottomButtonController OnClickBtn1 1");
			Assert.True(shop.activeSelf && !icon.activeSelf && GameObject.Find("ShopOpenWin(Clone)") != null);
			Do("click BottomButtonController OnClickBtn1 2");
			Assert.True(status.activeSelf && !shop.activeSelf && GameObject.Find("rankingOpenWin(Clone)") != null);
			Assert.DoesNotContain("showInterstitial", log.ToString());
			Do("click BottomButtonController OnClickBtn1 1");
			Do("click BottomButtonController OnClickBtn1 2");
			Do("click BottomButtonController OnClickBtn1 0");
			Assert.True(!shop.activeSelf && !status.activeSelf && icon.activeSelf && AdsController.instance.adIcon2.activeSelf);
			// The two first visits show no interstitial; each of the three later switches shows
			// one. Button 0 closes both windows and brings back the ad icons.
			Assert.Equal(3, Regex.Matches(log.ToString(), "showInterstitialV2").Count);
		} finally {
			Console.SetError(stderr);
		}
	}

	[Fact]
	public void MenusAreRefusedBeforeTheTutorialEnds() {
		Seed(d => d.tutoProgress = 300);
		Start();
		Do("click BottomButtonController OnClickBtn1 1");
		// At tutoProgress 300 the shop button does nothing.
		Assert.False(BottomButtonController.instance.shopWindow.activeSelf);
	}

	[Fact]
	public void CreditsOpenAndClose() {
		Seed();
		Start();
		Do("click BottomButtonController OnClickBtn1 2");
		Assert.Contains("creditText: スタッフ /  / 企画", Do("click StatusWinController OnClickCredit"));
		Assert.DoesNotContain("creditText", Do("click CreditWin OnClickClose"));
	}

	[Fact]
	public void AdReceiverMutesAndRestoresTheMusic() {
		Seed();
		Start();
		Do("click GoodAdReceiver StopBGM");
		Assert.Equal(0f, Bgm.volume);
		Do("click GoodAdReceiver ResumeBGM");
		Assert.Equal(1f, Bgm.volume);
	}
}

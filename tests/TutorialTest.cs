/*
 * Plays the tutorial through clicks, taps and waits, checking the progress value, the messages and
 * which guides appear at each step. Later tests jump into it by setting tutoProgress and waiting
 * one frame. Others start from a finished save made by Saved to check when Tutorial800 and
 * Tutorial6 open.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The tutorial from the first start to its end, the fever tutorial and Tutorial6, through the Player's commands.
public class TutorialTest : GameTest {
	static UserData.StoredData D { get { return UserData.instance.data; } }

	static bool Shown(string name) { return GameObject.Find(name) != null; }

	/// <summary>
	/// True when both ad icons show; the tutorial windows hide them, and closing those windows
	/// brings them back.
	/// </summary>
	static bool Icons() { return AdsController.instance.adIcon1.activeSelf && AdsController.instance.adIcon2.activeSelf; }

	[Fact]
	public void WholeTutorialFromStepZeroTo999() {
		Assert.Contains("ようこそ！", Start());
		// The facility scroll stays locked until Tutorial4 is closed.
		Assert.False(FacilityController.instance.facilityScroll.vertical);
		Assert.DoesNotContain("ようこそ！", Do("click Tutorial1 okOnClick"));
		// The Allow pointer shows between 1.9 and 2.1 s, and the first tap hides it.
		Do("wait 1.9");
		Assert.False(Shown("Allow"));
		Do("wait 0.2");
		Assert.True(Shown("Allow"));
		Do("tap");
		Assert.False(Shown("Allow"));
		// That tap plus 18 more leave the progress at 15. The twentieth tap moves it on with 20
		// yen, one per tap.
		for (int i = 0; i < 18; i++) Do("tap");
		Assert.Equal(15, D.tutoProgress);
		string screen = Do("tap");
		Assert.Contains("cookieText: 20円", screen);
		Assert.Contains("貯金箱をタップして", screen);
		Assert.False(Shown("btn1Obj"));
		Do("wait 0.6");
		Assert.True(Shown("btn1Obj"));
		// taps earn nothing from step 20 on
		Assert.Contains("cookieText: 20円", Do("tap"));

		Do("click Tutorial2 OnClick");
		// Five level-ups spend all 20 yen and raise the power to 5.
		for (int i = 0; i < 5; i++) screen = Do("click PiggyBank OnClickTapLevelUp");
		Assert.Contains("cookieText: 0円", screen);
		Assert.Equal(5m, D.clickMakeCount);
		// The message comes between 2.3 and 2.6 s, and btn2Obj appears half a second later.
		Assert.DoesNotContain("タップ力が上がったよ", Do("wait 2.3"));
		Assert.Contains("タップ力が上がったよ", Do("wait 0.3"));
		Assert.False(Shown("btn2Obj"));
		Do("wait 0.5");
		Assert.True(Shown("btn2Obj"));

		Do("click Tutorial2 OnClick2");
		// The customer and a front tap guard appear, and tapping the customer leads to the 500 yen
		// gift dialog.
		Assert.True(Shown("Enemy"));
		Assert.True(Shown("FrontTapGuard(Clone)"));
		Assert.Contains("お客さんをタップして", Do("wait 2.1"));
		Do("click Tutorial3 OnClick");
		Do("click Enemy OnClick");
		screen = Do("wait 4.6");
		Assert.Contains("dialog: お客さんが帰ったね！ / お祝いに500円あげる！", screen);
		Assert.Contains("cookieText: 500円", screen);

		Assert.Contains("もらったお金でお店を建てよう", Do("yes"));
		Do("click Tutorial4 okOnClick");
		// Closing Tutorial4 unlocks the scroll; after 2.1 s, the pointer and finger sit on
		// Facility0.
		Assert.True(FacilityController.instance.facilityScroll.vertical);
		Do("wait 2.1");
		GameObject[] fingers = GameObject.FindGameObjectsWithTag("finger");
		Assert.Equal(new[] { "Allow(Clone)", "Finger(Clone)" }, fingers.Where(f => f.transform.parent.name == "Facility0").Select(f => f.name).OrderBy(n => n));

		screen = Do("click Facility0 OnClickBuy");
		Assert.Empty(GameObject.FindGameObjectsWithTag("finger"));
		Assert.False(Shown("Tutorial4"));
		Assert.Contains("priceText: 100円", screen);
		// The first facility costs 100 of the 500.
		Assert.Contains("cookieText: 400円", Do("click FacilityWindow OnClickBuy 0"));
		Assert.Contains("description: ", Do("wait 2.6"));
		Assert.Contains("あなたの名前を教えてね", Do("click FacilityBoughtWin OnClickClose"));

		Do("click Tutorial5 okOnClick0");
		// The name is typed into the userName field, and confirming ends the tutorial at 999 with
		// the 3,000 yen gift.
		Do("type userName Taro");
		screen = Do("click Tutorial5 okOnClick3");
		Assert.Contains("dialog: チュートリアル完了！ / 3,000円プレゼント！", screen);
		Assert.Equal(999, D.tutoProgress);
		Assert.Equal("Taro", D.userName);
		Assert.True(Icons());
		Assert.True(FacilityController.instance.facilityScroll.vertical);
		Do("yes");
		// Zeroing the progress before Load shows that 999 was saved.
		D.tutoProgress = 0;
		UserData.Load();
		Assert.Equal(999, D.tutoProgress);
	}

	[Fact]
	public void EmptyNameIsRefusedWithDialog49() {
		Start();
		// Jumps to progress 90 and waits a frame for Tutorial5. Confirming with no name shows the
		// refusal and leaves Tutorial5 open at 91.
		D.tutoProgress = 90;
		Do("wait 0.1");
		Do("click Tutorial5 okOnClick0");
		Assert.Contains("dialog: 名前を入力してね。", Do("click Tutorial5 okOnClick3"));
		Do("yes");
		Assert.True(Shown("Tutorial5(Clone)"));
		Assert.Equal(91, D.tutoProgress);
	}

	// A save past the tutorial; the next tap level-up reaches tap power 50 and tap level level + 1.
	static void Saved(bool feverTutoFlg, int level, int builtIndex) {
		UserData.ResetData();
		D.tutoProgress = 999;
		D.feverTutoFlg = feverTutoFlg;
		D.currentCookieCount = 10000;
		// Power 49 plus the increment 1 reaches 50 on the next level-up, paid with 441 of the
		// 10000.
		D.clickMakeCount = 49;
		D.tapItemLevelIncremental = 1;
		D.tapItemLevel = level;
		D.tapItemPrice = 441;
		D.facilitiesLevel[builtIndex] = 1;
		D.lastSuspendTime = TimeHelper.TickSec();
		UserData.Save();
		Start();
	}

	[Theory]
	[InlineData(false, true)]
	[InlineData(true, false)]
	public void Tutorial800OpensAtPower50AndStartsTheVideoBoost(bool feverTutoFlg, bool opens) {
		// Tutorial800 opens only when feverTutoFlg is false, and its button appears a second
		// later.
		Saved(feverTutoFlg, 10, 0);
		Do("click PiggyBank OnClickTapLevelUp");
		Do("wait 1.1");
		Assert.Equal(opens, Shown("Tutorial800(Clone)"));
		if (!opens) return;
		Assert.False(Icons());
		Assert.False(Shown("buttonObj"));
		Do("wait 1");
		Assert.True(Shown("buttonObj"));
		Do("click Tutorial800 okOnClick");
		Assert.True(D.feverTutoFlg);
		Assert.True(Main.instance.feverBG.activeSelf);
		// The boost lasts about 10 s and raises the tap from 50 to 500. With the boost time set in
		// the past, a tap earns 50 again.
		Assert.InRange(D.videoBoostOnTime - TimeHelper.TickSec(), 9, 10);
		Assert.True(Icons());
		Assert.Contains("ClickText(Clone): +500円", Do("tap"));
		D.videoBoostOnTime = TimeHelper.TickSec() - 1;
		Assert.Contains("ClickText(Clone): +50円", Do("tap"));
	}

	[Theory]
	[InlineData(0, true)]
	[InlineData(1, false)]
	public void Tutorial6AtTapLevel120WhileOnlyTheFirstFacilityIsBuilt(int builtIndex, bool opens) {
		// Level 119 reaches 120. Tutorial6 opens when the first facility is built, but not when
		// only the second one is.
		Saved(true, 119, builtIndex);
		Do("click PiggyBank OnClickTapLevelUp");
		Do("wait 1.1");
		Assert.Equal(opens, Shown("Tutorial6(Clone)"));
		if (!opens) return;
		Assert.False(Icons());
		Assert.False(Shown("button"));
		Do("wait 1");
		Assert.True(Shown("button"));
		Do("click Tutorial6 OnClick");
		Assert.True(Icons());
		Assert.False(Shown("Tutorial6(Clone)"));
	}

	[Fact]
	public void FingerBobsTenEachWayAroundWhereItWasPut() {
		Start();
		D.tutoProgress = 70;
		Do("wait 0.1");
		Do("click Tutorial4 okOnClick");
		Transform finger = GameObject.Find("Finger(Clone)").transform;
		float min = float.MaxValue, max = float.MinValue;
		// 40 frames of 0.0167 s, about two-thirds of a second. Across them x stays between about
		// 577.8 and 597.8, ten either side of 587.8, while y stays at -132.
		for (int i = 0; i < 40; i++) {
			Do("wait 0.0167");
			min = Mathf.Min(min, finger.localPosition.x);
			max = Mathf.Max(max, finger.localPosition.x);
			Assert.Equal(-132f, finger.localPosition.y);
		}
		Assert.InRange(min, 577.7f, 577.9f);
		Assert.InRange(max, 597.7f, 597.9f);
	}
}

/*
 * Exercises visitors in a running game: their arrival, how they drain cookies, being repelled into
 * the history, and how time away is settled on resume. Each test builds a save with Seed, then
 * saves and starts the game through StartAndRun, so Seed must come first. It drives the game with
 * Do commands and checks UserData fields and scene objects. The assertions read friendHistTemp
 * rows as appear, kind, back time and a flag, and friendHistory rows as appear, kind and damage.
 */
using System;
using System.IO;
using System.Linq;
using Area730.Notifications;
using UnityEngine;
using Player;
using Xunit;

// Visitors and time away, on a save past the tutorial.
public class VisitorTest : GameTest {
	/// <summary>
	/// Reads UserData.instance on every access, so it follows the fresh data that ResetData leaves
	/// behind.
	/// </summary>
	static UserData.StoredData D { get { return UserData.instance.data; } }

	// A save past the tutorial with open facilities and a saved speed that matches them.
	static UserData.StoredData Seed(int open = 1) {
		UserData.ResetData();
		FacilityData.LoadMasters();
		D.tutoProgress = 999;
		D.rankingOpen = true;
		D.currentCookieCount = 10000;
		D.facilitiesLevel[0] = 100;
		// Facility 0 is at level 100, and facilities 1 to open-1 get level 1, so open=1 leaves
		// only facility 0 raised.
		for (int i = 1; i < open; i++) D.facilitiesLevel[i] = 1;
		// Adds the speed of all 11 facilities at their stored levels, so the saved speed agrees
		// with the levels just set.
		for (int i = 0; i < 11; i++) D.autoMakeSpeed += FacilityData.getSpeed(i, D.facilitiesLevel[i]);
		// Suspending at the current time means the start pays no time away.
		D.lastSuspendTime = TimeHelper.TickSec();
		return D;
	}

	/// <summary>
	/// Saving first is what lets Start load the seeded data.
	/// </summary>
	static string StartAndRun(float sec = 0.02f) {
		UserData.Save();
		Start();
		return Do("wait " + sec);
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void VisitorComesDrainsAndIsRepelledIntoTheHistory(bool stayOver) {
		Seed();
		StartAndRun();
		// A zero due time makes a visit start on the next frames.
		Main.instance.nextComingEnemyTime = 0;
		Do("wait 3");
		Assert.NotNull(GameObject.Find("Enemy"));
		Assert.True(Main.instance.homeBadge.activeSelf);
		Assert.Equal(2, D.comingEnemy);
		decimal money = D.currentCookieCount, damage = D.comingEnemyDamage;
		Do("wait 1");
		Assert.True(D.comingEnemyDamage > damage);
		// Each cookie lost is added to the damage one for one.
		Assert.Equal(money - D.currentCookieCount, D.comingEnemyDamage - damage);
		Assert.Equal(Color.red, Main.instance.cookieText.color);
		long appear = D.comingEnemyAppearTime;
		int kind = D.comingEnemyKind;
		Assert.Equal(appear + FriendData.MasterByID(kind).stayTime, D.comingEnemyBackTime);

		// With stayOver, the back time is moved into the past so the visitor leaves by itself;
		// otherwise a tap repels it. Both paths spawn the dog.
		if (stayOver) D.comingEnemyBackTime = TimeHelper.TickSec() - 1;
		else Do("click Enemy OnClick");
		Do("wait 0.5");
		Assert.NotNull(GameObject.Find("Dog(Clone)"));
		Do("wait 3");
		Assert.Null(GameObject.Find("Enemy"));
		Assert.Equal(0, D.comingEnemy);
		Assert.True(Main.instance.nextComingEnemyTime > TimeHelper.TickSec());
		long[] h = D.friendHistory[0];
		// The damage is stored truncated to long and is also added to lostCookieCount.
		Assert.Equal(new long[] { appear, kind, (long)D.comingEnemyDamage }, h);
		Assert.True(h[2] > 0);
		Assert.Equal(h[2], D.lostCookieCount);
	}

	// Tapped during its approach, the visitor stays repelled: a second tap later finds nothing to repel.
	[Theory]
	[InlineData(2)]
	[InlineData(3)]
	public void TapDuringTheApproachRepelsOnce(int kind) {
		long now = TimeHelper.TickSec();
		Seed();
		// A visit of the given kind that appears now and is due back in 100 s, with flag 0.
		D.friendHistTemp = new[] { new long[] { now, kind, now + 100, 0 } };
		StartAndRun();
		Do("click Enemy OnClick");
		Do("wait 1.5");
		Assert.NotEqual(2, D.comingEnemy);
		Do("click Enemy OnClick");
		Do("wait 3");
		Assert.Null(GameObject.Find("Enemy"));
		// Only one non-empty record means the second tap logged no second visit.
		Assert.Single(D.friendHistory, h => h.Length > 0);
		Assert.Equal(0, D.comingEnemy);
	}

	[Fact]
	public void HistoryShowsPastVisitsAndOpensAVisitorsWindow() {
		Seed();
		// A fixed local time keeps the date text predictable.
		long t = TimeHelper.TickSec(new DateTime(2024, 3, 5, 14, 7, 0));
		D.friendHistory = new[] {
			new long[] { t, 2, 12345 }, new long[] { t, 1, 0 }, new long[] { t, 3, 7 },
			new long[] { t, 4, 100000000 } };
		StartAndRun();
		string s = Do("click BottomButtonController OnClickBtn1 2");
		Assert.Contains("historyDateText: 03/05 14:07", s);
		// Damages of 12345, 0 and 100000000 are shown in the game's unit format, and zero shows as
		// -0.
		Assert.Contains("damageText: -1万2345円", s);
		Assert.Contains("damageText: -0円", s);
		Assert.Contains("damageText: -1億円", s);

		// The first history item is the kind 2 row, so the window shows that master's name, stay
		// time and text.
		s = Do("click historyItem0 OnClick");
		FriendData f = FriendData.MasterByID(2);
		Assert.Contains("titleText: " + f.friendName, s);
		Assert.Contains("timeText: " + f.stayTime + "秒", s);
		Assert.Contains("descText: " + f.friendText, s);
		Do("click EnemyWindow OnClickClose");
		Assert.Null(GameObject.Find("EnemyWindow(Clone)"));
	}

	// Away 1000 s: a visit of 200 s that ended, one met with tea, one still going on, one to come.
	[Theory]
	[InlineData(1, 0.6)]
	[InlineData(6, 0.7)]
	[InlineData(11, 0.9)]
	public void ResumeAddsIncomeLessVisitsAndResumesAnUnfinishedVisit(int open, double ratio) {
		long now = TimeHelper.TickSec();
		Seed(open);
		// The per-second income the test expects from the saved speed.
		double perSec = D.autoMakeSpeed * 0.03;
		D.lastSuspendTime = now - 1000;
		D.teaset = 2;
		D.friendHistTemp = new[] {
			new long[] { now - 900, 1, now - 700, 0 }, new long[] { now - 600, 2, now - 600, 1 },
			new long[] { now - 100, 3, now + 50, 0 }, new long[] { now + 500, 4, now + 600, 0 } };
		StartAndRun();

		// Visit 1 ran from now-900 to now-700, so its loss is 200 s of income times the ratio,
		// which grows with the open count.
		long lost = (long)(200 * perSec * (float)ratio);
		// Newest first: the tea visit, logged with 0 damage, comes before the drained visit.
		Assert.Equal(new[] { new long[] { now - 600, 2, 0 }, new long[] { now - 900, 1, lost } }, D.friendHistory.Take(2));
		Assert.Equal(lost, D.lostCookieCount);
		Assert.Equal(1, D.teaset);
		Assert.Equal(1, D.repelEnemyCount);
		Assert.Equal(2, D.comeEnemyCount);
		// Of 1000 s away, income runs for 700 s, leaving out 200 s of the ended visit and 100 s of
		// the ongoing one. Those same 300 s are also drained at the ratio.
		double expected = 10000 + perSec * (1000 - 300) - perSec * ratio * (200 + 100);
		double slack = perSec + D.autoMakeSpeed / 20; // the clock's second and the frames since
		Assert.InRange((double)D.currentCookieCount, expected - slack, expected + slack);

		// The visit still under way is restored with state 1, its own kind and back time, and the
		// visitor music.
		Assert.Equal(1, D.comingEnemy);
		Assert.Equal(3, D.comingEnemyKind);
		Assert.Equal(now + 50, D.comingEnemyBackTime);
		Assert.NotNull(GameObject.Find("Enemy"));
		Assert.Equal("bgm_enemy", BGMManager.instance.GetComponent<AudioSource>().clip.name);
	}

	[Fact]
	public void PauseSchedulesTheVisitsAndResumeCancelsThemAndPaysTheTimeAway() {
		Seed();
		D.teaset = 1;
		D.appReview = true;
		string s = StartAndRun();
		// With appReview set, a prompt shows, and answering yes gives 20 crystals.
		Assert.Contains(TextData.MasterByID(66).text.Replace(":", " / "), s);
		Do("yes");
		Assert.Equal(20, D.currentCrystal);

		long now = TimeHelper.TickSec();
		Do("pause");
		Assert.InRange(D.lastSuspendTime, now, TimeHelper.TickSec());
		now = D.lastSuspendTime;
		long[][] visits = D.friendHistTemp;
		Assert.True(visits.Last()[2] - now >= 259200);
		// One notification per visit plus two more, the last delayed 604800000 ms.
		Assert.Equal(visits.Length + 2, AndroidNotifications.Scheduled.Count);
		for (int i = 0; i < visits.Length; i++) {
			// Each delay is the appear time minus the pause time, in milliseconds. The first body
			// uses text 7 and the rest use text 6.
			Assert.Equal((visits[i][0] - now) * 1000, AndroidNotifications.Scheduled[i].DelayMillis);
			Assert.Equal(TextData.MasterByID(i == 0 ? 7 : 6).text, AndroidNotifications.Scheduled[i].Body);
			if (i > 0) Assert.InRange(visits[i][0] - visits[i - 1][2], 300, 21899);
		}
		// With one teaset, the first visit is the tea one: flag 1, and it appears and leaves at
		// the same time.
		Assert.Equal(new long[] { 1, 0 }, new[] { visits[0][3], visits[1][3] });
		Assert.Equal(visits[0][0], visits[0][2]);
		Assert.Equal(604800000, AndroidNotifications.Scheduled.Last().DelayMillis);

		decimal before = D.currentCookieCount;
		Do("wait 1");
		// While paused, waiting adds no income.
		Assert.Equal(before, D.currentCookieCount);
		// Backdating the pause by 60 s makes resume pay about 180 cookies, cancel every
		// notification and show no dialog.
		D.lastSuspendTime -= 60;
		s = Do("resume");
		Assert.Empty(AndroidNotifications.Scheduled);
		Assert.InRange((double)(D.currentCookieCount - before), 180, 185);
		Assert.Equal(20, D.currentCrystal);
		Assert.DoesNotContain("dialog", s);
	}

	[Theory]
	[InlineData(1)]
	[InlineData(2)]
	[InlineData(3)]
	[InlineData(4)]
	public void EachKindRunsItsAnimation(int kind) {
		// Stderr is captured so that any logged error fails the test.
		TextWriter err = Console.Error;
		StringWriter log = new StringWriter();
		Console.SetError(log);
		try {
			long now = TimeHelper.TickSec();
			Seed();
			D.friendHistTemp = new[] { new long[] { now, kind, now + 100, 0 } };
			StartAndRun();
			Enemy enemy = GameObject.Find("Enemy").GetComponent<Enemy>();
			Vector3 start = enemy.transform.localPosition;
			bool angry = false, beam = false, boom = false, coins = false;
			// Runs 180 fixed steps and records whether each effect showed at any step.
			for (int i = 0; i < 180; i++) {
				Host.Run(Host.FixedDt);
				angry |= PiggyBank.instance.pigImage.sprite.name.EndsWith("_b");
				beam |= GameObject.FindGameObjectsWithTag("chikuwa").Length > 0;
				boom |= GameObject.Find("Explosion(Clone)") != null;
				coins |= GameObject.Find("JumpCoin(Clone)") != null;
			}
			Assert.Equal(2, D.comingEnemy);
			Assert.NotEqual(start, enemy.transform.localPosition);
			Assert.StartsWith("Money_IF_jama_0" + kind, enemy.enemyImg.sprite.name);
			Assert.True(angry && coins);
			Assert.Equal(kind == 4, beam);
			Assert.Equal(kind == 4, boom);
			Assert.DoesNotContain("Error", log.ToString());
		} finally {
			// Restores stderr even if an assertion throws.
			Console.SetError(err);
		}
	}
}

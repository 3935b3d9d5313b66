using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading;
using Nex8Tracking;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The scene components and helpers, each held by a bare scene "T" of the engine stand-in.
public class ComponentsTest : GameTest, IDisposable {
	/// <summary>
	/// One fixed frame step of the host; single-frame advances use it.
	/// </summary>
	const float Dt = Player.Host.FixedDt;
	/// <summary>
	/// Kept at construction so that Dispose can restore it after GameServer has replaced it;
	/// Dispose also restores the 720×1280 screen that the letterbox and resolution tests change.
	/// </summary>
	readonly IWebProxy proxy = HttpClient.DefaultProxy;

	public new void Dispose() {
		HttpClient.DefaultProxy = proxy;
		Screen.SetResolution(720, 1280, false);
		base.Dispose();
	}

	/// <summary>
	/// Engine.Reset clears the previous scene and registered scenes first, so each test starts from
	/// an empty engine; build runs when "T" loads.
	/// </summary>
	static void Scene(Action build) {
		Engine.Reset();
		Engine.RegisterScene("T", build);
		Engine.LoadScene("T");
	}

	static void Run(float seconds) { Player.Host.Run(seconds); }

	/// <summary>
	/// The new object is parented without keeping its world position; GetComponent comes first so a
	/// component the object already has, such as Transform, is returned instead of added twice.
	/// </summary>
	static T On<T>(string name, GameObject parent = null) where T : Component {
		GameObject g = new GameObject(name);
		if (parent != null) g.transform.SetParent(parent.transform, false);
		return g.GetComponent<T>() ?? g.AddComponent<T>();
	}

	[Fact]
	public void StatusWindowShowsEachCountUnderItsOwnName() {
		UserData.ResetData();
		UserData.StoredData d = UserData.instance.data;
		d.tutoProgress = 999;
		d.totalCookieCount = 1000; d.maxCookie = 2000; d.totalClickMakeCount = 3000; d.totalClickCount = 4;
		d.comeEnemyCount = 5; d.repelEnemyCount = 6; d.lostCookieCount = 7000;
		UserData.Save();
		Start();
		Do("tap");
		string s = Do("click BottomButtonController OnClickBtn1 2");
		// Cookie and click-make totals are matched by prefix ("1,00", "3,00") so that the tap's
		// gain cannot break the match; the tap itself raises totalClickCount from 4 to 5.
		foreach (string line in new[] { "totalCookieCountText: 1,00", "maxCookieText: 2,000", "totalClickMakeCountText: 3,00",
			"totalClickCountText: 5", "comeEnemyCountText: 5", "repelEnemyCountText: 6", "lostCookieCountText: 7,000" })
			Assert.Contains(line, s);
	}

	// ---- fades and motion

	[Fact]
	public void FadesDriveOnlyTheAlphaToTheEndValue() {
		Image img = null; CanvasGroup group = null; FadeSpriteRenderer fs = null;
		Scene(() => {
			img = On<Image>("img"); img.color = Color.red;
			FadeUIImage f = img.gameObject.AddComponent<FadeUIImage>(); f.from = 1; f.autoStart = true;
			group = On<CanvasGroup>("group");
			FadeCanvasGroup g = group.gameObject.AddComponent<FadeCanvasGroup>(); g.to = 1; g.tweenDuration = 2; g.autoStart = true;
			fs = On<SpriteRenderer>("sprite").gameObject.AddComponent<FadeSpriteRenderer>();
			fs.GetComponent<SpriteRenderer>().color = Color.blue;
		});
		// One zero-length frame starts the autoStart fades before Fade is called by hand.
		Engine.Frame(0);
		fs.Fade(0.8f, 0.2f, 0.5f);
		Run(0.55f);
		// The image fades from 1 over 1 second: after 0.55 s alpha is 1 − 0.55 = 0.45, while red
		// and green are untouched.
		Assert.Equal((1f, 0f, 0.45f), (img.color.r, img.color.g, (float)Math.Round(img.color.a, 2)));
		// The group goes from 0 to 1 over 2 seconds: 0.55 / 2 = 0.275.
		Assert.Equal(0.275f, group.alpha, 2);
		// Fade(0.8, 0.2, 0.5) has reached 0.2 by 0.55 s and kept the sprite's blue.
		Assert.Equal(new Color(0, 0, 1, 0.2f), fs.GetComponent<SpriteRenderer>().color);
		fs.Fade();
		Run(0.25f);
		Assert.Equal(0.5f, fs.GetComponent<SpriteRenderer>().color.a, 1);
		Run(1.6f);
		// After 2.4 s in all, each fade has stopped on its end value.
		Assert.Equal((0f, 1f, 0.2f), (img.color.a, group.alpha, fs.GetComponent<SpriteRenderer>().color.a));
	}

	[Fact]
	public void CoinsFallAndGoBelowTheScreen() {
		Transform coin = null, fall = null; Image jump = null; CompleteMoney money = null;
		Scene(() => {
			coin = On<Coin>("coin").transform; coin.position = new Vector3(2, -0.5f);
			fall = On<SpriteRenderer>("fall").transform; fall.position = new Vector3(1, 5); fall.gameObject.AddComponent<TapFallCoin>();
			jump = On<Image>("jump"); jump.gameObject.AddComponent<JumpCoin>();
			money = On<CompleteMoney>("money");
		});
		Run(0.5f);
		// The coin moved 0.25 down in 0.5 seconds and not sideways.
		Assert.Equal(new Vector3(2, -0.75f), coin.position);
		Assert.InRange(fall.position.y, 1f, 3f);
		Assert.True(fall.GetComponent<SpriteRenderer>().color.a < 1f);
		Assert.Matches("^coin_[0-5]$", jump.sprite.name);
		Assert.Equal(Vector3.zero, money.transform.localPosition);
		money.Setup();
		Run(1.5f);
		// A destroyed component compares equal to null, so coin and fall are gone by 2 seconds
		// while jump still lives; money has dropped at least 150 below its start.
		Assert.True(coin == null && fall == null && jump != null && money.transform.localPosition.y <= -150f);
		Run(0.6f);
		Assert.True(jump == null);
	}

	[Fact]
	public void TurnersBobbersAndExplosionMoveAsTimed() {
		HoushaRot housha = null; Transform proc = null, finger = null; Explosion ex = null;
		Scene(() => {
			housha = On<HoushaRot>("housha"); housha.rotVal = 90;
			proc = On<Proccessing>("proc").transform;
			finger = On<FingerAction>("finger").transform; finger.localPosition = new Vector3(5, 100);
			ex = On<Explosion>("ex");
			ex.fire = On<FadeUIImage>("fire", ex.gameObject).gameObject;
			ex.fire.AddComponent<Image>();
			ex.fire.transform.localScale = new Vector3(0, 0, 1);
		});
		ex.Anim();
		Run(0.3f);
		// 90 degrees a second on the housha gives 27 after 0.3 s; the other spinner sits at 300,
		// that is −60.
		Assert.Equal((27f, 300f), ((float)Math.Round(housha.transform.eulerAngles.z, 1), (float)Math.Round(proc.eulerAngles.z, 1)));
		Assert.Equal(Vector3.one, ex.fire.transform.localScale);
		// The fire has scaled from 0 to 1 within 0.3 s while its image is still partway through
		// its fade.
		Assert.InRange(ex.fire.GetComponent<Image>().color.a, 0.1f, 0.9f);
		Run(0.3f);
		Assert.True(ex != null);
		Run(0.1f);
		// The explosion removes itself between 0.6 and 0.7 seconds.
		Assert.True(ex == null);
		float min = 100, max = 100;
		for (int i = 0; i < 60; i++) {
			Engine.Frame(Dt);
			Assert.Equal(5f, finger.localPosition.x);
			min = Math.Min(min, finger.localPosition.y); max = Math.Max(max, finger.localPosition.y);
		}
		// Over 60 frames the finger bobs 10 above and below its start of 100 while x stays 5.
		Assert.Equal((90, 110), ((int)Math.Round(min), (int)Math.Round(max)));
	}

	// ---- timed show and hide

	[Fact]
	public void TimersShowHideAndDestroy() {
		ActiveByTimer timer = null; ActiveBySpan span = null; GameObject byTime = null, click = null;
		Scene(() => {
			timer = On<ActiveByTimer>("timer"); timer.StartAt = 0.5f; timer.EndAt = 1f;
			timer.target = new GameObject("shown");
			span = On<ActiveBySpan>("span"); span.list = new[] { new Vector2(0.5f, 1f), new Vector2(2f, 3f) };
			span.target = new GameObject("spanned");
			span.target.SetActive(false);
			byTime = On<DestroyByTime>("byTime").gameObject; byTime.GetComponent<DestroyByTime>().time = 1.5f;
			click = On<ClickToDestroy>("click").gameObject;
		});
		// at each time: target shown, timer alive, span's target shown, byTime alive
		string[] expected = { "0.3 FTFT", "0.8 TTTT", "1.7 TFFF", "2.5 TFTF", "3.2 TFFF" };
		// Run gets the gap since the last check, so the times in expected are totals since load.
		float now = 0;
		foreach (string e in expected) {
			float at = float.Parse(e.Split(' ')[0], System.Globalization.CultureInfo.InvariantCulture);
			Run(at - now); now = at;
			bool[] states = { timer.target.activeSelf, timer != null, span.target.activeSelf, byTime != null };
			// The whole line is compared so that a failure shows which moment went wrong: the
			// timer shows its target from 0.5 to 1 s and is gone by 1.7; the span shows its target
			// again from 2 to 3; byTime is gone after 1.5.
			Assert.Equal(e, e.Split(' ')[0] + " " + string.Concat(states.Select(b => b ? "T" : "F")));
		}
		click.SendMessage("OnClick");
		// The destroy takes effect by the end of the next frame.
		Engine.Frame(Dt);
		Assert.True(click == null);
	}

	// ---- scene loading

	[Theory]
	[InlineData("click", 0f, 2f)]
	[InlineData("screen", 0f, 2f)]
	[InlineData("timer", 2f, 2.1f)]
	[InlineData("timer", 0.5f, -1f)]	// the timer ends before AllowTime: no load
	public void LoadSceneGoesToItsTargetNeverBeforeAllowTime(string by, float loadTime, float loadsAt) {
		LoadScene ls = null;
		Scene(() => {
			ls = On<LoadScene>("loader");
			ls.Target = "Next"; ls.AllowTime = 1; ls.LoadTime = loadTime;
			ls.OnClickLoad = by == "click"; ls.OnScreenClickLoad = by == "screen"; ls.OnTimeLoad = by == "timer";
		});
		Engine.RegisterScene("Next", () => new GameObject("next"));
		Action trigger = () => { if (by == "click") ls.SendMessage("OnClick"); else if (by == "screen") Engine.Touch(Vector3.zero); };
		Run(0.5f);
		// The first trigger comes at 0.5 s, before AllowTime, and must not load.
		trigger();
		Run(0.1f);
		Assert.Equal("T", Engine.SceneName);
		// Runs until 0.1 s before loadsAt, or to 3 s when no load is expected.
		Run((loadsAt < 0 ? 3f : loadsAt) - 0.6f);
		// After a scene change the loader is destroyed and compares equal to null, so there is
		// then nothing to trigger.
		if (ls != null) trigger();
		Run(0.1f);
		Assert.Equal(loadsAt < 0 ? "T" : "Next", Engine.SceneName);
	}

	// ---- screen fit

	[Theory]
	[InlineData(3f, 4f, true, 0f, 0.125f, 1f, 0.75f)]	// wider target: bars top and bottom
	[InlineData(9f, 32f, true, 0.25f, 0f, 0.5f, 1f)]	// narrower target: bars left and right
	[InlineData(9f, 16f, false, 0.1f, 0f, 0.8f, 1f)]	// every frame: follows a wider screen
	public void CameraLetterboxFitsTheAspect(float ax, float ay, bool once, float x, float y, float w, float h) {
		Camera cam = null;
		Scene(() => {
			cam = On<Camera>("cam");
			CameraLetterbox lb = cam.gameObject.AddComponent<CameraLetterbox>();
			lb.aspect = new Vector2(ax, ay); lb.RunAtOnce = once;
		});
		// The first frame fits the 720×1280 screen, 0.5625 wide to high; the screen then becomes
		// 900×1280, 0.703.
		Engine.Frame(Dt);
		Screen.SetResolution(900, 1280, false);
		Engine.Frame(Dt);
		Rect r = cam.rect;
		// A 3:4 target (0.75) on 0.5625 keeps 0.5625 / 0.75 = 0.75 of the height, bars of 0.125;
		// 9:32 keeps 0.28125 / 0.5625 = 0.5 of the width; 9:16 refitted to 900 wide keeps 0.5625 /
		// 0.703 = 0.8, bars of 0.1.
		Assert.Equal(new[] { x, y, w, h }, new[] { r.x, r.y, r.width, r.height }.Select(v => (float)Math.Round(v, 3)));
	}

	[Fact]
	public void ApplicationInitiaterScalesTheResolutionToItsHeight() {
		Scene(() => On<ApplicationInitiater>("init").scale = 640);
		Engine.Frame(Dt);
		// Height 640 from 1280 halves both sides, so 720 becomes 360.
		Assert.Equal((360, 640), (Screen.width, Screen.height));
	}

	// ---- banner and links (the game server stand-in, one process for this test run, answers through the proxy)

	static int serverPort;
	/// <summary>
	/// A listener on port 0 gets a free port from the system and is stopped before the server takes
	/// that port; serverPort being set means later calls only set the proxy again.
	/// </summary>
	static void GameServer() {
		if (serverPort == 0) {
			TcpListener l = new TcpListener(IPAddress.Loopback, 0);
			l.Start(); serverPort = ((IPEndPoint)l.LocalEndpoint).Port; l.Stop();
			ProcessStartInfo psi = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "../../../../stubs/GameServer/bin/Debug/net10.0/GameServer.dll"));
			psi.Environment["GAME_SERVER_PORT"] = serverPort.ToString();
			psi.Environment["GAME_SERVER_DATA"] = Path.Combine(Path.GetTempPath(), "game-test-server-" + serverPort);
			psi.Environment["Logging__LogLevel__Default"] = "None";
			Process p = Process.Start(psi);
			// The server is killed when the test process exits.
			AppDomain.CurrentDomain.ProcessExit += (s, e) => p.Kill();
			// Waits up to 20 seconds until the server accepts a TCP connection.
			Assert.True(SpinWait.SpinUntil(() => { try { new TcpClient("127.0.0.1", serverPort).Dispose(); return true; } catch (SocketException) { return false; } }, 20000));
		}
		HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + serverPort);
	}

	[Theory]
	[InlineData("PR.txt", true)]
	[InlineData("AppString.txt", false)]	// no link for this platform: no banner
	public void LoadPRShowsTheBannerThatOpensThePlatformsLink(string data, bool shown) {
		GameServer();
		GUITexture target = null, back = null;
		Scene(() => {
			target = On<PRTexture>("target").gameObject.AddComponent<GUITexture>(); target.enabled = false;
			back = On<GUITexture>("back"); back.enabled = false;
			LoadPR pr = On<LoadPR>("pr");
			pr.target = target; pr.blackback = back;
			pr.DataURL = "http://app.example/pr/" + data; pr.ImageURL = "http://app.example/pr/PR.png";
		});
		// The banner is fetched asynchronously, so frames are run with short sleeps, up to 200 of
		// them, until the target is enabled.
		for (int i = 0; i < 200 && !target.enabled; i++) { Engine.Frame(Dt); Thread.Sleep(10); }
		Assert.Equal(shown, target.enabled && back.enabled);
		if (!shown) return;
		// The banner is scaled so that its width fits 720: 720 / texture width.
		Assert.Equal(720f / target.texture.width, target.transform.localScale.y);
		target.SendMessage("OnMouseUpAsButton");
		Assert.Equal(new[] { "https://store.android.example/promo" }, Application.OpenedUrls);
	}

	[Fact]
	public void LinksOpenTheirPages() {
		GameServer();
		OpenURLClick open = null, other = null;
		Scene(() => {
			On<RecommendController>("rec");
			open = On<OpenURLClick>("open"); open.platform = new[] { RuntimePlatform.IPhonePlayer, RuntimePlatform.Android }; open.url = new[] { "ios", "android" };
			other = On<OpenURLClick>("other"); other.platform = new[] { RuntimePlatform.IPhonePlayer }; other.url = new[] { "ios" }; other.urlOther = "other";
		});
		foreach (string n in new[] { "rec", "open", "other" }) GameObject.Find(n).SendMessage("OnClick");
		Assert.Equal(new[] { "android", "other" }, Application.OpenedUrls.Skip(1));
		Assert.StartsWith("https://", Application.OpenedUrls[0]);
		Assert.True(UserData.instance.data.appReview);
		Assert.Equal(("https://store.android.example/review", "https://store.android.example/company", "Android"),
			(AppStringHelper.ReviewURL, AppStringHelper.CompanyURL, DeviceHelper.PlatformString));
		// With the Kindle flag set, the recommend link and the platform string both change.
		DeviceHelper._isKindle = true;
		Assert.Equal(("https://store.kindle.example/recommend", "Kindle"), (AppStringHelper.RecommendURL, DeviceHelper.PlatformString));
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void BGMPlaysSwitchesAndMutesAsTheSettingAllows(bool bgmOn) {
		UserData.instance.data.BGMOn = bgmOn;
		AudioSource src = null;
		Scene(() => { src = On<AudioSource>("bgm"); src.gameObject.AddComponent<BGMManager>(); });
		Engine.Frame(Dt);
		// The music starts on the first frame either way; only its volume follows the setting.
		Assert.Equal((true, bgmOn ? 1f : 0f), (src.isPlaying, src.volume));
		BGMManager.instance.playBGM("bgm_a");
		BGMManager.instance.playBGM("bgm_a");
		// The second request for the same name does not play again; "(none)" is the start-up play.
		Assert.Equal(new[] { "(none)", "bgm_a" }, AudioSource.Played);
		BGMManager.instance.Mute(true);
		Assert.Equal(0f, src.volume);
		BGMManager.instance.Mute(false);
		// Unmuting returns to what the setting allows, not always to 1.
		Assert.Equal(bgmOn ? 1f : 0f, src.volume);
		BGMManager.instance.playBGM("");
		// An empty name stops the music.
		Assert.False(src.isPlaying);
	}

	[Fact]
	public void SoundsPlayAtMostEveryTwoSecondsAndDebugSliderSetsTime() {
		AudioSource src = null;
		Scene(() => {
			On<Camera>("cam").tag = "MainCamera";
			On<OnClickSound>("click").clip = new AudioClip { name = "se_click" };
			src = On<AudioSource>("debug"); src.gameObject.AddComponent<EndingDebug>();
		});
		SoundEffect.Play("se_coin");
		GameObject click = GameObject.Find("click");
		click.SendMessage("OnClick");
		Run(1.5f);
		// Only 1.5 seconds after the last click sound, so this one is dropped; after 2.1 seconds
		// the next click plays.
		click.SendMessage("OnMouseUpAsButton");
		Run(0.6f);
		click.SendMessage("OnClick");
		Assert.Equal(new[] { "se_coin", "se_click", "se_click" }, AudioSource.Played);
		Time.timeScale = 4;
		src.pitch = 4;
		Engine.Frame(Dt);
		// EndingDebug sets time scale and pitch back to 1 on each frame.
		Assert.Equal((1f, 1f), (Time.timeScale, src.pitch));
		Assert.False(new GameObject("b").AddComponent<RaycastInvalid>().IsRaycastLocationValid(Vector2.zero, null));
	}

	// ---- helpers

	[Theory]
	[InlineData("0", "0")]
	[InlineData("123450000", "1億2345万")]
	[InlineData("1000000000001", "1兆1")]
	public void ToJPNumberGroupsByTenThousand(string n, string jp) {
		// Digits go in groups of four under 万, 億 and 兆, and empty groups are left out:
		// 1000000000001 is 1兆, then zero 億 and 万, then 1.
		Assert.Equal(jp, NumberFormatHelper.toJPNumber(decimal.Parse(n)));
	}

	[Theory]
	[InlineData(59, "<1m")]
	[InlineData(3599, "59m")]
	[InlineData(7200, "2h")]
	[InlineData(172799, "1d")]
	public void ShortTimeRoundsDownToTheLargestUnit(long sec, string s) {
		// Only the largest whole unit is kept: 172799 seconds is 1 day 23:59:59, so "1d".
		Assert.Equal(s, TimeHelper.ShortTime(sec));
	}

	[Fact]
	public void HelpersDoTheirJobs() {
		// Seconds since DateTime.MinValue: one day, one hour, one minute and one second make 86400
		// + 3600 + 60 + 1 = 90061.
		Assert.Equal(90061, TimeHelper.TickSec(new DateTime(1, 1, 2, 1, 1, 1)));
		Assert.InRange(TimeHelper.TickSec() - DateTime.Now.Ticks / 10000000, -1, 0);
		System.Collections.Hashtable t = HashtableHelper.ParseStrToTable("a{1}\r\nb{2}\tbad}c{x{y}a{3}");
		// Only a and b come out; the later a{3} replaces a{1}.
		Assert.Equal((2, "2", "3"), (t.Count, t["b"], t["a"]));
		Assert.Equal(("900150983cd24fb0d6963f7d28e17f72", "YWJj"), (StringHelper.MD5("abc"), StringHelper.ToBase64("abc")));
		Assert.Equal("円:x", StringHelper.FromBase64(StringHelper.ToBase64("円:x")));
		// Each colon becomes a CRLF.
		Assert.Equal("a\r\nb\r\n", StringHelper.RepString("a:b:"));
		// A name with nothing saved gives null.
		Assert.Null(MsgPackHelper.Load("packed", typeof(UserData.StoredData)));
		MsgPackHelper.Save("packed", new UserData.StoredData { tutoProgress = 42, currentCookieCount = 12.5m });
		UserData.StoredData back = (UserData.StoredData)MsgPackHelper.Load("packed", typeof(UserData.StoredData));
		Assert.Equal((42, 12.5m), (back.tutoProgress, back.currentCookieCount));
		// Only checked not to throw.
		new AndroidVersionCheck().GetAppVersionName_Android();
	}

	[Fact]
	public void DestroyByTagRemovesOnlyThatTag() {
		Scene(() => { new GameObject("a").tag = "x"; new GameObject("b").tag = "x"; new GameObject("c").tag = "y"; });
		GameObjectHelper.DestroyByTag("x");
		// Destruction takes effect with the frame, so only c remains as a root.
		Engine.Frame(Dt);
		Assert.Equal(new[] { "c" }, Engine.Roots.Select(g => g.name));
	}

	[Fact]
	public void RankingRecordsAreFoundByNumericId() {
		RankingData.Masters = LitJson.JsonMapper.ToObject<RankingData[]>("[{\"id\":\"2\",\"userName\":\"b\"},{\"id\":\"10\",\"userName\":\"j\"},{\"id\":\"5\",\"userName\":\"e\"}]");
		// Ids are stored as strings but compared as numbers; the next after 2 is 5, not 10, which
		// follows it in the list.
		Assert.Equal(("j", "e"), (RankingData.MasterByID(10).userName, RankingData.MasterByID(2).GetNext().userName));
		Assert.Null(RankingData.MasterByID(10).GetNext());
	}

	// ---- tracking JSON: what the implementation that TrackingInterfaceFactory makes is handed (it logs each call)

	[Fact]
	public void TrackerHandsTheRightJsonToTheImplementation() {
		TextWriter err = Console.Error;
		StringWriter log = new StringWriter();
		Console.SetError(log);
		try {
			Item item = new Item.Builder().SetName("a\"b\n").SetQuantity(2).SetUnitPrice(1.5).Build();
			Tracker.Instance.DisplayedItems(new List<Item> { item });
			Tracker.Instance.BoughtItems("o1", 3, 0, 0.5, 0.25, new List<Item> { item });
			Tracker.Instance.LoggedIn(new Member.Builder().SetSex(Member.Sex.Female).SetBirthTime(1990).SetAccountId("u").Build());
			Tracker.Instance.CustomEvent("ev", new List<CustomParameter> { new CustomParameter("k", "v") });
			// A null parameter list logs nothing after the name.
			Tracker.Instance.CustomEvent("none", null);
		} finally { Console.SetError(err); }
		// An item sends every field, empty when unset; the quote and newline in its name arrive
		// escaped.
		string it = "{\"ec1\":\"\",\"ec2\":\"\",\"ec3\":\"\",\"en\":\"a\\\"b\\n\",\"ew\":\"\",\"eu\":\"\",\"ei\":\"\",\"es\":\"\",\"ee\":\"\",\"ecy\":\"\",\"ei1\":\"\",\"ei2\":\"\",\"eq\":2,\"eup\":1.5}";
		Assert.Equal(new[] {
			"Tracking DisplayedItems [" + it + "]",
			"Tracking BoughtItems {\"eo\":\"o1\",\"ez\":3,\"ed\":0,\"ef\":0.5,\"et\":0.25,\"items\":[" + it + "]}",
			"Tracking LoggedIn {\"sx\":2,\"bt\":1990,\"oc\":\"\",\"pf\":\"\",\"ac\":\"u\"}",
			"Tracking CustomEvent ev [{\"k\":\"v\"}]",
			"Tracking CustomEvent none ",
		}, log.ToString().Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries));
	}
}

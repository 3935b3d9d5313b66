/*
 * Runs the game against a separate game server process on a free local port. HttpClient's default
 * proxy points at that server, so requests to the Api host reach it. Scores are seeded and read
 * back through plain GETs, while the game side advances frame by frame; Until polls the screen
 * because server answers arrive in real time. Dispose kills the server and restores the proxy
 * saved at construction.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading;
using Parse;
using Player;
using UnityEngine;
using Xunit;

// The game server stand-in (a process on a free port, reached through the proxy): the ranking
// window, the score upload, the error window, the reset.
public class RankingTest : GameTest, IDisposable {
	const string Api = "http://game-server.example/moneyclicker/Ranking/";
	/// <summary>
	/// Saved before Proxy replaces it, so Dispose can put it back.
	/// </summary>
	readonly IWebProxy proxy = HttpClient.DefaultProxy;
	readonly Process server;

	static int FreePort() {
		// Binding port 0 lets the system pick a free port, which is released at once for the
		// server to take.
		TcpListener l = new TcpListener(IPAddress.Loopback, 0);
		l.Start();
		int port = ((IPEndPoint)l.LocalEndpoint).Port;
		l.Stop();
		return port;
	}

	static void Proxy(int port) { HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + port); }

	public RankingTest() {
		int port = FreePort();
		// The server is found relative to the test output folder. Its data goes under this test's
		// data folder, so the base Dispose removes it with the rest.
		ProcessStartInfo p = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "../../../../stubs/GameServer/bin/Debug/net10.0/GameServer.dll"));
		p.Environment["GAME_SERVER_PORT"] = port.ToString();
		p.Environment["GAME_SERVER_DATA"] = Path.Combine(dataDir, "server");
		p.Environment["Logging__LogLevel__Default"] = "None";
		server = Process.Start(p);
		Proxy(port);
		// Polls a TCP connect for up to 20 s until the server is listening; otherwise the first
		// request could be refused.
		Assert.True(SpinWait.SpinUntil(() => { try { new TcpClient("127.0.0.1", port).Dispose(); return true; } catch (SocketException) { return false; } }, 20000));
		// A save past the tutorial with a player name, shared by every test in the class.
		UserData.ResetData();
		UserData.instance.data.tutoProgress = 999;
		UserData.instance.data.userName = "わたし";
		UserData.Save();
	}

	/// <summary>
	/// Declared new, with IDisposable listed again on the class, so the interface call reaches this
	/// method. It stops the server before the base deletes the folder.
	/// </summary>
	public new void Dispose() {
		server.Kill();
		server.WaitForExit();
		HttpClient.DefaultProxy = proxy;
		base.Dispose();
	}

	static string Get(string path) {
		using (HttpClient c = new HttpClient()) return c.GetStringAsync(Api + path).Result;
	}

	// Network answers come in real time: run frames until the screen shows the text.
	static string Until(string text) {
		string screen = Do("show");
		// At most 200 rounds of a 20 ms sleep and a 0.02 s frame, about four seconds, before the
		// assertion fails.
		for (int i = 0; i < 200 && !screen.Contains(text); i++) {
			Thread.Sleep(20);
			screen = Do("wait 0.02");
		}
		Assert.Contains(text, screen);
		return screen;
	}

	[Fact]
	public void RankingListsBothDevicesInScoreOrderWithOwnRank() {
		// device-0001 with the URL-encoded name わたし is read as the player's own entry, ranked
		// second below B's 900.
		Get("sendscore?uniqueKey=device-0001&userName=%E3%82%8F%E3%81%9F%E3%81%97&score=300");
		Get("sendscore?uniqueKey=dev-b&userName=B&score=900");
		Start();
		// Loads week 0 directly and runs frames until Masters fills, so the order is checked
		// before any window opens.
		Main.instance.StartCoroutine(RankingData.loadList(0));
		Assert.True(SpinWait.SpinUntil(() => { Engine.Frame(Host.FixedDt); return RankingData.Masters != null; }, 10000));
		Assert.Equal(new[] { "B", "わたし" }, Array.ConvertAll(RankingData.Masters, m => m.userName));
		Do("click BottomButtonController OnClickBtn1 2");
		string screen = Until("myRankText: 2位");
		Assert.Contains("rank: 1位\nuserName: B\nCookieCount: 900円\nrank: 2位\nuserName: わたし\nCookieCount: 300円", screen);
		Assert.Contains("myScoreText: 300円", screen);
		// Last week holds no scores, so the player shows score 0 at rank 1 and B is absent.
		Do("click RankingWinController OnClickWeekChange");
		screen = Until("myRankText: 1位");
		Assert.Contains("weekLabel: 先週のランキング", screen);
		Assert.Contains("myScoreText: 0円", screen);
		Assert.DoesNotContain("userName: B", screen);
	}

	[Fact]
	public void UploadSendsRankingCookieAndSubtractsWhatWasSent() {
		UserData.instance.data.rankingCookie = 1234;
		UserData.Save();
		Start();
		while (!RankingSendController.instance.uploading) Engine.Frame(Host.FixedDt);
		UserData.instance.data.rankingCookie += 7;
		for (int i = 0; i < 200 && RankingSendController.instance.uploading; i++) { Thread.Sleep(20); Engine.Frame(Host.FixedDt); }
		Assert.Equal(7, UserData.instance.data.rankingCookie);
		Assert.Equal("1234", Get("getmyscore?uniqueKey=device-0001&week=0"));
		Assert.Contains("\"userName\":\"\\u308F\\u305F\\u3057\"", Get("?week=0"));
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void ErrorWindowShowsWhenTheServerDoesNotAnswer(bool silent) {
		// When silent, the listener keeps running, so connections open but get no answer, and the
		// error appears only after 10.5 s of game time. Otherwise the port closes at once, the
		// connection fails, and the processing indicator is off when the error shows.
		TcpListener l = new TcpListener(IPAddress.Loopback, 0);
		l.Start();
		Proxy(((IPEndPoint)l.LocalEndpoint).Port);
		if (!silent) l.Stop();
		Start();
		Do("click BottomButtonController OnClickBtn1 2");
		if (silent) Do("wait 10.5");
		Until("errorMsgText");
		if (!silent) Assert.False(RankingWinController.instance.proccessing.activeSelf);
		l.Stop();
	}

	[Fact]
	public void ResetAfterTwoYesesDeletesBothRecordsAndRestartsTheTutorial() {
		Get("sendscore?uniqueKey=device-0001&userName=x&score=5");
		// A Parse UserData record under the same key, saved to the local store file that GameTest
		// points PARSE_STORE_FILE at.
		ParseObject o = new ParseObject("UserData");
		o["UniqueKey"] = "device-0001";
		o.SaveAsync().Wait();
		Start();
		Do("click BottomButtonController OnClickBtn1 2");
		// Two confirmations are needed. The tutorial restarts at once, while the server and Parse
		// deletions are awaited for up to 10 s.
		Do("click StatusWinController onClickReset");
		Do("yes");
		Do("yes");
		Assert.NotNull(GameObject.Find("Tutorial1(Clone)"));
		Assert.True(SpinWait.SpinUntil(() => Get("?week=0") == "[]" &&
			ParseObject.GetQuery("UserData").FirstOrDefaultAsync().Result == null, 10000));
	}
}

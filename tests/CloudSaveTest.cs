using System;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Threading;
using Parse;
using Player;
using UnityEngine;
using Xunit;

// The cloud save: ParseController's backup every minute, the restore on a new phone, the delete.
public class CloudSaveTest : GameTest {
	static ParseObject Record(string device) {
		return ParseObject.GetQuery("UserData").WhereEqualTo("UniqueKey", device).FirstOrDefaultAsync().Result;
	}

	// ParseController's continuations run on the thread pool, as the real client's do.
	static void Until(System.Func<bool> done) { Assert.True(SpinWait.SpinUntil(done, 10000)); }

	static string Backed(UserData.StoredData d) {
		return JsonSerializer.Serialize(new object[] { d.tutoProgress, d.currentCookieCount, d.currentCrystal, d.clickMakeCount,
			d.autoMakeSpeed, d.userName, d.totalClickMakeCount, d.friendHistory.Where(h => h.Length > 0), d.facilitiesLevel,
			d.powerupItemLevel, d.capitalItemValue, d.teaItemLevel, d.teaset, d.rankingCookie, d.videoBoostLastDay });
	}

	// The history as a new game leaves it after two visits, or as a restore leaves it after one.
	[Theory]
	[InlineData(3)]
	[InlineData(1)]
	public void BackupThenRestoreOnANewPhoneBringsEveryKindOfFieldBack(int historyEntries) {
		UserData.ResetData();
		UserData.StoredData d = UserData.instance.data;
		d.tutoProgress = 999;
		d.currentCookieCount = 12345.5m;
		d.currentCrystal = 7;
		d.clickMakeCount = 42;
		d.userName = "はなこ";
		d.totalClickMakeCount = 42.5m; // a tap under the share boost leaves a fraction
		d.friendHistory = new long[][] { new long[] { 200, 2, 50 }, new long[] { 100, 1, 40 }, new long[0] }.Take(historyEntries).ToArray();
		d.powerupItemLevel[2] = new int[] { 3, 3, 0, 0 };
		d.capitalItemValue[3] = 1;
		d.teaItemLevel = new int[] { 1, 2, 0, 0 };
		d.teaset = 2;
		d.rankingCookie = 300;
		UserData.Save();
		Start();
		Host.Run(16);
		Until(() => Record("device-0001") != null);
		UserData.StoredData before = UserData.instance.data;
		ParseObject rec = Record("device-0001");
		Assert.Equal("42", rec["clickMakeCount"]);
		// backed up 10000 s ago, with facility 1 at level 10: 10 a second
		before.facilitiesLevel[0] = 10;
		rec["facilitiesLevel"] = before.facilitiesLevel;
		rec["lastSuspendTime"] = TimeHelper.TickSec() - 10000;
		rec.SaveAsync().Wait();

		// a new phone: no local save, the same device id
		foreach (string f in Directory.GetFiles(dataDir).Where(f => !f.EndsWith("parse-store.json"))) File.Delete(f);
		ResetStatics();
		Host.Start();
		Engine.Frame(Host.FixedDt);
		Until(() => !ParseController.instance.restoreMode);
		Assert.Equal(Backed(before), Backed(UserData.instance.data));
		Assert.Equal(Math.Min(historyEntries, 2), UserData.instance.data.friendHistory.Length);
		Do("show");
		// the offline income since the backup: 10 × 0.03 × 10000
		Assert.InRange(UserData.instance.data.currentCookieCount, 12345.5m + 3000, 12345.5m + 3100);
		Assert.Null(GameObject.Find("Tutorial1(Clone)"));
		Assert.Equal(999, UserData.instance.data.tutoProgress);
	}

	[Fact]
	public void BackupRetriesAfterAFailedQuery() {
		UserData.ResetData();
		UserData.instance.data.tutoProgress = 999;
		UserData.Save();
		Start();
		string store = Path.Combine(dataDir, "parse-store.json");
		File.WriteAllText(store, "not json"); // the cloud can't be read: the query fails
		Host.Run(16);
		File.Delete(store);
		Host.Run(61);
		Until(() => Record("device-0001") != null);
	}

	[Fact]
	public void WithoutARecordMainOpensAfterTheWaitWithAFreshGame() {
		string screen = Start();
		Assert.True(Engine.Time >= 5);
		Assert.Contains("cookieText: 0円", screen);
		Assert.True(UserData.instance.data.tutoProgress < 250);
	}

	[Fact]
	public void DeleteRemovesOnlyThisDevicesRecord() {
		foreach (string device in new[] { "device-0001", "other" }) {
			ParseObject o = new ParseObject("UserData");
			o["UniqueKey"] = device;
			o.SaveAsync().Wait();
		}
		UserData.ResetData();
		UserData.instance.data.tutoProgress = 999;
		UserData.Save();
		Start();
		ParseController.instance.deleteData();
		Until(() => Record("device-0001") == null);
		Assert.NotNull(Record("other"));
	}
}

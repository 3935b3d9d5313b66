using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Player;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the program as the Player does, on a fresh temporary data folder, one test at a time.
public abstract class GameTest : IDisposable {
	protected readonly string dataDir;

	protected GameTest() {
		dataDir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dataDir);
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", dataDir);
		Environment.SetEnvironmentVariable("PARSE_STORE_FILE", Path.Combine(dataDir, "parse-store.json"));
		ResetStatics();
	}

	// The scripts keep their state in statics (instance, Masters) and the SDK stand-ins keep their
	// handlers and open dialogs: a new start in the same process forgets them, as a new process would.
	protected static void ResetStatics() {
		const BindingFlags all = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
		foreach (Type t in typeof(Main).Assembly.GetTypes().Concat(typeof(DialogManager).Assembly.GetTypes())) {
			if (t.IsGenericTypeDefinition) continue;
			bool game = t.Assembly == typeof(Main).Assembly;
			foreach (FieldInfo f in t.GetFields(all)) {
				if (f.IsLiteral || f.IsInitOnly || !(game || typeof(Delegate).IsAssignableFrom(f.FieldType))) continue;
				f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
			}
		}
		((System.Collections.IList)typeof(DialogManager).GetField("open", all).GetValue(null)).Clear();
		Area730.Notifications.AndroidNotifications.Scheduled.Clear();
		UnityEngine.Purchasing.StandInStore.PaysForTest = false;
		TapjoyUnity.Tapjoy.EarnedCurrencyForTest = 0;
	}

	protected static string Start() {
		Host.Start();
		return Host.Command("show");
	}

	protected static string Do(string line) { return Host.Command(line); }

	public void Dispose() {
		try { Directory.Delete(dataDir, true); } catch (IOException) { }
	}
}

// The host: does the engine player's part. It registers the scene and prefab builders, loads scene
// "Init", runs frames and applies typed commands, printing the screen after each one.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Globalization;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

namespace Player {

	/// <summary>Start, frame and command code shared by the console loop and the tests.</summary>
	public static class Host {
		/// <summary>Frame time of the tests.</summary>
		public const float FixedDt = 1f / 60f;

		/// <summary>The game's frame time (Application.targetFrameRate, default 60).</summary>
		public static float FrameTime {
			get { int r = Application.targetFrameRate; return 1f / (r > 0 ? r : 60); }
		}

		public static void Start() {
			Engine.Reset();
			Scenes.Register();
			Prefabs.Register();
			Engine.LoadScene("Init");
		}

		/// <summary>
		/// Scene "Init" has nothing to act on (it loads the save, then opens "Main"): commands other
		/// than quit wait for the scene it opens and its first frame (its Starts fill the screen).
		/// </summary>
		public static bool Ready(string line) {
			return Engine.SceneName != "Init" && Engine.FrameCount > Engine.SceneFrame || line.Trim() == "quit";
		}

		/// <summary>Runs the command with fixed frames and returns the screen.</summary>
		public static string Command(string line) {
			while (!Ready(line)) Engine.Frame(FixedDt);
			float wait;
			bool step, quit;
			string msg = Apply(line, out wait, out step, out quit);
			if (step) {
				Engine.Frame(FixedDt);
				Engine.Frame(FixedDt);
			}
			Run(wait);
			return msg + Screen();
		}

		/// <summary>Lets the game run that long in fixed frames.</summary>
		public static void Run(float seconds) {
			int n = (int)Math.Round(seconds / FixedDt);
			for (int i = 0; i < n; i++) Engine.Frame(FixedDt);
		}

		/// <summary>
		/// Applies one command before the next frame. step: frames must run before the screen shows
		/// its effect; wait: seconds the game runs before the next command; quit: the host ends.
		/// Returns a message for a command that could not be applied.
		/// </summary>
		internal static string Apply(string line, out float wait, out bool step, out bool quit) {
			wait = 0;
			step = true;
			quit = false;
			string[] p = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
			if (p.Length == 0) { step = false; return string.Empty; }
			switch (p[0]) {
			case "tap":
				Engine.Touch(TapPoint());
				return string.Empty;
			case "click":
				string[] m = line.Trim().Split(' ', 4, StringSplitOptions.RemoveEmptyEntries);
				if (m.Length < 3) break;
				GameObject target = Find(m[1]);
				if (target == null) return "no active object: " + m[1] + "\n";
				if (m.Length > 3) target.SendMessage(m[2], Arg(m[3]));
				else target.SendMessage(m[2]);
				return string.Empty;
			case "type":
				if (p.Length < 2) break;
				GameObject field = Find(p[1]);
				if (field == null || field.GetComponent<InputField>() == null) return "no active input field: " + p[1] + "\n";
				field.GetComponent<InputField>().text = p.Length > 2 ? p[2] : string.Empty;
				return string.Empty;
			case "yes":
			case "no":
				if (DialogManager.Current == null) { step = false; return "no dialog\n"; }
				DialogManager.Answer(p[0] == "yes");
				return string.Empty;
			case "wait":
				step = false;
				if (p.Length < 2 || !float.TryParse(p[1], NumberStyles.Float, CultureInfo.InvariantCulture, out wait)) break;
				return string.Empty;
			case "pause":
			case "resume":
				Engine.Pause(p[0] == "pause");
				return string.Empty;
			case "show":
				step = false;
				return string.Empty;
			case "quit":
				step = false;
				quit = true;
				Engine.Quit();
				return string.Empty;
			}
			step = false;
			return "unknown command: " + line.Trim() + "\n";
		}

		/// <summary>The screen point of the centre coin: the middle of the tap area's box (a fixed point without one).</summary>
		static Vector3 TapPoint() {
			TapAreaController t = TapAreaController.instance;
			if (t == null || Camera.main == null) return new Vector3(UnityEngine.Screen.width / 2f, UnityEngine.Screen.height * 0.6f, 0f);
			return Camera.main.WorldToScreenPoint(t.transform.position + (Vector3)t.GetComponent<BoxCollider2D>().offset);
		}

		static object Arg(string s) {
			int i;
			float f;
			if (int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out i)) return i;
			if (float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out f)) return f;
			if (s == "true" || s == "false") return s == "true";
			return s;
		}

		/// <summary>The first active object of that name, "(Clone)" may be left off.</summary>
		static GameObject Find(string name) {
			foreach (GameObject g in Engine.Roots) {
				GameObject found = Find(g.transform, name);
				if (found != null) return found;
			}
			return null;
		}

		static GameObject Find(Transform t, string name) {
			if (!t.gameObject.activeSelf) return null;
			if (t.name == name || t.name == name + "(Clone)") return t.gameObject;
			foreach (Transform c in t) {
				GameObject found = Find(c, name);
				if (found != null) return found;
			}
			return null;
		}

		/// <summary>Every active, non-empty Text by object name in hierarchy order, then the open dialog.</summary>
		public static string Screen() {
			StringBuilder sb = new StringBuilder();
			foreach (GameObject g in Engine.Roots) Texts(g.transform, sb);
			var d = DialogManager.Current;
			if (d != null) {
				sb.Append("dialog: ");
				if (!string.IsNullOrEmpty(d.Title)) sb.Append(Flat(d.Title)).Append(" / ");
				sb.Append(Flat(d.Message)).Append('\n');
				sb.Append("buttons:");
				foreach (string b in d.Buttons) sb.Append(" [").Append(b).Append(']');
				sb.Append('\n');
			}
			return sb.ToString();
		}

		static void Texts(Transform t, StringBuilder sb) {
			if (!t.gameObject.activeSelf) return;
			Text x = t.GetComponent<Text>();
			if (x != null && !string.IsNullOrEmpty(x.text)) sb.Append(t.name).Append(": ").Append(Flat(x.text)).Append('\n');
			foreach (Transform c in t) Texts(c, sb);
		}

		static string Flat(string s) {
			return (s ?? string.Empty).Replace("\r\n", "\n").Replace("\n", " / ");
		}
	}

	static class Program {
		static void Main() {
			Host.Start();
			ConcurrentQueue<string> commands = new ConcurrentQueue<string>();
			Thread reader = new Thread(() => {
				string line;
				while ((line = Console.ReadLine()) != null) commands.Enqueue(line);
				commands.Enqueue("quit");
			});
			reader.IsBackground = true;
			reader.Start();

			Stopwatch clock = Stopwatch.StartNew();
			double next = 0, printAt = 0;
			int framesLeft = 0;
			bool printing = false;
			while (!Engine.QuitRequested) {
				if (printing && framesLeft <= 0 && clock.Elapsed.TotalSeconds >= printAt) {
					Console.WriteLine(Host.Screen());
					printing = false;
				}
				string line;
				if (!printing && commands.TryPeek(out line) && Host.Ready(line) && commands.TryDequeue(out line)) {
					float wait;
					bool step, quit;
					Console.Write(Host.Apply(line, out wait, out step, out quit));
					if (quit) break;
					printing = true;
					framesLeft = step ? 2 : 0;
					printAt = clock.Elapsed.TotalSeconds + wait;
					if (framesLeft == 0 && wait == 0) continue;
				}
				float dt = Host.FrameTime;
				Engine.Frame(dt);
				framesLeft--;
				next += dt;
				double ahead = next - clock.Elapsed.TotalSeconds;
				if (ahead > 0) Thread.Sleep(TimeSpan.FromSeconds(ahead));
				else if (ahead < -1) next = clock.Elapsed.TotalSeconds;
			}
			Environment.Exit(0);
		}
	}
}

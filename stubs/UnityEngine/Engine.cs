// Stand-in for the game engine's player loop: scenes, prefabs, life cycle, coroutines, destroy and input.
// The host (stubs/Player) registers scene and prefab builders and drives the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Coroutine {
		internal MonoBehaviour owner;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object waitFor;
		internal int resumeFrame;
		internal float resumeTime;
		internal bool done;
		internal string method;
	}

	public static class Engine {
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly Dictionary<string, Func<GameObject>> prefabs = new Dictionary<string, Func<GameObject>>();
		static readonly Dictionary<string, GameObject> templates = new Dictionary<string, GameObject>();
		static readonly List<GameObject> roots = new List<GameObject>();
		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<Coroutine> routines = new List<Coroutine>();
		static readonly List<KeyValuePair<Object, float>> doomed = new List<KeyValuePair<Object, float>>();
		static List<Action> posted = new List<Action>();
		static readonly List<GameObject> built = new List<GameObject>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		static string pendingScene;
		static int buildDepth;
		static bool touchPending;
		static bool background;	// paused: the player runs no frames while the app is in the background

		public static bool Building { get { return buildDepth > 0; } }
		public static bool QuitRequested { get; internal set; }
		public static float Time { get { return UnityEngine.Time.time; } }
		public static int FrameCount { get; private set; }
		public static string SceneName { get; private set; }
		/// <summary>The frame in which the current scene was loaded.</summary>
		public static int SceneFrame { get; private set; }
		public static IEnumerable<GameObject> Roots { get { return roots.Where(r => !r.destroyed).ToList(); } }

		public static void RegisterScene(string name, Action build) { scenes[name] = build; }
		public static void RegisterPrefab(string name, Func<GameObject> build) { prefabs[name] = build; }
		public static bool HasPrefab(string name) { return prefabs.ContainsKey(name); }

		public static void Reset() {
			scenes.Clear(); prefabs.Clear(); templates.Clear(); roots.Clear(); behaviours.Clear();
			routines.Clear(); doomed.Clear(); posted.Clear(); built.Clear();
			pendingScene = null; buildDepth = 0; touchPending = false; QuitRequested = false; FrameCount = 0; background = false;
			UnityEngine.Time.Reset();
			Input.mousePosition = Vector3.zero; Input.mouseDown = false;
			Application.Reset();
			AudioSource.played.Clear();
		}

		public static void LoadScene(string name) {
			foreach (GameObject r in roots.ToList()) if (!r.keepOnLoad) DestroyNow(r);
			if (!scenes.TryGetValue(name, out Action build)) { Debug.LogError("Scene '" + name + "' is not registered"); return; }
			SceneName = name;
			SceneFrame = FrameCount;
			List<GameObject> made = Build(build);
			foreach (GameObject g in made) if (g.transform.parent == null) Activate(g);
		}
		internal static void RequestScene(string name) { pendingScene = name; }

		static List<GameObject> Build(Action build) {
			int from = built.Count;
			buildDepth++;
			try { build(); } finally { buildDepth--; }
			List<GameObject> made = built.Skip(from).ToList();
			built.RemoveRange(from, built.Count - from);
			return made;
		}

		internal static GameObject Template(string name) {
			if (templates.TryGetValue(name, out GameObject t) && !t.destroyed) return t;
			if (!prefabs.TryGetValue(name, out Func<GameObject> builder)) return null;
			GameObject root = null;
			Build(() => root = builder());
			RemoveRoot(root);
			root.template = true;
			root.prefabName = name;
			return templates[name] = root;
		}

		internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation) {
			GameObject go = original as GameObject ?? (original as Component)?.gameObject;
			string prefab = go?.prefabName;
			// Instantiate only accepts objects whose prefab name is registered and throws
			// ArgumentException for anything else, unlike Unity, which can clone any object, scene
			// objects included.
			if (prefab == null || !prefabs.ContainsKey(prefab)) throw new ArgumentException("Instantiate: " + original + " is not a registered prefab");
			GameObject copy = null;
			// The copy is rebuilt by running the prefab's builder again, so changes made to the
			// original after it was built are not carried over, unlike Unity, which copies the
			// original's current state.
			Build(() => copy = prefabs[prefab]());
			copy.name = prefab + "(Clone)";
			copy.prefabName = prefab;
			if (position.HasValue) copy.transform.position = position.Value;
			if (rotation.HasValue) copy.transform.rotation = rotation.Value;
			if (copy.transform.parent == null && !roots.Contains(copy)) roots.Add(copy);
			Activate(copy);
			if (original is Component c) return copy.GetComponent(c.GetType());
			return copy;
		}

		internal static void Created(GameObject g) {
			roots.Add(g);
			if (Building) built.Add(g);
		}
		internal static void AddRoot(GameObject g) { if (!roots.Contains(g) && !g.template) roots.Add(g); }
		internal static void RemoveRoot(GameObject g) { roots.Remove(g); }
		internal static void MoveRoot(GameObject g, int i) { roots.Remove(g); roots.Insert(Math.Min(i, roots.Count), g); }

		internal static IEnumerable<GameObject> AllActive() {
			foreach (GameObject r in roots.ToList())
				foreach (Transform t in r.transform.Subtree())
					if (t.gameObject.activeInHierarchy) yield return t.gameObject;
		}

		internal static void Added(MonoBehaviour mb) {
			behaviours.Add(mb);
			if (!Building && mb.gameObject.activeInHierarchy) Wake(mb);
		}

		static void Wake(MonoBehaviour mb) {
			if (!mb.awoken) { mb.awoken = true; Call(mb, "Awake"); }
			if (mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy) Call(mb, "OnEnable");
		}

		internal static void Activate(GameObject g) {
			if (Building || !g.activeInHierarchy) return;
			foreach (Transform t in g.transform.Subtree()) {
				if (!t.gameObject.activeInHierarchy) continue;
				foreach (MonoBehaviour mb in t.gameObject.components.OfType<MonoBehaviour>().ToList())
					if (!mb.destroyed) Wake(mb);
			}
		}

		// Called before an object leaves the active hierarchy: OnDisable, and its coroutines stop.
		internal static void Deactivating(GameObject g) {
			if (Building) return;
			foreach (Transform t in g.transform.Subtree()) {
				if (!t.gameObject.activeInHierarchy) continue;
				foreach (MonoBehaviour mb in t.gameObject.components.OfType<MonoBehaviour>().ToList()) {
					routines.RemoveAll(c => c.owner == mb);
					if (mb.awoken && mb.enabled && !mb.destroyed) Call(mb, "OnDisable");
				}
			}
		}

		internal static void Destroy(Object obj, float t) {
			if (obj is null || obj.destroyed) return;
			doomed.Add(new KeyValuePair<Object, float>(obj, UnityEngine.Time.time + t));
		}

		static void DestroyNow(Object obj) {
			if (obj is null || obj.destroyed) return;
			if (obj is GameObject g) {
				if (g.activeInHierarchy) Deactivating(g);
				foreach (Transform t in g.transform.Subtree().Reverse()) {
					foreach (Component c in t.gameObject.components.ToList()) {
						if (c is MonoBehaviour mb && mb.awoken) Call(mb, "OnDestroy");
						c.destroyed = true;
						if (c is MonoBehaviour b) { behaviours.Remove(b); routines.RemoveAll(r => r.owner == b); }
					}
					t.gameObject.destroyed = true;
				}
				if (g.transform.parent != null) g.transform.parent.children.Remove(g.transform); else roots.Remove(g);
			} else if (obj is Component c) {
				if (c is MonoBehaviour mb) {
					if (mb.awoken && mb.enabled && mb.gameObject.activeInHierarchy) Call(mb, "OnDisable");
					if (mb.awoken) Call(mb, "OnDestroy");
					behaviours.Remove(mb);
					routines.RemoveAll(r => r.owner == mb);
				}
				c.gameObject.components.Remove(c);
				c.destroyed = true;
			} else obj.destroyed = true;
		}

		public static void Post(Action a) { lock (posted) posted.Add(a); }
		public static void Touch(Vector3 screenPos) { Input.mousePosition = screenPos; touchPending = true; }

		public static void Frame(float dt) {
			if (background) return;
			FrameCount++;
			UnityEngine.Time.Advance(dt);
			Input.mouseDown = touchPending;
			touchPending = false;
			List<Action> now;
			lock (posted) { now = posted; posted = new List<Action>(); }
			foreach (Action a in now) {
				try { a(); } catch (Exception e) { Debug.LogError("Callback: " + e); }
			}
			foreach (MonoBehaviour mb in behaviours.ToList())
				if (!mb.started && Live(mb)) { mb.started = true; Call(mb, "Start"); }
			// Only Start, Update and OnGUI are called each frame here; FixedUpdate and LateUpdate
			// are never called, unlike Unity.
			foreach (MonoBehaviour mb in behaviours.ToList()) if (mb.started && Live(mb)) Call(mb, "Update");
			// Physics steps once per frame, after Update, with the frame's scaled delta time,
			// unlike Unity, which steps at a fixed timestep before Update.
			Physics2D.Step(UnityEngine.Time.deltaTime);
			foreach (Coroutine c in routines.ToList()) {
				if (c.done || !routines.Contains(c)) continue;
				if (Ready(c)) Advance(c);
			}
			// OnGUI runs once per frame here, unlike Unity, which calls it once for each GUI event
			// and so often several times in a frame.
			foreach (MonoBehaviour mb in behaviours.ToList()) if (mb.started && Live(mb)) Call(mb, "OnGUI");
			Input.mouseDown = false;
			foreach (KeyValuePair<Object, float> d in doomed.ToList())
				if (d.Value <= UnityEngine.Time.time) { doomed.Remove(d); DestroyNow(d.Key); }
			if (pendingScene != null) { string s = pendingScene; pendingScene = null; LoadScene(s); }
		}

		static bool Live(MonoBehaviour mb) { return !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy; }

		public static void Pause(bool paused) {
			background = paused;
			foreach (MonoBehaviour mb in behaviours.ToList()) if (Live(mb)) Call(mb, "OnApplicationPause", paused);
		}
		public static void Quit() {
			foreach (MonoBehaviour mb in behaviours.ToList()) if (!mb.destroyed) Call(mb, "OnApplicationQuit");
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine) {
			Coroutine c = new Coroutine { owner = owner, method = routine?.GetType().Name.Split('>')[0].TrimStart('<') };
			if (routine == null) { c.done = true; return c; }
			c.stack.Push(routine);
			routines.Add(c);
			Advance(c);
			return c;
		}
		internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which) {
			foreach (Coroutine c in routines.Where(r => r.owner == owner && which(r)).ToList()) { c.done = true; routines.Remove(c); }
		}

		static bool Ready(Coroutine c) {
			switch (c.waitFor) {
				case WaitForSeconds _: return UnityEngine.Time.time >= c.resumeTime;
				case WWW w: return w.isDone;
				case Coroutine other: return other.done;
				default: return FrameCount >= c.resumeFrame;
			}
		}

		static void Advance(Coroutine c) {
			while (c.stack.Count > 0) {
				IEnumerator top = c.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Debug.LogError("Coroutine " + c.method + ": " + e); break; }
				if (!more) { c.stack.Pop(); continue; }
				object y = top.Current;
				if (y is IEnumerator nested) { c.stack.Push(nested); continue; }
				c.waitFor = y;
				c.resumeFrame = FrameCount + 1;
				if (y is WaitForSeconds w) c.resumeTime = UnityEngine.Time.time + w.seconds;
				// A coroutine started on an inactive object runs up to its first yield and then
				// ends, unlike Unity, which logs an error and does not start it.
				if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) break;
				return;
			}
			c.done = true;
			routines.Remove(c);
		}

		internal static MethodInfo FindMethod(Type t, string name) {
			string key = t.FullName + "." + name;
			lock (methods) {
				if (methods.TryGetValue(key, out MethodInfo m)) return m;
				for (Type b = t; b != null && m == null; b = b.BaseType)
					m = b.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.Where(x => x.Name == name && x.GetParameters().Length <= 1).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
				return methods[key] = m;
			}
		}

		// Runs the behaviour's method of that name, public or not, if it has one (a returned IEnumerator runs as a coroutine).
		internal static bool Call(MonoBehaviour mb, string name, object arg = null) {
			MethodInfo m = FindMethod(mb.GetType(), name);
			if (m == null) return false;
			ParameterInfo[] ps = m.GetParameters();
			object r;
			try { r = m.Invoke(mb, ps.Length == 1 ? new[] { ConvertArg(arg, ps[0].ParameterType) } : null); }
			catch (TargetInvocationException e) { Debug.LogError(mb.GetType().Name + "." + name + ": " + e.InnerException); return true; }
			if (r is IEnumerator e2) mb.StartCoroutine(e2);
			return true;
		}

		internal static object ConvertArg(object v, Type t) {
			if (v == null) return t.IsValueType ? Activator.CreateInstance(t) : null;
			if (t.IsInstanceOfType(v)) return v;
			return Convert.ChangeType(v, t, System.Globalization.CultureInfo.InvariantCulture);
		}
	}
}

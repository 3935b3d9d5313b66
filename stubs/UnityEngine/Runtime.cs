// Stand-in for the game engine's services: time, input, screen, application, resources, camera, 2D physics,
// sprites, sound (remembered and logged: there is no sound device), the Java bridge of a phone that is not here,
// WWW (an HTTP GET through HttpClient, which honours http_proxy) and scene loading.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine {
	public static class Time {
		public static float deltaTime { get; private set; }
		public static float time { get; private set; }
		public static float timeScale { get; set; } = 1f;
		internal static void Advance(float dt) { deltaTime = dt * timeScale; time += deltaTime; }
		internal static void Reset() { deltaTime = 0; time = 0; timeScale = 1f; }
	}

	public static class Debug {
		public static void Log(object message) { Console.Error.WriteLine(message); }
		public static void LogWarning(object message) { Console.Error.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
	}

	public enum RuntimePlatform { Android, IPhonePlayer, WindowsEditor, OSXEditor }

	public static class Screen {
		public static int width { get; private set; } = 720;
		public static int height { get; private set; } = 1280;
		public static bool fullScreen { get; set; }
		public static void SetResolution(int w, int h, bool full) { width = w; height = h; fullScreen = full; }
	}

	public static class SystemInfo {
		/// <summary>
		/// The id comes from the GAME_DEVICE_ID environment variable or else a fixed string, unlike
		/// Unity, which reads it from the device.
		/// </summary>
		public static string deviceUniqueIdentifier { get { return Environment.GetEnvironmentVariable("GAME_DEVICE_ID") ?? "device-0001"; } }
	}

	public static class Application {
		/// <summary>
		/// The platform is always Android here, whatever the machine, unlike Unity, which reports
		/// the real one.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static int targetFrameRate { get; set; } = 60;
		public static readonly List<string> OpenedUrls = new List<string>();
		public static string persistentDataPath {
			get {
				string p = Path.GetFullPath(Environment.GetEnvironmentVariable("GAME_DATA_DIR") ?? "run/data");
				Directory.CreateDirectory(p);
				return p;
			}
		}
		/// <summary>
		/// The URL is only recorded and logged, unlike Unity, which hands it to the system to open.
		/// </summary>
		public static void OpenURL(string url) { OpenedUrls.Add(url); Debug.Log("OpenURL " + url); }
		// No screen to read: the capture is a blank 1x1 PNG, written where the engine would write it.
		public static void CaptureScreenshot(string file) {
			string path = Path.IsPathRooted(file) ? file : Path.Combine(persistentDataPath, file);
			File.WriteAllBytes(path, Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8/5+hHgAHggJ/PchI7wAAAABJRU5ErkJggg=="));
			Debug.Log("screenshot " + path);
		}
		public static void Quit() { Debug.Log("Application.Quit"); Engine.QuitRequested = true; }
		public static void LoadLevel(string name) { SceneManagement.SceneManager.LoadScene(name); }
		internal static void Reset() { OpenedUrls.Clear(); targetFrameRate = 60; }
	}

	public static class Input {
		public static Vector3 mousePosition { get; internal set; }
		internal static bool mouseDown;
		public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
	}

	public class Camera : Behaviour {
		public Rect rect { get; set; } = new Rect(0, 0, 1, 1);
		public float orthographicSize { get; set; } = 8f;
		public static Camera main { get { return GameObject.FindWithTag("MainCamera")?.GetComponent<Camera>(); } }
		float UnitsPerPixel { get { return 2f * orthographicSize / Screen.height; } }
		public Vector3 ScreenToWorldPoint(Vector3 p) {
			Vector3 c = transform.position;
			// The input z is returned as it is, and the camera's rotation and viewport rect are
			// ignored, unlike Unity's projection.
			return new Vector3(c.x + (p.x - Screen.width / 2f) * UnitsPerPixel, c.y + (p.y - Screen.height / 2f) * UnitsPerPixel, p.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 p) {
			Vector3 c = transform.position;
			return new Vector3((p.x - c.x) / UnitsPerPixel + Screen.width / 2f, (p.y - c.y) / UnitsPerPixel + Screen.height / 2f, 0);
		}
	}

	public class Collider2D : Behaviour {
		public Vector2 offset { get; set; }
		public Vector2 size { get; set; } = new Vector2(1, 1);
		/// <summary>
		/// The box stays aligned with the axes whatever the rotation, unlike Unity's BoxCollider2D,
		/// which turns with its transform.
		/// </summary>
		internal bool Holds(Vector2 p) {
			Vector3 c = transform.position + (Vector3)offset, s = transform.localScale;
			return Math.Abs(p.x - c.x) <= size.x * Math.Abs(s.x) / 2f && Math.Abs(p.y - c.y) <= size.y * Math.Abs(s.y) / 2f;
		}
	}
	public class BoxCollider2D : Collider2D { }

	public class Rigidbody2D : Component {
		public float mass { get; set; } = 1f;
		public float gravityScale { get; set; } = 1f;
		public Vector2 velocity { get; set; }
		public void AddForce(Vector2 force) { velocity = velocity + force * (0.02f / mass); }
	}

	public static class Physics2D {
		public static Collider2D[] OverlapPointAll(Vector2 point) {
			return Engine.AllActive().SelectMany(g => g.components).OfType<Collider2D>().Where(c => c.enabled && c.Holds(point)).ToArray();
		}
		internal static void Step(float dt) {
			foreach (Rigidbody2D rb in Engine.AllActive().SelectMany(g => g.components).OfType<Rigidbody2D>().ToList()) {
				// Bodies only fall and move by their velocity, and nothing collides, unlike
				// Unity's physics.
				rb.velocity = rb.velocity + new Vector2(0, -9.81f * rb.gravityScale * dt);
				rb.transform.position = rb.transform.position + (Vector3)(rb.velocity * dt);
			}
		}
	}

	// Assets: no art or sound ships, so sprites, textures and clips are blank placeholders named after their path.
	public class Texture : Object { public int width { get; set; } public int height { get; set; } }
	public class Texture2D : Texture { public Texture2D(int width, int height) { this.width = width; this.height = height; } }
	public class Sprite : Object { }
	public class AudioClip : Object { }
	public class TextAsset : Object {
		public string text { get; internal set; }
	}

	public class SpriteRenderer : Component {
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;
		public int sortingOrder { get; set; }
	}

	public class GUITexture : Behaviour {
		public Texture texture { get; set; }
	}

	public static class GUILayout {
		public static void BeginArea(Rect r) { }
		public static void EndArea() { }
		/// <summary>
		/// Nothing is drawn, and the slider returns the value unchanged, unlike Unity, which
		/// returns where the user dragged it.
		/// </summary>
		public static float HorizontalSlider(float value, float left, float right) { return value; }
	}

	public class AudioSource : Behaviour {
		internal static readonly List<string> played = new List<string>();
		public static IReadOnlyList<string> Played { get { return played; } }
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public bool isPlaying { get; private set; }
		/// <summary>
		/// isPlaying stays true until Stop, unlike Unity, where it turns false when the clip ends.
		/// </summary>
		public void Play() { isPlaying = true; Remember(clip, name); }
		public void Stop() { isPlaying = false; }
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { Remember(clip, "PlayClipAtPoint"); }
		static void Remember(AudioClip clip, string by) { string n = clip == null ? "(none)" : clip.name; played.Add(n); Debug.Log("sound " + n + " (" + by + ")"); }
	}

	public static class Resources {
		public static string Folder { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }
		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static Object Load(string path, Type type) {
			if (type == typeof(GameObject) || (type == typeof(Object) && Engine.HasPrefab(path))) return Engine.Template(path);
			if (type == typeof(TextAsset) || type == typeof(Object)) {
				string file = new[] { ".json", ".txt" }.Select(e => Path.Combine(Folder, path + e)).FirstOrDefault(File.Exists);
				return file == null ? null : new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) };
			}
			// Sprites, clips and textures are made for any path, so these loads never return null,
			// unlike Unity, which returns null when no asset exists.
			if (type == typeof(Sprite)) return new Sprite { name = path };
			if (type == typeof(AudioClip)) return new AudioClip { name = path };
			if (type == typeof(Texture2D)) return new Texture2D(1, 1) { name = path };
			return null;
		}
	}

	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction {
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class WWW : IDisposable {
		readonly Task<HttpResponseMessage> request;
		byte[] body;
		string failure;
		public string url { get; }
		public WWW(string url) {
			this.url = url;
			HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
			request = client.GetAsync(url);
			request.ContinueWith(t => {
				if (t.IsFaulted || t.IsCanceled) failure = t.Exception?.GetBaseException().Message ?? "canceled";
				else if (!t.Result.IsSuccessStatusCode) failure = ((int)t.Result.StatusCode) + " " + t.Result.ReasonPhrase;
				else body = t.Result.Content.ReadAsByteArrayAsync().Result;
				done = true;
				client.Dispose();
			});
		}
		volatile bool done;
		public bool isDone { get { return done; } }
		public string error { get { return done ? failure : null; } }
		public byte[] bytes { get { return body ?? new byte[0]; } }
		public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }
		public Texture2D texture {
			get {
				byte[] b = bytes;
				if (b.Length < 24) return new Texture2D(8, 8);
				return new Texture2D((b[16] << 24) | (b[17] << 16) | (b[18] << 8) | b[19], (b[20] << 24) | (b[21] << 16) | (b[22] << 8) | b[23]);
			}
		}
		public static string EscapeURL(string s) { return Uri.EscapeDataString(s); }
		public void Dispose() { }
	}

	// The Java bridge of an Android phone that is not here: each call is logged; values come back as defaults.
	public class AndroidJavaObject : IDisposable {
		protected readonly string className;
		public AndroidJavaObject(string className, params object[] args) { this.className = className; Debug.Log("Java new " + className); }
		public void Call(string method, params object[] args) { Log(method, args); }
		public T Call<T>(string method, params object[] args) { Log(method, args); return Default<T>(); }
		public void CallStatic(string method, params object[] args) { Log(method, args); }
		public T CallStatic<T>(string method, params object[] args) { Log(method, args); return Default<T>(); }
		public T GetStatic<T>(string field) { Log(field, new object[0]); return Default<T>(); }
		public T Get<T>(string field) { Log(field, new object[0]); return Default<T>(); }
		void Log(string member, object[] args) { Debug.Log("Java " + className + "." + member + "(" + string.Join(", ", args ?? new object[0]) + ")"); }
		static T Default<T>() { return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject("bridge") : default(T); }
		public void Dispose() { }
	}
	public class AndroidJavaClass : AndroidJavaObject {
		public AndroidJavaClass(string className) : base(className) { }
	}
}

namespace UnityEngine.SceneManagement {
	public static class SceneManager {
		public static void LoadScene(string name) { Engine.RequestScene(name); }
	}
}

// Stands in for iTween, the tweening library: each tween is a component on its target that moves, scales,
// rotates, shakes or sends values each frame over its time (linear), and ends exactly on its end value.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { linear, easeOutBounce }

	string kind;
	Hashtable args;
	float time, elapsed;
	bool local, stopped;
	Vector3 from, to;
	Vector3[] path;

	public static Hashtable Hash(params object[] args)
	{
		var h = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
		return h;
	}

	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, "move", args); }
	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, "scale", args); }
	public static void RotateTo(GameObject target, Hashtable args) { Launch(target, "rotate", args); }
	public static void ShakeRotation(GameObject target, Hashtable args) { Launch(target, "shake", args); }
	public static void ValueTo(GameObject target, Hashtable args) { Launch(target, "value", args); }

	// A new tween of a kind replaces the one of that kind already running on the target.
	static void Launch(GameObject target, string kind, Hashtable args)
	{
		foreach (var old in target.GetComponents<iTween>()) {
			if (old.kind == kind) { old.stopped = true; Destroy(old); }
		}
		var t = target.AddComponent<iTween>();
		t.kind = kind;
		t.args = args;
		t.time = args.Contains("time") ? Convert.ToSingle(args["time"]) : 1f;
		t.local = args.Contains("islocal") && Convert.ToBoolean(args["islocal"]);
		t.Begin();
	}

	float Arg(string key, float current) { return args.Contains(key) ? Convert.ToSingle(args[key]) : current; }

	Vector3 Axes(Vector3 v) { return new Vector3(Arg("x", v.x), Arg("y", v.y), Arg("z", v.z)); }

	void Begin()
	{
		var tr = transform;
		switch (kind) {
		case "move":
			from = local ? tr.localPosition : tr.position;
			to = Axes(from);
			if (args.Contains("path")) {
				var points = (Vector3[])args["path"];
				bool fromHere = !args.Contains("movetopath") || Convert.ToBoolean(args["movetopath"]);
				path = new Vector3[points.Length + (fromHere ? 1 : 0)];
				if (fromHere) path[0] = from;
				points.CopyTo(path, fromHere ? 1 : 0);
				to = path[path.Length - 1];
			}
			break;
		case "scale":
			from = tr.localScale;
			to = Axes(from);
			break;
		case "rotate":
			from = tr.rotation.eulerAngles;
			to = Axes(from);
			break;
		case "shake":
			from = tr.rotation.eulerAngles;
			to = Axes(Vector3.zero);
			break;
		case "value":
			from = new Vector3(Convert.ToSingle(args["from"]), 0, 0);
			to = new Vector3(Convert.ToSingle(args["to"]), 0, 0);
			break;
		}
	}

	void Update()
	{
		if (stopped) return;
		elapsed += Time.deltaTime;
		// Progress is linear in elapsed time; easetype, delay, oncomplete and other keys are never
		// read, whereas iTween eases by default (easeOutExpo) and honours those keys.
		float k = time > 0 ? Mathf.Clamp01(elapsed / time) : 1f;
		Apply(k);
		if (k >= 1f) {
			stopped = true;
			Destroy(this);
		}
	}

	static Vector3 Lerp(Vector3 a, Vector3 b, float k) { return k >= 1f ? b : a + (b - a) * k; }

	static float Turn(float a, float b) { return ((b - a) % 360f + 540f) % 360f - 180f; }

	void Apply(float k)
	{
		var tr = transform;
		switch (kind) {
		case "move":
			Vector3 p;
			if (path != null && path.Length > 1 && k < 1f) {
				float s = k * (path.Length - 1);
				int i = Math.Min((int)s, path.Length - 2);
				p = Lerp(path[i], path[i + 1], s - i);
			} else {
				p = Lerp(from, to, k);
			}
			if (local) tr.localPosition = p; else tr.position = p;
			break;
		case "scale":
			tr.localScale = Lerp(from, to, k);
			break;
		case "rotate":
			// The shorter way round, as a turn does.
			var turn = new Vector3(Turn(from.x, to.x), Turn(from.y, to.y), Turn(from.z, to.z));
			tr.rotation = Quaternion.Euler(k >= 1f ? to : from + turn * k);
			break;
		case "shake":
			// Random swings within the amount, dying away, then back to where it began.
			var a = to * (1f - k);
			var swing = new Vector3(UnityEngine.Random.Range(-a.x, a.x), UnityEngine.Random.Range(-a.y, a.y), UnityEngine.Random.Range(-a.z, a.z));
			tr.rotation = Quaternion.Euler(k >= 1f ? from : from + swing);
			break;
		case "value":
			// The update message always goes to this object; iTween sends it to onupdatetarget
			// when that key is given.
			if (args.Contains("onupdate")) gameObject.SendMessage((string)args["onupdate"], Lerp(from, to, k).x);
			break;
		}
	}
}

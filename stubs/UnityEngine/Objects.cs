// Stand-in for the game engine's object model (UnityEngine.Object, GameObject, Component, Transform, MonoBehaviour).
// Destroyed objects compare equal to null, as the engine's own objects do.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		internal bool destroyed;
		string objName = "";
		public virtual string name { get { return objName; } set { objName = value; } }

		public static bool operator ==(Object a, Object b) {
			bool an = a is null || a.destroyed, bn = b is null || b.destroyed;
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !(o is null) && !o.destroyed; }
		public override bool Equals(object o) { return o is Object other ? this == other : (o == null && destroyed); }
		public override int GetHashCode() { return base.GetHashCode(); }
		/// <summary>
		/// ToString gives only the name here, unlike Unity, which appends the type in parentheses.
		/// </summary>
		public override string ToString() { return name; }

		public static void Destroy(Object obj) { Engine.Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t) { Engine.Destroy(obj, t); }
		public static void DontDestroyOnLoad(Object obj) {
			GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
			if (go != null) go.transform.root.gameObject.keepOnLoad = true;
		}
		public static Object Instantiate(Object original) { return Engine.Instantiate(original, null, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Engine.Instantiate(original, position, rotation); }
		public static T Instantiate<T>(T original) where T : Object { return (T)Engine.Instantiate(original, null, null); }
	}

	public class ScriptableObject : Object { }

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public Component GetComponent(Type t) { return gameObject.GetComponent(t); }
		public bool CompareTag(string t) { return gameObject.tag == t; }
		public void SendMessage(string method) { gameObject.SendMessage(method); }
		public void SendMessage(string method, object value) { gameObject.SendMessage(method, value); }
	}

	public class Behaviour : Component {
		bool isEnabled = true;
		public bool enabled {
			get { return isEnabled; }
			set {
				if (isEnabled == value) return;
				isEnabled = value;
				if (this is MonoBehaviour mb && gameObject.activeInHierarchy && mb.awoken && !Engine.Building)
					Engine.Call(mb, value ? "OnEnable" : "OnDisable");
			}
		}
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken, started;
		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
		public Coroutine StartCoroutine(string method) { return StartCoroutine(method, null); }
		public Coroutine StartCoroutine(string method, object value) {
			MethodInfo m = Engine.FindMethod(GetType(), method);
			object r = m.Invoke(this, m.GetParameters().Length == 1 ? new[] { value } : null);
			return StartCoroutine((IEnumerator)r);
		}
		public void StopCoroutine(Coroutine routine) { Engine.StopCoroutines(this, c => c == routine); }
		public void StopCoroutine(string method) { Engine.StopCoroutines(this, c => c.method == method); }
		public void StopAllCoroutines() { Engine.StopCoroutines(this, c => true); }
		/// <summary>
		/// Invoke runs as a coroutine here, so StopAllCoroutines also cancels pending Invoke calls,
		/// unlike Unity, where Invoke is kept apart from coroutines.
		/// </summary>
		public void Invoke(string method, float time) { StartCoroutine(InvokeLater(method, time)); }
		public void CancelInvoke() { Engine.StopCoroutines(this, c => c.method == "InvokeLater"); }
		IEnumerator InvokeLater(string method, float time) {
			yield return new WaitForSeconds(time);
			Engine.Call(this, method);
		}
	}

	public sealed class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelfFlag = true, keepOnLoad, template;
		internal string prefabName;
		/// <summary>
		/// Any string is accepted as a tag here, unlike Unity, which throws when the tag is not
		/// defined in the project.
		/// </summary>
		public string tag { get; set; } = "Untagged";
		public Transform transform { get; }
		public GameObject gameObject { get { return this; } }

		public GameObject() : this("New Game Object") { }
		public GameObject(string name, params Type[] types) {
			this.name = name;
			transform = new Transform { gameObject = this };
			components.Add(transform);
			Engine.Created(this);
			foreach (Type t in types) AddComponent(t);
		}

		public bool activeSelf { get { return activeSelfFlag; } }
		public bool activeInHierarchy {
			get {
				if (destroyed || template) return false;
				for (Transform t = transform; t != null; t = t.parent) if (!t.gameObject.activeSelfFlag || t.gameObject.template) return false;
				return true;
			}
		}
		public void SetActive(bool value) {
			if (activeSelfFlag == value) return;
			bool before = activeInHierarchy;
			if (before) Engine.Deactivating(this);
			activeSelfFlag = value;
			if (!before && activeInHierarchy) Engine.Activate(this);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type t) {
			Component c = (Component)Activator.CreateInstance(t);
			c.gameObject = this;
			components.Add(c);
			if (c is MonoBehaviour mb) Engine.Added(mb);
			return c;
		}
		public T GetComponent<T>() { return components.Where(c => !c.destroyed).OfType<T>().FirstOrDefault(); }
		public Component GetComponent(Type t) { return components.FirstOrDefault(c => !c.destroyed && t.IsInstanceOfType(c)); }
		public T[] GetComponents<T>() { return components.Where(c => !c.destroyed).OfType<T>().ToArray(); }
		public bool CompareTag(string t) { return tag == t; }

		public void SendMessage(string method) { SendMessage(method, null); }
		public void SendMessage(string method, object value) {
			bool found = false;
			foreach (MonoBehaviour mb in components.OfType<MonoBehaviour>().ToList())
				if (!mb.destroyed) found |= Engine.Call(mb, method, value);
			if (!found) Debug.LogError("SendMessage " + method + " has no receiver on " + name);
		}

		/// <summary>
		/// Find matches the whole name only, unlike Unity, which also reads a name with slashes as
		/// a path in the hierarchy.
		/// </summary>
		public static GameObject Find(string name) { return Engine.AllActive().FirstOrDefault(g => g.name == name); }
		public static GameObject FindWithTag(string tag) { return Engine.AllActive().FirstOrDefault(g => g.tag == tag); }
		public static GameObject[] FindGameObjectsWithTag(string tag) { return Engine.AllActive().Where(g => g.tag == tag).ToArray(); }
	}

	public class Transform : Component, IEnumerable {
		Transform parentT;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition { get; set; }
		public Vector3 localScale { get; set; } = Vector3.one;
		public Quaternion localRotation { get; set; } = Quaternion.identity;

		public Transform parent { get { return parentT; } set { SetParent(value, true); } }
		public Transform root { get { Transform t = this; while (t.parentT != null) t = t.parentT; return t; } }
		public int childCount { get { return children.Count; } }
		public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }

		public void SetParent(Transform p) { SetParent(p, true); }
		public void SetParent(Transform p, bool worldPositionStays) {
			Vector3 world = position;
			bool wasActive = gameObject.activeInHierarchy;
			if (wasActive && p != null && !p.gameObject.activeInHierarchy) Engine.Deactivating(gameObject);
			if (parentT != null) parentT.children.Remove(this); else Engine.RemoveRoot(gameObject);
			parentT = p;
			if (p != null) p.children.Add(this); else Engine.AddRoot(gameObject);
			if (worldPositionStays) position = world;
			if (!wasActive) Engine.Activate(gameObject);
		}
		public void SetAsFirstSibling() { SetSibling(0); }
		void SetSibling(int i) {
			List<Transform> list = parentT != null ? parentT.children : null;
			if (list == null) { Engine.MoveRoot(gameObject, i); return; }
			list.Remove(this);
			list.Insert(Math.Min(i, list.Count), this);
		}
		internal IEnumerable<Transform> Subtree() {
			yield return this;
			foreach (Transform c in children.ToList()) foreach (Transform d in c.Subtree()) yield return d;
		}

		public Vector3 position {
			// World position adds only the parents' positions and ignores their rotation and
			// scale, unlike Unity, which composes the full parent transform.
			get { return parentT == null ? localPosition : parentT.position + localPosition; }
			set { localPosition = parentT == null ? value : value - parentT.position; }
		}
		/// <summary>
		/// World rotation is just the local rotation here, with the parents' rotation ignored,
		/// unlike Unity.
		/// </summary>
		public Quaternion rotation { get { return localRotation; } set { localRotation = value; } }
		public Vector3 eulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
		public void Rotate(Vector3 euler) { eulerAngles = eulerAngles + euler; }
		public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z)); }
	}

	[AttributeUsage(AttributeTargets.Class)] public class ExecuteInEditMode : Attribute { }
}

// Stand-in for UnityEngine (Unity 5): object model (Object, GameObject, Component, MonoBehaviour, Transform) and yield types.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum HideFlags { DontSave = 52, HideAndDontSave = 61 }
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class Object
	{
		internal bool destroyed, doomed;
		string _name = "";
		public virtual string name { get { return _name; } set { _name = value; } }
		public HideFlags hideFlags { get; set; }

		static bool Alive(Object o) { return (object)o != null && !o.destroyed; }
		public static bool operator ==(Object a, Object b) { bool x = Alive(a), y = Alive(b); return x && y ? ReferenceEquals(a, b) : x == y; }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return Alive(o); }
		public override bool Equals(object o) { return ReferenceEquals(this, o) || (o == null || o is Object) && this == (Object)o; }
		public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }

		/// <summary>
		/// The rotation argument is ignored here, unlike Unity, which gives the clone that
		/// rotation.
		/// </summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Host.Clone(original, position); }
		public static T Instantiate<T>(T original) where T : Object { return (T)Host.Clone(original, null); }
		public static void Destroy(Object obj) { Host.Destroy(obj, 0); }
		public static void Destroy(Object obj, float t) { Host.Destroy(obj, t); }
		public static void DontDestroyOnLoad(Object target)
		{
			var g = target as GameObject ?? (target as Component)?.gameObject;
			if (g != null) g.keep = true;
		}
		public static Object FindObjectOfType(Type type)
		{
			foreach (var g in Host.live.ToArray())
				if (!g.destroyed && g.activeInHierarchy)
					foreach (var c in g.comps) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}
		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
	}

	public sealed class GameObject : Object
	{
		internal List<Component> comps = new List<Component>();
		internal bool self = true, keep, template;
		internal Func<Transform> build;
		/// <summary>
		/// The tag is a plain field that takes any string, unlike Unity, which throws when a tag
		/// not defined in the project is assigned.
		/// </summary>
		public string tag = "Untagged";

		public GameObject() : this("New Game Object") { }
		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			comps.Add(new Transform { go = this });
			Host.live.Add(this);
			foreach (var t in components) AddComponent(t);
		}
		public Transform transform { get { return (Transform)comps[0]; } }
		public bool activeSelf { get { return self; } }
		public bool activeInHierarchy { get { for (var t = transform; t != null; t = t.par) if (!t.go.self) return false; return true; } }

		public void SetActive(bool value)
		{
			if (self == value || destroyed) return;
			if (!value) { if (activeInHierarchy) Host.Deactivate(this); self = false; }
			else { self = true; if (activeInHierarchy) Host.Activate(this); }
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			if (type == typeof(Transform)) return transform;
			if (type == typeof(RectTransform)) return transform is RectTransform ? transform : transform.ToRect();
			var c = (Component)Activator.CreateInstance(type, true);
			c.go = this;
			comps.Add(c);
			if (!template && activeInHierarchy) Host.Wake(c);
			return c;
		}
		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(Type type)
		{
			foreach (var c in comps) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T GetComponentInChildren<T>()
		{
			var a = GetComponentsInChildren<T>();
			return a.Length > 0 ? a[0] : default(T);
		}
		public T[] GetComponentsInChildren<T>()
		{
			var r = new List<T>();
			Host.Walk(this, g => { foreach (var c in g.comps) if (!c.destroyed && c is T) r.Add((T)(object)c); }, true);
			return r.ToArray();
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			if (!Host.Send(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
				Host.Log("SendMessage " + methodName + " has no receiver!");
		}
		public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			bool any = false;
			for (var t = transform; t != null; t = t.par) any |= Host.Send(t.go, methodName, value);
			if (!any && options == SendMessageOptions.RequireReceiver) Host.Log("SendMessage " + methodName + " has no receiver!");
		}

		public static GameObject Find(string name)
		{
			var parts = name.Trim('/').Split(new[] { '/' }, 2);
			foreach (var g in Host.live.ToArray())
				if (!g.destroyed && g.name == parts[0] && g.activeInHierarchy && (parts.Length == 1 || g.transform.par == null))
				{
					if (parts.Length == 1) return g;
					var t = g.transform.Find(parts[1]);
					if (t != null && t.go.activeInHierarchy) return t.go;
				}
			return null;
		}
	}

	public class Component : Object
	{
		internal GameObject go;
		internal bool awoke;
		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public override string name { get { return go.name; } set { go.name = value; } }
		public T GetComponent<T>() { return go.GetComponent<T>(); }
		public Component GetComponent(Type type) { return go.GetComponent(type); }
		public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { go.SendMessage(methodName, value, options); }
		public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { go.SendMessageUpwards(methodName, value, options); }
	}

	public class Behaviour : Component
	{
		bool _en = true;
		internal bool onEn;
		public bool enabled
		{
			get { return _en; }
			set
			{
				if (_en == value) return;
				_en = value;
				if (destroyed || !awoke) return;
				if (value && go.activeInHierarchy) Host.Wake(this);
				else if (!value && onEn) { onEn = false; Host.Call(this, "OnDisable"); }
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (!go.activeInHierarchy) { Host.Log("Coroutine couldn't be started because the game object '" + name + "' is inactive!"); return null; }
			return Host.StartCo(this, routine);
		}
		public void StopCoroutine(Coroutine routine) { if (routine != null && ReferenceEquals(routine.owner, this)) Host.Stop(routine); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { Host.invokes.Add(new Host.Inv { mb = this, name = methodName, at = Host.T + time, rate = repeatRate }); }
		public void CancelInvoke(string methodName) { Host.invokes.RemoveAll(i => ReferenceEquals(i.mb, this) && i.name == methodName); }
		public static void print(object message) { Debug.Log(message); }
	}

	public class Transform : Component
	{
		internal Transform par;
		internal List<Transform> kids = new List<Transform>();
		public Vector3 localPosition { get; set; }
		public Vector3 localScale { get; set; } = Vector3.one;
		public Vector3 lossyScale { get { return par == null ? localScale : Vector3.Scale(par.lossyScale, localScale); } }
		public Vector3 position
		{
			// No rotation is kept: world position is the parent's position plus the local position
			// scaled by the parent's lossy scale, unlike Unity, which also applies every parent's
			// rotation.
			get { return par == null ? localPosition : par.position + Vector3.Scale(par.lossyScale, localPosition); }
			set { localPosition = par == null ? value : Div(value - par.position, par.lossyScale, localPosition); }
		}
		static float D(float a, float s, float keep) { return s == 0 ? keep : a / s; }
		static Vector3 Div(Vector3 v, Vector3 s, Vector3 keep) { return new Vector3(D(v.x, s.x, keep.x), D(v.y, s.y, keep.y), D(v.z, s.z, keep.z)); }

		public Transform parent { get { return par; } set { SetParent(value, true); } }
		public void SetParent(Transform p, bool worldPositionStays = true)
		{
			if (p != null && p.destroyed) p = null;
			if ((object)p == par) return;
			bool was = go.activeInHierarchy;
			Vector3 wp = position, ws = lossyScale;
			if (was && p != null && !p.go.activeInHierarchy) Host.Deactivate(go);
			if (par != null) par.kids.Remove(this);
			par = p;
			if (p != null) p.kids.Add(this);
			if (worldPositionStays)
			{
				position = wp;
				if (p != null) localScale = Div(ws, p.lossyScale, localScale); else localScale = ws;
			}
			if (!was && go.activeInHierarchy && !go.template) Host.Activate(go);
		}
		public Transform root { get { var t = this; while (t.par != null) t = t.par; return t; } }
		public int childCount { get { return kids.Count; } }
		public Transform GetChild(int index) { return kids[index]; }
		public Transform Find(string name)
		{
			var t = this;
			foreach (var part in name.Split('/'))
			{
				Transform f = null;
				foreach (var k in t.kids) if (k.name == part) { f = k; break; }
				if (f == null) return null;
				t = f;
			}
			return t;
		}
		public Transform FindChild(string name) { return Find(name); }
		public IEnumerator GetEnumerator() { return kids.ToArray().GetEnumerator(); }

		// AddComponent<RectTransform>: the RectTransform takes this Transform's place
		internal RectTransform ToRect()
		{
			var r = new RectTransform { go = go, par = par, kids = kids, localPosition = localPosition, localScale = localScale, awoke = awoke };
			if (par != null) par.kids[par.kids.IndexOf(this)] = r;
			foreach (var k in kids) k.par = r;
			go.comps[0] = r;
			destroyed = true;
			return r;
		}
	}

	public class RectTransform : Transform
	{
		/// <summary>
		/// The anchored position is just the local position's x and y here, unlike Unity, where it
		/// is measured from the anchors and so depends on the anchors, pivot and parent size.
		/// </summary>
		public Vector2 anchoredPosition { get { return localPosition; } set { localPosition = new Vector3(value.x, value.y, localPosition.z); } }
		public Vector3 anchoredPosition3D { set { localPosition = value; } }
		public Vector2 sizeDelta { get; set; }
	}

	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public abstract class CustomYieldInstruction
	{
		public abstract bool keepWaiting { get; }
	}
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal object wait;
		internal Coroutine child;
		internal int frame;
		internal double until;
		internal bool done, eof;
	}
	public class AsyncOperation : YieldInstruction
	{
		internal int level;
		public bool allowSceneActivation { get; set; } = true;
		public bool isDone { get; internal set; }
		/// <summary>
		/// Progress stays at 0.9 until the load is done, unlike Unity, where it climbs from 0 as
		/// the scene loads.
		/// </summary>
		public float progress { get { return isDone ? 1f : 0.9f; } }
	}
}

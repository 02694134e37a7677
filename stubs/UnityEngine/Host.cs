// Stand-in for UnityEngine (Unity 5): the player's part - scenes, prefabs, frame loop, life cycle, coroutines, input for the host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		public static List<string> Logs = new List<string>();
		public static bool Echo = true;
		public static bool QuitRequested;
		public static IEnumerable<GameObject> Objects { get { return live.Where(g => !g.destroyed).ToArray(); } }

		internal class Inv { public MonoBehaviour mb; public string name; public double at; public float rate; }
		internal static List<GameObject> live = new List<GameObject>();
		internal static List<Coroutine> cos = new List<Coroutine>();
		internal static List<Inv> invokes = new List<Inv>();
		internal static List<AsyncOperation> ops = new List<AsyncOperation>();
		static List<KeyValuePair<Object, double>> dq = new List<KeyValuePair<Object, double>>();
		static List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
		static List<Component> pending;
		static int building, phase;
		internal static bool inFrame, loading;
		internal static int pendingLoad = -1;
		internal static double T, UT;
		static HashSet<(BoxCollider2D, BoxCollider2D)> touching = new HashSet<(BoxCollider2D, BoxCollider2D)>();

		public static void Log(string s)
		{
			Logs.Add(s);
			if (Echo) Console.WriteLine(s);
		}
		public static void AddScene(string name, Action build) { scenes.Add(new KeyValuePair<string, Action>(name, build)); }
		internal static int SceneIndex(string name) { return scenes.FindIndex(s => s.Key == name); }
		internal static string SceneName(int i) { return i >= 0 && i < scenes.Count ? scenes[i].Key : ""; }

		public static Transform Prefab(string name, Func<Transform> build)
		{
			var g = new GameObject(name);
			live.Remove(g);
			g.template = true; g.self = false; g.build = build;
			return g.transform;
		}
		public static void Seed(int seed) { Random.rng = new System.Random(seed); }
		public static void PressKey(KeyCode k) { Input.pendKeys.Add(k); }
		public static void PressMouse() { Input.pendMouse = true; }

		public static void Run(float seconds)
		{
			double end = UT + seconds - 1e-6;
			while (UT < end) Step();
		}

		public static void Step()
		{
			// Every frame advances a fixed 1/60 s of unscaled time, while in Unity deltaTime is
			// the measured length of the last frame.
			const float dt = 1f / 60f;
			inFrame = true;
			try
			{
				Time.unscaledDeltaTime = dt; Time.deltaTime = dt * Time.timeScale;
				T += Time.deltaTime; UT += dt; Time.frameCount++;
				Input.keys = Input.pendKeys; Input.pendKeys = new HashSet<KeyCode>();
				Input.mouse = Input.pendMouse; Input.pendMouse = false;
				phase = 2;
				foreach (var b in Behaviours()) if (!b.started && Runs(b)) { b.started = true; Call(b, "Start"); }
				phase = 3; Triggers();
				phase = 4;
				foreach (var b in Behaviours()) if (b.started && Runs(b)) Call(b, "Update");
				phase = 5;
				foreach (var i in invokes.ToArray())
				{
					if (!invokes.Contains(i) || T + 1e-6 < i.at) continue;
					if (i.rate > 0) i.at += i.rate; else invokes.Remove(i);
					if (i.mb.destroyed) invokes.Remove(i); else Call(i.mb, i.name);
				}
				phase = 6;
				foreach (var c in cos.ToArray()) if (!c.done && !c.eof && Ready(c)) Resume(c);
				phase = 7;
				foreach (var b in Behaviours()) if (b.started && Runs(b)) Call(b, "LateUpdate");
				phase = 8;
				foreach (var c in cos.ToArray()) if (!c.done && c.eof && c.frame <= Time.frameCount) Resume(c);
				cos.RemoveAll(c => c.done);
				phase = 9;
				Input.keys = new HashSet<KeyCode>(); Input.mouse = false;
				for (int n = 0; n < 100; n++)
				{
					var due = dq.Where(p => p.Value <= T + 1e-6).ToList();
					if (due.Count == 0) break;
					dq.RemoveAll(p => p.Value <= T + 1e-6);
					foreach (var p in due) DestroyNow(p.Key);
				}
				phase = 10;
				while (pendingLoad >= 0 || ops.Any(o => o.allowSceneActivation))
				{
					if (pendingLoad >= 0) { int l = pendingLoad; pendingLoad = -1; LoadNow(l); continue; }
					var op = ops.First(o => o.allowSceneActivation);
					ops.Remove(op);
					LoadNow(op.level);
					op.isDone = true;
				}
			}
			finally { inFrame = false; phase = 0; }
		}

		public static void Reset()
		{
			foreach (var g in live) { g.destroyed = true; foreach (var c in g.comps) c.destroyed = true; }
			live.Clear(); cos.Clear(); invokes.Clear(); dq.Clear(); ops.Clear(); touching.Clear(); Logs.Clear();
			pending = null; building = 0; pendingLoad = -1; loading = false; QuitRequested = false;
			PlayerPrefs.prefs.Clear();
			Input.keys.Clear(); Input.pendKeys.Clear(); Input.mouse = Input.pendMouse = false;
			T = UT = 0; Time.timeScale = 1; Time.deltaTime = Time.unscaledDeltaTime = 0; Time.frameCount = 0;
			Application.loadedLevel = -1; QualitySettings.level = 3; AudioListener.volume = 1;
		}

		// ---- life cycle ----
		static bool Runs(MonoBehaviour b) { return !b.destroyed && b.enabled && b.awoke && b.go.activeInHierarchy && !Doomed(b); }
		static bool Doomed(Component c)
		{
			if (c.doomed) return true;
			for (var t = c.transform; t != null; t = t.par) if (t.go.doomed) return true;
			return false;
		}
		static List<MonoBehaviour> Behaviours()
		{
			var r = new List<MonoBehaviour>();
			foreach (var g in live.ToArray())
				if (!g.destroyed && g.activeInHierarchy)
					foreach (var c in g.comps) if (c is MonoBehaviour m && !m.destroyed) r.Add(m);
			return r;
		}
		internal static void Walk(GameObject g, Action<GameObject> f, bool activeOnly)
		{
			f(g);
			foreach (var k in g.transform.kids.ToArray()) if (!activeOnly || k.go.self) Walk(k.go, f, activeOnly);
		}
		internal static void Build(Action a)
		{
			var saved = pending;
			pending = new List<Component>();
			building++;
			try { a(); }
			finally
			{
				building--;
				var mine = pending;
				pending = saved;
				if (building > 0) saved.AddRange(mine);
				else foreach (var c in mine) Wake(c);
			}
		}
		internal static void Wake(Component c)
		{
			if (building > 0) { pending.Add(c); return; }
			if (c.destroyed || c.go.template || !c.go.activeInHierarchy) return;
			if (!c.awoke) { c.awoke = true; Call(c, "Awake"); }
			var b = c as Behaviour;
			if (b != null && b.enabled && !b.onEn && !b.destroyed && b.go.activeInHierarchy) { b.onEn = true; Call(b, "OnEnable"); }
		}
		internal static void Activate(GameObject g) { Walk(g, x => { foreach (var c in x.comps.ToArray()) Wake(c); }, true); }
		internal static void Deactivate(GameObject g)
		{
			var set = new HashSet<GameObject>();
			Walk(g, x =>
			{
				set.Add(x);
				foreach (var c in x.comps.ToArray()) if (c is Behaviour b && b.onEn) { b.onEn = false; Call(b, "OnDisable"); }
			}, true);
			foreach (var c in cos) if (set.Contains(c.owner.go)) Stop(c);
		}

		// ---- messages ----
		static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static MethodInfo Find(Type t, string n)
		{
			MethodInfo m;
			if (methods.TryGetValue((t, n), out m)) return m;
			for (var x = t; m == null && x != null && x != typeof(MonoBehaviour); x = x.BaseType)
				foreach (var mi in x.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (mi.Name == n && !mi.IsGenericMethodDefinition && mi.GetParameters().Length <= 1) { m = mi; break; }
			return methods[(t, n)] = m;
		}
		internal static bool Call(Component c, string n, object arg = null)
		{
			if (!(c is MonoBehaviour)) return false;
			var m = Find(c.GetType(), n);
			if (m == null) return false;
			var ps = m.GetParameters();
			object[] a = null;
			if (ps.Length == 1)
			{
				var pt = ps[0].ParameterType;
				if (arg != null && !pt.IsInstanceOfType(arg)) { Log("Failed to call function " + n + " of class " + c.GetType().Name + ": wrong parameter type"); return true; }
				a = new[] { arg ?? (pt.IsValueType ? Activator.CreateInstance(pt) : null) };
			}
			try
			{
				var r = m.Invoke(c, a);
				if (r is IEnumerator e && c.go.activeInHierarchy) StartCo((MonoBehaviour)c, e);
			}
			catch (TargetInvocationException e) { LogEx(e.InnerException); }
			return true;
		}
		internal static bool Send(GameObject g, string n, object arg)
		{
			if (g.destroyed || !g.activeInHierarchy) return false;
			bool any = false;
			foreach (var c in g.comps.ToArray()) if (!c.destroyed) any |= Call(c, n, arg);
			return any;
		}
		static void LogEx(Exception e) { Log("Exception: " + e); }

		// ---- coroutines ----
		internal static Coroutine StartCo(MonoBehaviour owner, IEnumerator e)
		{
			var c = new Coroutine { owner = owner, routine = e };
			cos.Add(c);
			Resume(c);
			return c;
		}
		internal static void Stop(Coroutine c)
		{
			c.done = true;
			if (c.child != null && c.wait is IEnumerator) Stop(c.child);
		}
		static bool Ready(Coroutine c)
		{
			if (c.owner.destroyed || !c.owner.go.activeInHierarchy) { Stop(c); return false; }
			if (Time.frameCount < c.frame) return false;
			var w = c.wait;
			if (w is WaitForSeconds) return T + 1e-5 >= c.until;
			if (c.child != null) return c.child.done;
			if (w is AsyncOperation op) return op.isDone;
			if (w is CustomYieldInstruction y)
			{
				try { return !y.keepWaiting; } catch (Exception e) { LogEx(e); Stop(c); return false; }
			}
			return true;
		}
		static void Resume(Coroutine c)
		{
			bool more;
			try { more = c.routine.MoveNext(); }
			catch (Exception e) { LogEx(e); more = false; }
			if (!more || c.done) { c.done = true; return; }
			var w = c.wait = c.routine.Current;
			c.child = null; c.eof = false;
			c.frame = Time.frameCount + 1;
			if (w is WaitForSeconds s) c.until = T + s.seconds;
			else if (w is WaitForEndOfFrame) { c.eof = true; if (inFrame && phase < 8) c.frame = Time.frameCount; }
			else if (w is Coroutine k) c.child = k;
			else if (w is IEnumerator e && !(w is CustomYieldInstruction)) c.child = StartCo(c.owner, e);
		}

		// ---- objects ----
		internal static Object Clone(Object o, Vector3? pos)
		{
			var g = o as GameObject ?? (o as Component)?.go;
			if (g == null || !g.template) throw new NotSupportedException("Instantiate works on Host.Prefab templates only");
			Transform root = null;
			// Unity's Instantiate copies any object, but here the template's build delegate runs
			// again, so the clone's state is what build makes and not a copy of the template.
			Build(() =>
			{
				root = g.build();
				root.name = g.name + "(Clone)";
				if (pos != null) root.position = pos.Value;
			});
			if (o is GameObject) return root.gameObject;
			if (o is Transform) return root;
			return root.GetComponent(o.GetType());
		}
		internal static void Destroy(Object o, float t)
		{
			if (o == null) return;
			if (t <= 0) { o.doomed = true; dq.Add(new KeyValuePair<Object, double>(o, double.NegativeInfinity)); }
			else dq.Add(new KeyValuePair<Object, double>(o, T + t));
		}
		internal static void DestroyNow(Object o)
		{
			if (o == null) return;
			if (o is Transform tr) o = tr.go;
			if (o is GameObject g)
			{
				if (g.destroyed) return;
				if (g.activeInHierarchy) Deactivate(g);
				var all = new List<GameObject>();
				Walk(g, all.Add, false);
				foreach (var x in all)
					foreach (var c in x.comps.ToArray()) if (c.awoke && !c.destroyed) Call(c, "OnDestroy");
				foreach (var x in all) { x.destroyed = true; foreach (var c in x.comps) c.destroyed = true; live.Remove(x); }
				var p = g.transform.par;
				if (p != null) p.kids.Remove(g.transform);
				Unhook();
			}
			else if (o is Component c)
			{
				if (c.destroyed) return;
				if (c is Behaviour b && b.onEn) { b.onEn = false; Call(b, "OnDisable"); }
				if (c.awoke) Call(c, "OnDestroy");
				c.destroyed = true;
				c.go.comps.Remove(c);
				Unhook();
			}
			else o.destroyed = true;
		}
		static void Unhook()
		{
			foreach (var c in cos) if (c.owner.destroyed) c.done = true;
			invokes.RemoveAll(i => i.mb.destroyed);
		}

		// ---- scenes ----
		internal static void LoadLevel(int index)
		{
			if (index < 0 || index >= scenes.Count) { Log("Level " + index + " couldn't be loaded because it has not been added to the build settings."); return; }
			if (inFrame || loading) pendingLoad = index;
			else LoadNow(index);
		}
		static void LoadNow(int index)
		{
			loading = true;
			try
			{
				foreach (var g in live.ToArray())
					if (!g.destroyed && g.transform.par == null && !g.keep && (g.hideFlags & HideFlags.DontSave) == 0) DestroyNow(g);
				dq.RemoveAll(p => p.Key.destroyed);
				Application.loadedLevel = index;
				Build(scenes[index].Value);
				foreach (var g in live.ToArray())
					if (!g.destroyed && g.activeInHierarchy)
						foreach (var c in g.comps.ToArray()) if (!c.destroyed) Call(c, "OnLevelWasLoaded", index);
			}
			finally { loading = false; }
			if (!inFrame && pendingLoad >= 0) { int l = pendingLoad; pendingLoad = -1; LoadNow(l); }
		}

		// ---- 2D triggers ----
		static void Triggers()
		{
			var cols = new List<BoxCollider2D>();
			foreach (var g in live.ToArray())
				if (!g.destroyed && g.activeInHierarchy)
					foreach (var c in g.comps) if (c is BoxCollider2D b && b.enabled && !b.destroyed) cols.Add(b);
			var now = new HashSet<(BoxCollider2D, BoxCollider2D)>();
			var enter = new List<(BoxCollider2D, BoxCollider2D)>();
			// Any two enabled box colliders on different objects that overlap get OnTriggerEnter2D
			// once, when the overlap starts. Unity also needs one of them to be a trigger and a
			// Rigidbody2D to be involved, and it sends Stay and Exit messages as well.
			for (int i = 0; i < cols.Count; i++)
				for (int j = i + 1; j < cols.Count; j++)
				{
					var a = cols[i]; var b = cols[j];
					if (a.go == b.go) continue;
					Bounds x = a.bounds, y = b.bounds;
					if (x.min.x > y.max.x || y.min.x > x.max.x || x.min.y > y.max.y || y.min.y > x.max.y) continue;
					now.Add((a, b));
					if (!touching.Contains((a, b)) && !touching.Contains((b, a))) enter.Add((a, b));
				}
			touching = now;
			foreach (var (a, b) in enter)
			{
				if (!a.destroyed && !b.destroyed) Send(a.go, "OnTriggerEnter2D", b);
				if (!a.destroyed && !b.destroyed) Send(b.go, "OnTriggerEnter2D", a);
			}
		}
	}
}

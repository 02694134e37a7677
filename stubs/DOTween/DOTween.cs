// Stand-in for DOTween (DG.Tweening): tweens, sequences and their settings, run each frame by a hidden runner.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
	public delegate void TweenCallback();
	/// <summary>
	/// DOTween has many more eases and a third loop type, Incremental; this stub offers only these.
	/// </summary>
	public enum Ease { Linear, InSine, OutSine, OutQuad, InBack, OutBack }
	public enum LoopType { Restart, Yoyo }

	public class Tween
	{
		internal Object target; internal bool hasTarget;
		internal float duration, delay, elapsed, delayLeft;
		internal int loops = 1, done;
		internal LoopType loopType;
		internal Ease ease = Ease.OutQuad; // DOTween's default ease
		internal bool relative, unscaled, started, alive = true, completed;
		internal TweenCallback onComplete;
		internal System.Action capture, from; // capture start/end values; From() swap
		internal System.Action<float> apply;  // set the value at eased progress
		internal List<KeyValuePair<float, TweenCallback>> calls; // Sequence callbacks
		internal int fired;

		internal void Step(float dt)
		{
			if (hasTarget && target == null) { alive = false; return; }
			if (delayLeft > 0) { delayLeft -= dt; if (delayLeft > 0) return; dt = -delayLeft; delayLeft = 0; }
			if (!started) { started = true; if (capture != null) capture(); }
			elapsed += dt;
			for (;;)
			{
				if (calls != null)
					while (fired < calls.Count && calls[fired].Key <= elapsed) { calls[fired++].Value(); if (!alive) return; }
				float p = duration > 0 ? System.Math.Min(elapsed / duration, 1f) : 1f;
				Set(p);
				if (p < 1f) return;
				done++;
				if (loops >= 0 && done >= loops) { Complete(); return; }
				elapsed -= duration; fired = 0;
				if (duration <= 0) return;
			}
		}

		internal void Set(float p)
		{
			if (loopType == LoopType.Yoyo && done % 2 == 1) p = 1f - p;
			if (apply != null) apply(Eval(ease, p));
		}

		internal void Complete() { completed = true; alive = false; if (onComplete != null) onComplete(); }

		internal void Restart(bool withDelay)
		{
			elapsed = 0; done = 0; fired = 0; alive = true; completed = false;
			delayLeft = withDelay ? delay : 0;
			if (started) Set(0);
			if (!DOTween.all.Contains(this)) DOTween.Add(this);
		}

		static float Eval(Ease e, float p)
		{
			const float s = 1.70158f, h = (float)System.Math.PI / 2;
			switch (e)
			{
				case Ease.Linear: return p;
				case Ease.InSine: return 1f - (float)System.Math.Cos(p * h);
				case Ease.OutSine: return (float)System.Math.Sin(p * h);
				case Ease.InBack: return p * p * ((s + 1) * p - s);
				case Ease.OutBack: p -= 1; return p * p * ((s + 1) * p + s) + 1;
				default: return p * (2 - p); // OutQuad
			}
		}

		public CustomYieldInstruction WaitForCompletion() { return new WaitTween(this); }

		class WaitTween : CustomYieldInstruction
		{
			readonly Tween t;
			public WaitTween(Tween t) { this.t = t; }
			public override bool keepWaiting { get { return t.alive && !t.completed && DOTween.runner != null; } }
		}
	}

	public class Tweener : Tween { }

	public class Sequence : Tween { }

	public static class DOTween
	{
		internal static DOTweenRunner runner;
		internal static List<Tween> all = new List<Tween>();

		public static Sequence Sequence() { var s = new Sequence(); s.ease = Ease.Linear; s.calls = new List<KeyValuePair<float, TweenCallback>>(); return Add(s); }

		internal static T Add<T>(T t) where T : Tween
		{
			if (runner == null)
			{
				all.Clear();
				var go = new GameObject("[DOTween]");
				go.hideFlags = HideFlags.HideAndDontSave;
				Object.DontDestroyOnLoad(go);
				runner = go.AddComponent<DOTweenRunner>();
			}
			all.Add(t);
			return t;
		}

		// Makes a tween of a value held as floats (so one lerp serves float, vectors and colours).
		internal static T To<T>(T tw, Object target, System.Func<float[]> get, System.Action<float[]> set, float[] end, float dur,
			System.Action<float[], float> mod = null) where T : Tween
		{
			float[] a = null, b = null;
			tw.target = target; tw.hasTarget = target != null; tw.duration = dur;
			tw.capture = () => {
				if (a != null) return;
				a = get(); b = (float[])end.Clone();
				if (tw.relative) for (int i = 0; i < b.Length; i++) b[i] += a[i];
			};
			tw.from = () => { tw.capture(); var x = a; a = b; b = x; set(a); };
			tw.apply = f => {
				var v = new float[a.Length];
				for (int i = 0; i < v.Length; i++) v[i] = a[i] + (b[i] - a[i]) * f;
				if (mod != null) mod(v, f);
				set(v);
			};
			return Add(tw);
		}
	}

	class DOTweenRunner : MonoBehaviour
	{
		void Update()
		{
			foreach (var t in DOTween.all.ToArray())
				if (t.alive) t.Step(t.unscaled ? Time.unscaledDeltaTime : Time.deltaTime);
			DOTween.all.RemoveAll(t => !t.alive);
		}
	}

	public static class TweenSettingsExtensions
	{
		public static T SetEase<T>(this T t, Ease e) where T : Tween { t.ease = e; return t; }
		public static T SetDelay<T>(this T t, float d) where T : Tween { t.delay = t.delayLeft = d; return t; }
		public static T SetLoops<T>(this T t, int loops, LoopType type = LoopType.Restart) where T : Tween { t.loops = loops; t.loopType = type; return t; }
		public static T SetRelative<T>(this T t) where T : Tween { t.relative = true; return t; }
		public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { t.unscaled = isIndependentUpdate; return t; }
		public static T OnComplete<T>(this T t, TweenCallback cb) where T : Tween { t.onComplete = cb; return t; }
		// Jumps to the given value at once and tweens back to the current one.
		public static T From<T>(this T t) where T : Tweener { if (t.from != null) t.from(); return t; }

		/// <summary>
		/// Sequences here hold only intervals and callbacks; DOTween's Append, Join and Insert of
		/// tweens are absent.
		/// </summary>
		public static Sequence AppendInterval(this Sequence s, float interval) { s.duration += interval; return s; }
		public static Sequence AppendCallback(this Sequence s, TweenCallback cb) { s.calls.Add(new KeyValuePair<float, TweenCallback>(s.duration, cb)); return s; }

		public static void Kill(this Tween t, bool complete = false)
		{
			if (!t.alive) return;
			if (complete) { if (t.capture != null) t.capture(); t.Set(1); t.Complete(); }
			t.alive = false;
		}
	}
}

// Stand-in for DOTween (DG.Tweening): the DO* shortcuts on transforms, cameras, fades and colours, DOKill, DORestart.
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
	public static class ShortcutExtensions
	{
		static float[] F(float x) { return new[] { x }; }
		static float[] F(Vector3 v) { return new[] { v.x, v.y, v.z }; }
		static float[] F(Color c) { return new[] { c.r, c.g, c.b, c.a }; }
		static Vector3 V(float[] v) { return new Vector3(v[0], v[1], v[2]); }
		static Color C(float[] v) { return new Color(v[0], v[1], v[2], v[3]); }
		static Color A(Color c, float a) { c.a = a; return c; }

		static Tweener To(Object target, System.Func<float[]> get, System.Action<float[]> set, float[] end, float d)
		{
			return DOTween.To(new Tweener(), target, get, set, end, d);
		}

		public static Tweener DOScale(this Transform t, float end, float d) { return t.DOScale(new Vector3(end, end, end), d); }
		public static Tweener DOScale(this Transform t, Vector3 end, float d) { return To(t, () => F(t.localScale), v => t.localScale = V(v), F(end), d); }
		/// <summary>
		/// snapping is ignored here; in DOTween it rounds the tweened values to whole numbers.
		/// </summary>
		public static Tweener DOMove(this Transform t, Vector3 end, float d, bool snapping = false) { return To(t, () => F(t.position), v => t.position = V(v), F(end), d); }
		public static Tweener DOMoveY(this Transform t, float end, float d)
		{
			return To(t, () => F(t.position.y), v => { var p = t.position; p.y = v[0]; t.position = p; }, F(end), d);
		}
		public static Tweener DOLocalMoveX(this Transform t, float end, float d, bool snapping = false)
		{
			return To(t, () => F(t.localPosition.x), v => { var p = t.localPosition; p.x = v[0]; t.localPosition = p; }, F(end), d);
		}
		public static Tweener DOLocalMoveY(this Transform t, float end, float d, bool snapping = false)
		{
			return To(t, () => F(t.localPosition.y), v => { var p = t.localPosition; p.y = v[0]; t.localPosition = p; }, F(end), d);
		}
		// numJumps arcs of height jumpPower (in local y) on the way to end.
		public static Sequence DOLocalJump(this Transform t, Vector3 end, float jumpPower, int numJumps, float d)
		{
			var s = new Sequence();
			s.ease = Ease.Linear;
			int n = System.Math.Max(1, numJumps);
			return DOTween.To(s, t, () => F(t.localPosition), v => t.localPosition = V(v), F(end), d,
				(v, f) => { float k = f * n % 1f; v[1] += jumpPower * 4f * k * (1f - k); });
		}
		public static Tweener DOAnchorPos(this RectTransform t, Vector2 end, float d, bool snapping = false)
		{
			return To(t, () => new[] { t.anchoredPosition.x, t.anchoredPosition.y }, v => t.anchoredPosition = new Vector2(v[0], v[1]), new[] { end.x, end.y }, d);
		}

		public static Tweener DOFade(this CanvasGroup g, float end, float d) { return To(g, () => F(g.alpha), v => g.alpha = v[0], F(end), d); }
		public static Tweener DOFade(this Graphic g, float end, float d) { return To(g, () => F(g.color.a), v => g.color = A(g.color, v[0]), F(end), d); }
		public static Tweener DOColor(this SpriteRenderer r, Color end, float d) { return To(r, () => F(r.color), v => r.color = C(v), F(end), d); }
		public static Tweener DOFade(this tk2dBaseSprite s, float end, float d) { return To(s, () => F(s.color.a), v => s.color = A(s.color, v[0]), F(end), d); }
		public static Tweener DOColor(this tk2dBaseSprite s, Color end, float d) { return To(s, () => F(s.color), v => s.color = C(v), F(end), d); }

		public static Tweener DOOrthoSize(this Camera c, float end, float d) { return To(c, () => F(c.orthographicSize), v => c.orthographicSize = v[0], F(end), d); }
		// Random offsets (x, y) shrinking to nothing, ending where it started.
		public static Tweener DOShakePosition(this Camera c, float d, float strength = 3f, int vibrato = 10, float randomness = 90f)
		{
			// vibrato and randomness are ignored; DOTween uses them to shape the shake.
			Transform t = c.transform;
			Vector3 start = Vector3.zero;
			var tw = new Tweener();
			tw.ease = Ease.Linear; tw.target = c; tw.hasTarget = true; tw.duration = d;
			tw.capture = () => start = t.position;
			tw.apply = f => {
				float k = f >= 1f ? 0f : strength * (1f - f);
				t.position = new Vector3(start.x + Random.Range(-k, k), start.y + Random.Range(-k, k), start.z);
			};
			return DOTween.Add(tw);
		}

		// Kills the tweens of this target; returns how many.
		public static int DOKill(this Component target, bool complete = false)
		{
			int n = 0;
			foreach (var t in DOTween.all.ToArray())
				if (t.alive && ReferenceEquals(t.target, target)) { t.Kill(complete); n++; }
			return n;
		}

		// Rewinds the tweens of this target to their start and plays them again.
		public static int DORestart(this Component target, bool includeDelay = true)
		{
			int n = 0;
			foreach (var t in DOTween.all.ToArray())
				if (t.alive && ReferenceEquals(t.target, target)) { t.Restart(includeDelay); n++; }
			return n;
		}
	}
}

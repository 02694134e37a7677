using UnityEngine;
using UnityEngine.UI;
using System.IO;
using System.Collections.Generic;

// Small helpers and extension methods used across the scripts.
public static class ROHelper {
	// An image from StreamingAssets; a blank 2x2 texture when the file is missing.
	public static Texture2D LoadPNG (string fileName) {
		string path = Path.Combine (Application.streamingAssetsPath, fileName);
		Texture2D tex = new Texture2D (2, 2);
		if (File.Exists (path)) {
			tex.LoadImage (File.ReadAllBytes (path));
		} else {
			Debug.LogWarning ("no image " + path);
		}
		return tex;
	}

	public static Sprite MCreateSprite (Texture2D tex) {
		return Sprite.Create (tex, new Rect (0, 0, tex.width, tex.height), new Vector2 (0.5f, 0.5f));
	}

	// What an orthographic camera sees, in world units (z size 0); null means Camera.main.
	public static Bounds ViewPortInCamWorldBounds (Camera cam) {
		if (cam == null) {
			cam = Camera.main;
		}
		float h = cam.orthographicSize * 2f;
		Vector3 p = cam.transform.position;
		return new Bounds (new Vector3 (p.x, p.y, 0), new Vector3 (h * cam.aspect, h, 0));
	}

	public static Rect Rect (Bounds b) {
		return new Rect (b.min.x, b.min.y, b.size.x, b.size.y);
	}

	public static void DebugDrawRect (Rect r, Color color, float duration) {
		Vector3 a = new Vector3 (r.min.x, r.min.y, 0);
		Vector3 b = new Vector3 (r.max.x, r.min.y, 0);
		Vector3 c = new Vector3 (r.max.x, r.max.y, 0);
		Vector3 d = new Vector3 (r.min.x, r.max.y, 0);
		Debug.DrawLine (a, b, color, duration);
		Debug.DrawLine (b, c, color, duration);
		Debug.DrawLine (c, d, color, duration);
		Debug.DrawLine (d, a, color, duration);
	}

	public static void PlayClipAtPoint (AudioClip clip, Vector3 pos, float volume) {
		if (clip != null) {
			AudioSource.PlayClipAtPoint (clip, pos, volume);
		}
	}

	// Fisher-Yates in place; returns the same list.
	public static List<T> Shuffle<T> (this List<T> list) {
		for (int i = list.Count - 1; i > 0; i--) {
			int j = Random.Range (0, i + 1);
			T t = list [i];
			list [i] = list [j];
			list [j] = t;
		}
		return list;
	}

	public static bool FloatsNearValue (this float f, float value, float range) {
		return Mathf.Abs (f - value) <= range;
	}

	public static void SetPositionZ (this Transform t, float z) {
		Vector3 p = t.position;
		p.z = z;
		t.position = p;
	}

	public static void SetGraphicAlpha (this Graphic g, float alpha) {
		Color c = g.color;
		c.a = alpha;
		g.color = c;
	}

	// Shrinks a menu on screens narrower than the 9:16 design so it still fits.
	public static void ScaleByScreenRatio (this Transform t) {
		float r = ((float)Screen.width / Screen.height) / (9f / 16f);
		float s = Mathf.Min (1f, r);
		t.localScale = new Vector3 (s, s, 1f);
	}
}

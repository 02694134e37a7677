using UnityEngine;
using System.Collections.Generic;

// A row of paddles (the children) moving sideways and wrapping round the view.
public class KTPipelineController : MonoBehaviour {
	public float speedPerSecond = 0;
	public bool toRight = true;

	List<Transform> paddles;
	List<Vector3> firstPositions;
	float spacing;

	void Init () {
		if (paddles != null) {
			return;
		}
		paddles = new List<Transform> ();
		for (int i = 0; i < transform.childCount; i++) {
			if (transform.GetChild (i).GetComponent<MeshRenderer> () != null) {
				paddles.Add (transform.GetChild (i));
			}
		}
		paddles.Sort ((a, b) => a.localPosition.x.CompareTo (b.localPosition.x));
		firstPositions = new List<Vector3> ();
		foreach (Transform p in paddles) {
			firstPositions.Add (p.localPosition);
		}
		int n = paddles.Count;
		if (n > 1) {
			spacing = (firstPositions [n - 1].x - firstPositions [0].x) / (n - 1);
		} else if (n == 1) {
			spacing = ROHelper.ViewPortInCamWorldBounds (null).size.x + Width (paddles [0]);
		}
	}

	float Width (Transform p) {
		return p.GetComponent<MeshRenderer> ().bounds.size.x;
	}

	float Dir () {
		return toRight ? 1f : -1f;
	}

	void Update () {
		Init ();
		if (speedPerSecond == 0 || paddles.Count == 0) {
			return;
		}
		float dx = speedPerSecond * Time.deltaTime * Dir ();
		foreach (Transform p in paddles) {
			Vector3 pos = p.position;
			pos.x += dx;
			p.position = pos;
		}
		Wrap ();
	}

	// A paddle fully past the edge it moves to goes behind the last paddle at the other end.
	void Wrap () {
		Bounds view = ROHelper.ViewPortInCamWorldBounds (null);
		foreach (Transform p in paddles) {
			Bounds b = p.GetComponent<MeshRenderer> ().bounds;
			bool isOut = toRight ? b.min.x > view.max.x : b.max.x < view.min.x;
			if (!isOut) {
				continue;
			}
			float end = p.position.x;
			foreach (Transform o in paddles) {
				end = toRight ? Mathf.Min (end, o.position.x) : Mathf.Max (end, o.position.x);
			}
			Vector3 pos = p.position;
			pos.x = end - spacing * Dir ();
			p.position = pos;
		}
	}

	// Lays the paddles out evenly from the first one's first position.
	public void ResetPaddles () {
		Init ();
		for (int i = 0; i < paddles.Count; i++) {
			Vector3 lp = firstPositions [i];
			lp.x = firstPositions [0].x + spacing * i;
			paddles [i].localPosition = lp;
		}
	}

	// Shifts the row so the paddle nearest the view's centre sits at the centre x.
	public void RearrangeExitingMiddleToCenter () {
		Init ();
		float cx = ROHelper.ViewPortInCamWorldBounds (null).center.x;
		Transform mid = FindNearestPaddleByWorldPosition (new Vector3 (cx, transform.position.y, 0), 0);
		if (mid == null) {
			return;
		}
		float dx = cx - mid.position.x;
		foreach (Transform p in paddles) {
			Vector3 pos = p.position;
			pos.x += dx;
			p.position = pos;
		}
	}

	// Where the row will be `time` seconds ahead.
	float Ahead (float time) {
		return speedPerSecond * time * Dir ();
	}

	public Transform FindNearestPaddleByWorldPosition (Vector3 pos, float time) {
		Init ();
		Transform best = null;
		float bestDis = Mathf.Infinity;
		float ahead = Ahead (time);
		foreach (Transform p in paddles) {
			Vector2 pp = new Vector2 (p.position.x + ahead, p.position.y);
			float d = Vector2.Distance (pp, new Vector2 (pos.x, pos.y));
			if (d < bestDis) {
				bestDis = d;
				best = p;
			}
		}
		return best;
	}

	// The paddle overlapping rect most in x, `time` seconds ahead; null when none overlaps.
	public Transform FindOverlappedPaddleByRect (Rect rect, float time) {
		Init ();
		Transform best = null;
		float bestOverlap = 0;
		float ahead = Ahead (time);
		foreach (Transform p in paddles) {
			Rect r = ROHelper.Rect (p.GetComponent<MeshRenderer> ().bounds);
			r.x += ahead;
			if (r.min.x < rect.max.x && r.max.x > rect.min.x && r.min.y < rect.max.y && r.max.y > rect.min.y) {
				float overlap = Mathf.Min (r.max.x, rect.max.x) - Mathf.Max (r.min.x, rect.min.x);
				if (overlap > bestOverlap) {
					bestOverlap = overlap;
					best = p;
				}
			}
		}
		return best;
	}
}

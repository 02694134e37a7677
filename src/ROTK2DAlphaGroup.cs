using UnityEngine;

// Gives every tk2d sprite and text mesh under this object the same alpha.
public class ROTK2DAlphaGroup : MonoBehaviour {
	public float alpha = 1f;

	void Update () {
		Apply (transform);
	}

	void Apply (Transform t) {
		tk2dBaseSprite sp = t.GetComponent<tk2dBaseSprite> ();
		if (sp != null) {
			Color c = sp.color;
			c.a = alpha;
			sp.color = c;
		}
		tk2dTextMesh tm = t.GetComponent<tk2dTextMesh> ();
		if (tm != null) {
			Color c = tm.color;
			c.a = alpha;
			tm.color = c;
		}
		for (int i = 0; i < t.childCount; i++) {
			Apply (t.GetChild (i));
		}
	}
}

using UnityEngine;

// Keeps the game camera's first size, so the jump zoom can return to it.
public class RKGameCamera : MonoBehaviour {
	public float originalOrthSize;

	void Awake () {
		originalOrthSize = GetComponent<Camera> ().orthographicSize;
	}
}

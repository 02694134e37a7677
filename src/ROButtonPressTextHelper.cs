using UnityEngine;

// Moves a button's label down while it shows as pressed.
public class ROButtonPressTextHelper : MonoBehaviour {
	public Transform text;
	public float pressedOffset = 8f;

	Vector3 originalPos;
	bool hasOriginal = false;

	void Awake () {
		Keep ();
	}

	/// <summary>
	/// Rest position is taken only once, even when text is set after Awake, so presses never stack
	/// the offset.
	/// </summary>
	void Keep () {
		if (!hasOriginal && text != null) {
			originalPos = text.localPosition;
			hasOriginal = true;
		}
	}

	public void MoveTextToPressed () {
		Keep ();
		if (text != null) {
			text.localPosition = originalPos - new Vector3 (0, pressedOffset, 0);
		}
	}

	public void MoveTextToNotPressed () {
		Keep ();
		if (text != null) {
			text.localPosition = originalPos;
		}
	}
}

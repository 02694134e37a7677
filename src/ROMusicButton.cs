using UnityEngine;
using UnityEngine.UI;

// The music on/off button of the settings page.
public class ROMusicButton : MonoBehaviour {
	public const string NOTIFICATION_STRING = "MusicSettingChanged";
	public Sprite onSprite;
	public Sprite offSprite;

	void Start () {
		UpdateSprite ();
	}

	public void ButtonTapped () {
		// A missing key counts as on; each tap flips between 0 and 1.
		bool off = PlayerPrefs.GetInt (RKLogicManager.USER_MUSIC_OFF, 0) == 1;
		PlayerPrefs.SetInt (RKLogicManager.USER_MUSIC_OFF, off ? 0 : 1);
		// Posted after the write, so listeners read the new value.
		NotificationCenter.DefaultCenter.PostNotification (this, NOTIFICATION_STRING);
		UpdateSprite ();
	}

	void UpdateSprite () {
		Button b = GetComponent<Button> ();
		if (b != null && b.image != null) {
			b.image.sprite = PlayerPrefs.GetInt (RKLogicManager.USER_MUSIC_OFF, 0) == 1 ? offSprite : onSprite;
		}
	}
}

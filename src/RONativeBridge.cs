using UnityEngine;

// Hands calls on to the native side of the phone.
public class RONativeBridge : MonoBehaviour {
	static RONativeBridge _instance;

	public static RONativeBridge Instance {
		get {
			if (_instance == null) {
				_instance = FindObjectOfType (typeof(RONativeBridge)) as RONativeBridge;
			}
			if (_instance == null) {
				_instance = new GameObject ("RONativeBridge").AddComponent<RONativeBridge> ();
			}
			return _instance;
		}
	}

	void Awake () {
		// The first bridge found or made stays the instance; a later one never replaces it.
		if (_instance == null) {
			_instance = this;
		}
	}

	public void CallFromUnity (string method, string param) {
		TorsaVo.ZSDKAndroid.ExecuteStatic ("RONativeBridge", method, param);
	}
}

using UnityEngine;

// A background swimmer; KTCcdGenerator moves it.
public class KTCCd : MonoBehaviour {
	public bool directionToRight = true;
	public float speedPerSec = 1f;
}

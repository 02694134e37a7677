using UnityEngine;

// Marks a menu that is scaled to the screen ratio when shown (see ROWindowsHelper).
public class ROLayoutAdjuster : MonoBehaviour {
}

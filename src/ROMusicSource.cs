using UnityEngine;

// The music player, kept across scene loads so the track goes on.
public class ROMusicSource : PersistentSingleton<ROMusicSource> {
	public AudioSource audioSource;

	public override void Awake () {
		base.Awake ();
		if (audioSource == null) {
			audioSource = GetComponent<AudioSource> ();
		}
		if (audioSource == null) {
			audioSource = gameObject.AddComponent<AudioSource> ();
		}
	}
}

using UnityEngine;

// The cat. KTGameController moves it; here it only notices a raised spike.
public class KTHero : MonoBehaviour {
	public bool isJumping = false;
	public tk2dSprite visual;
	public ParticleSystem smokeParticle;
	public Transform[] particleEffects;
	public Transform dropWaterWavePrefab;

	bool hitSpike = false;

	// A spike collider is enabled only while raised: a bomb-field slot or a placed bomb.
	void OnTriggerEnter2D (Collider2D other) {
		KTGameController gc = KTGameController.Instance;
		if (hitSpike || gc == null || !other.enabled) {
			return;
		}
		Transform t = other.transform;
		if ((gc.bombField != null && t.parent == gc.bombField) || gc.currentBombs.Contains (t)) {
			hitSpike = true;
			gc.StartCoroutine (gc.IEHeroSpikeAndDie (t));
		}
	}
}

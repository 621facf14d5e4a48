using UnityEngine;

public class BlockExplosionDeSpawner : MonoBehaviour {

	private ParticleSystem particleSystem;
	
	// Use this for initialization
	void Start () {
		particleSystem = GetComponent<ParticleSystem>();
	}
	
	// Update is called once per frame
	void Update () {
		// Returns the explosion to the pool once all particles are gone.
		if (!particleSystem.IsAlive()) {
			PoolManager.Instance.DespawnObject(gameObject);
		}
	}
}

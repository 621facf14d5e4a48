using UnityEngine;

public class ParticleAutoDestroy : MonoBehaviour {
	private ParticleSystem particleSystem;

	// Use this for initialization
	void Start () {
		particleSystem = GetComponent<ParticleSystem>();
	}
	
	// Update is called once per frame
	void Update () {
		// The object goes back to the pool once every particle has finished; it must have been
		// spawned through PoolManager.
		if(!particleSystem.IsAlive())
		{
			PoolManager.Instance.DespawnObject(gameObject);
		}
	}
}

using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Pools of inactive copies, one per prefab name, for the objects the run spawns and despawns
/// all the time. A pooled copy is free while it is inactive.
/// </summary>
public class PoolManager : MonoBehaviour {

	private static PoolManager _instance;
	public static PoolManager Instance {
		get {
			if (_instance == null) {
				_instance = FindObjectOfType<PoolManager>();
			}
			return _instance;
		}
	}

	private class Pool {
		public GameObject prefab;
		public bool canGrow;
		public List<GameObject> instances = new List<GameObject>();
	}

	private Dictionary<string, Pool> pools = new Dictionary<string, Pool>();

	void Awake() {
		_instance = this;
	}

	public void CreatePool(GameObject prefab, int size, bool canGrow) {
		Pool pool;
		if (!pools.TryGetValue(prefab.name, out pool)) {
			pool = new Pool();
			pools.Add(prefab.name, pool);
		}
		pool.prefab = prefab;
		pool.canGrow = canGrow;
		for (int i = 0; i < size; i++) {
			AddInstance(prefab.name, pool);
		}
	}

	/// <summary>
	/// Activates a free copy (a new one when all are in use and the pool may grow) and resets
	/// its target or block logic. Null when the pool is missing or used up.
	/// </summary>
	public GameObject SpawnObject(string name) {
		Pool pool;
		if (!pools.TryGetValue(name, out pool)) {
			Debug.LogError("No pool named " + name);
			return null;
		}
		GameObject instance = null;
		// Copies destroyed along with something they were attached to leave the pool.
		pool.instances.RemoveAll(go => go == null);
		foreach (GameObject go in pool.instances) {
			if (!go.activeSelf) {
				instance = go;
				break;
			}
		}
		if (instance == null) {
			if (!pool.canGrow) {
				Debug.LogWarning("Pool " + name + " is empty and cannot grow");
				return null;
			}
			instance = AddInstance(name, pool);
		}
		instance.SetActive(true);

		Component target = instance.GetComponent(typeof(ITarget));
		if (target != null) {
			((ITarget)target).Reset();
		}
		Component block = instance.GetComponent(typeof(IBlock));
		if (block != null && block != target) {
			((IBlock)block).Reset();
		}
		return instance;
	}

	public void DespawnObject(GameObject go) {
		go.SetActive(false);
	}

	/// <summary>
	/// The prefab may be a template destroyed after the pool was made; a pooled copy serves then.
	/// </summary>
	private GameObject AddInstance(string name, Pool pool) {
		GameObject original = pool.prefab;
		if (original == null && pool.instances.Count > 0) {
			original = pool.instances[0];
		}
		GameObject instance = Instantiate(original);
		instance.name = name;
		instance.SetActive(false);
		pool.instances.Add(instance);
		return instance;
	}
}

using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The run's prefabs by name (blocks and the rest) and the track materials, filled in the scene.
/// </summary>
public class GameResourceManager : MonoBehaviour {

	private static GameResourceManager _instance;
	public static GameResourceManager Instance {
		get {
			if (_instance == null) {
				_instance = FindObjectOfType<GameResourceManager>();
				if (_instance != null) {
					DontDestroyOnLoad(_instance.gameObject);
				}
			}
			return _instance;
		}
	}

	public Dictionary<string, GameObject> blocksPrefabs = new Dictionary<string, GameObject>();
	public Dictionary<string, GameObject> otherPrefabs = new Dictionary<string, GameObject>();
	public Material[] trackMaterials;

	void Awake() {
		if (_instance == null) {
			_instance = this;
			DontDestroyOnLoad(gameObject);
		} else if (this != _instance) {
			// A copy in a newly loaded scene gives way to the one kept across loads.
			Destroy(gameObject);
		}
	}
}

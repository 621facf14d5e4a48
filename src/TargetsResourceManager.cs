using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The target prefabs by name, and the shape material for targets not yet collected, filled in
/// the scene.
/// </summary>
public class TargetsResourceManager : MonoBehaviour {

	private static TargetsResourceManager _instance;
	public static TargetsResourceManager Instance {
		get {
			if (_instance == null) {
				_instance = FindObjectOfType<TargetsResourceManager>();
				if (_instance != null) {
					DontDestroyOnLoad(_instance.gameObject);
				}
			}
			return _instance;
		}
	}

	public Dictionary<string, GameObject> targetsPrefabs = new Dictionary<string, GameObject>();
	public Material spriteShapeMaterial;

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

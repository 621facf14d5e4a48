using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The character and gravity hat prefabs by name, and the grey material for locked ones, filled
/// in the scene.
/// </summary>
public class CharactersResourceManager : MonoBehaviour {

	private static CharactersResourceManager _instance;
	public static CharactersResourceManager Instance {
		get {
			if (_instance == null) {
				_instance = FindObjectOfType<CharactersResourceManager>();
				if (_instance != null) {
					DontDestroyOnLoad(_instance.gameObject);
				}
			}
			return _instance;
		}
	}

	public Dictionary<string, GameObject> menPrefabs = new Dictionary<string, GameObject>();
	public Dictionary<string, GameObject> gravityHatsPrefabs = new Dictionary<string, GameObject>();
	public Material spriteGrayscaleMaterial;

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

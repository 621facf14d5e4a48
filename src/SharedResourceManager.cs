using UnityEngine;

/// <summary>
/// The stock profile pictures, filled in the scene.
/// </summary>
public class SharedResourceManager : MonoBehaviour {

	private static SharedResourceManager _instance;
	public static SharedResourceManager Instance {
		get {
			if (_instance == null) {
				_instance = FindObjectOfType<SharedResourceManager>();
				if (_instance != null) {
					DontDestroyOnLoad(_instance.gameObject);
				}
			}
			return _instance;
		}
	}

	public Sprite[] photoSprites;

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

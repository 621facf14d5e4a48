/*
 * A singleton that survives scene loads: Instance finds or makes the one object, and Awake
 * destroys any later duplicate. Its only query reads Unity's internet reachability, so a carrier
 * or local network counts as connected without any actual connection being tested.
 */
using UnityEngine;

/// <summary>
/// Tells whether the device can reach the internet.
/// </summary>
public class NetworkManager : MonoBehaviour {

	private static NetworkManager _instance;
	public static NetworkManager Instance {
		get {
			if (_instance == null) {
				_instance = FindObjectOfType<NetworkManager>();
				if (_instance == null) {
					_instance = new GameObject("NetworkManager").AddComponent<NetworkManager>();
				}
				DontDestroyOnLoad(_instance.gameObject);
			}
			return _instance;
		}
	}

	void Awake() {
		if (_instance == null || _instance == this) {
			_instance = this;
			DontDestroyOnLoad(gameObject);
		} else {
			Destroy(gameObject);
		}
	}

	public bool IsConnectedToInternet() {
		return Application.internetReachability != NetworkReachability.NotReachable;
	}
}

using UnityEngine;

/// <summary>
/// Starts the Loading and LoadingSync scenes: moves on to the Game scene through the transition
/// screen, which skips its exit animation from these scenes. LoadingSync (syncFirst) saves the
/// settings, the store and the progress before moving on.
/// </summary>
public class LoadingController : MonoBehaviour {

	public bool syncFirst;

	void Start() {
		if (syncFirst) {
			SettingsManager.Instance.Save();
			StoreManager.Instance.Save();
			ProgressManager.Instance.Save();
		}
		TransitionManager.Instance.TransitionTo("Game");
	}
}

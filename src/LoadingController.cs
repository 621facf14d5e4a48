using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Starts the Loading and LoadingSync scenes: moves on to the Game scene through the transition
/// screen, which skips its exit animation from these scenes. LoadingSync (syncFirst) syncs with the
/// game server when it is reachable, then saves the settings, the store and the progress.
/// </summary>
public class LoadingController : MonoBehaviour {

	public bool syncFirst;
	/// <summary>
	/// Set when this device switches to another cloud player: the next sync that reaches the server
	/// takes in that player's coins and rank; every other sync sends this device's up.
	/// </summary>
	public static bool takeInCloudProgress;

	void Start() {
		if (syncFirst) {
			// Answers null while offline: only the phone's progress is saved.
			GameSparksCloudManager.Instance.GetPlayerData(delegate(IDictionary<string, object> player) {
				if (player != null && takeInCloudProgress) {
					takeInCloudProgress = false;
					StoreManager.Instance.AddCoins((int)player["coins"] - StoreManager.Instance.GetAvailableCoinsAcrossDevices());
					ProgressManager.Instance.rank = (int)player["rank"];
					ProgressManager.Instance.LoadObjectives();
				}
				GameSparksCloudManager.Instance.SaveProgress(StoreManager.Instance.GetAvailableCoinsAcrossDevices(), ProgressManager.Instance.rank);
			});
			SettingsManager.Instance.Save();
			StoreManager.Instance.Save();
			ProgressManager.Instance.Save();
		}
		TransitionManager.Instance.TransitionTo("Game");
	}
}

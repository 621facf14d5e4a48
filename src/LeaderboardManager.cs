using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text.Json;

/// <summary>
/// The local top ten of this device, kept in PlayerPrefs with the last name typed for it, and
/// the friends' and worldwide tables asked of the game server.
/// </summary>
public class LeaderboardManager : MonoBehaviour {

	private const int LOCAL_LEADERBOARD_SIZE = 10;
	private const string KEY_LOCAL_LEADERBOARD = "leaderboard.local";
	private const string KEY_LAST_PLAYER_NAME = "leaderboard.lastPlayerName";

	private static readonly JsonSerializerOptions JSON_OPTIONS = new JsonSerializerOptions { IncludeFields = true };

	private static LeaderboardManager _instance;
	public static LeaderboardManager Instance {
		get {
			if (_instance == null) {
				_instance = FindObjectOfType<LeaderboardManager>();
				if (_instance == null) {
					_instance = new GameObject("LeaderboardManager").AddComponent<LeaderboardManager>();
				}
				DontDestroyOnLoad(_instance.gameObject);
				_instance.Init();
			}
			return _instance;
		}
	}

	public string lastPlayerName;

	private List<HighScore> localLeaderboard;

	void Awake() {
		if (_instance == null || _instance == this) {
			_instance = this;
			DontDestroyOnLoad(gameObject);
			Init();
		} else {
			Destroy(gameObject);
		}
	}

	private void Init() {
		if (localLeaderboard != null) {
			return;
		}
		lastPlayerName = PlayerPrefs.GetString(KEY_LAST_PLAYER_NAME, string.Empty);
		string json = PlayerPrefs.GetString(KEY_LOCAL_LEADERBOARD, string.Empty);
		localLeaderboard = Util.IsEmpty(json) ? new List<HighScore>() : JsonSerializer.Deserialize<List<HighScore>>(json, JSON_OPTIONS);
	}

	/// <summary>
	/// Enters the score in the local table (when it makes the top ten) with the player's photo,
	/// remembers the name for next time and posts the score to the game server, which keeps the
	/// player's best.
	/// </summary>
	public void AddLocalScore(string name, long score) {
		lastPlayerName = name;
		if (IsLocalHighScore(score)) {
			HighScore highScore = new HighScore();
			highScore.name = name;
			highScore.score = score;
			highScore.photoId = SettingsManager.Instance.photoId;
			// After the equal scores already there, so older entries keep their place.
			int index = localLeaderboard.FindIndex(h => h.score < score);
			localLeaderboard.Insert(index == -1 ? localLeaderboard.Count : index, highScore);
			if (localLeaderboard.Count > LOCAL_LEADERBOARD_SIZE) {
				localLeaderboard.RemoveRange(LOCAL_LEADERBOARD_SIZE, localLeaderboard.Count - LOCAL_LEADERBOARD_SIZE);
			}
		}
		PlayerPrefs.SetString(KEY_LAST_PLAYER_NAME, lastPlayerName);
		PlayerPrefs.SetString(KEY_LOCAL_LEADERBOARD, JsonSerializer.Serialize(localLeaderboard, JSON_OPTIONS));
		PlayerPrefs.Save();
		GameSparksCloudManager.Instance.PostScore(score);
	}

	/// <summary>
	/// Best first, ranked from 1; the rows under the last name typed are the player's.
	/// </summary>
	public List<HighScore> GetLocalLeaderboard() {
		for (int i = 0; i < localLeaderboard.Count; i++) {
			localLeaderboard[i].rank = i + 1;
			localLeaderboard[i].isPlayer = localLeaderboard[i].name == lastPlayerName;
		}
		return new List<HighScore>(localLeaderboard);
	}

	/// <summary>True when the score would enter the local top ten.</summary>
	public bool IsLocalHighScore(long score) {
		return score > 0 && (localLeaderboard.Count < LOCAL_LEADERBOARD_SIZE || score > localLeaderboard[localLeaderboard.Count - 1].score);
	}

	/// <summary>The player and its friends; the callback is not called when the server gives nothing.</summary>
	public void RequestSocialLeaderboard(Action<List<HighScore>> callback) {
		GameSparksCloudManager.Instance.RequestSocialLeaderboard(delegate(List<GameSparksCloudManager.LeaderboardEntry> entries) {
			if (entries != null) {
				callback(ToHighScores(entries));
			}
		});
	}

	/// <summary>Every player; the callback is not called when the server gives nothing.</summary>
	public void RequestGlobalLeaderboard(Action<List<HighScore>> callback) {
		GameSparksCloudManager.Instance.RequestGlobalLeaderboard(delegate(List<GameSparksCloudManager.LeaderboardEntry> entries) {
			if (entries != null) {
				callback(ToHighScores(entries));
			}
		});
	}

	private static List<HighScore> ToHighScores(List<GameSparksCloudManager.LeaderboardEntry> entries) {
		List<HighScore> highScores = new List<HighScore>();
		foreach (GameSparksCloudManager.LeaderboardEntry entry in entries) {
			HighScore highScore = new HighScore();
			highScore.rank = entry.rank;
			highScore.name = entry.name ?? GameConstants.DEFAULT_PLAYER_NAME;
			highScore.score = entry.score;
			highScore.photoId = entry.photoId;
			highScore.socialId = entry.socialId;
			highScore.isPlayer = entry.isPlayer;
			highScores.Add(highScore);
		}
		return highScores;
	}
}

/*
 * Runs the end-of-game score entry panel. OnEnable shows the score and fills the name field with
 * the last leaderboard name, or a default name. While the panel is active, Update fires a
 * "LightUp" trigger on a random child animator every 2 to 4 seconds and plays a sound. Close picks
 * a name, records the local score and switches the canvas to END_OBJECTIVES.
 */
using UnityEngine;
using UnityEngine.UI;

public class HighscoreController : MonoBehaviour {

    private Text scoreText;
    private InputField inputField;
    private Animator[] lights;
    private float lightTimer;
    private float nextLightDelay;

	void Awake () {
        scoreText = transform.FindChild("Background/Score").GetComponent<Text>();
        inputField = transform.FindChild("Background/PlayerName").GetComponent<InputField>();
        lights = GetComponentsInChildren<Animator>();
        lightTimer = 0f;
        nextLightDelay = Random.Range(2f, 4f);
	}

    void OnEnable() {
        scoreText.text = "" + GameData.Instance.GetScore();
        inputField.text = string.IsNullOrEmpty(LeaderboardManager.Instance.lastPlayerName) ? GameConstants.DEFAULT_PLAYER_NAME : LeaderboardManager.Instance.lastPlayerName;
    }

    void Update() {
        // lightTimer starts at 0 and Time.time counts from game start, so the first blink can come
        // as soon as the panel updates; after that, each blink waits a fresh 2 to 4 seconds.
        if(Time.time - lightTimer > nextLightDelay) {
            lights[Random.Range(0, lights.Length)].SetTrigger("LightUp");
            lightTimer = Time.time;
            nextLightDelay = Random.Range(2f, 4f);
            SoundManager.Instance.PlayMenuSFX(SoundManager.SFX_MENU_HIGHSCORE_BLINK, 0.7f);
        }
    }

    public void Close() {
        string highscoreName = inputField.text;
        string onlineName = SettingsManager.Instance.onlineName;

        // The name is chosen in order: the typed name, then the existing online name, then the
        // default. A typed name becomes the online name, and is sent as the cloud display name,
        // only when no online name is set yet.
        if(!highscoreName.Equals(string.Empty)) {
            if(string.IsNullOrEmpty(onlineName)) {
                SettingsManager.Instance.onlineName = highscoreName;
                SettingsManager.Instance.Save();
                GameSparksCloudManager.Instance.SetUserDisplayName(highscoreName);
            }
        } else if(!string.IsNullOrEmpty(onlineName)) {
            highscoreName = onlineName;
        } else {
            highscoreName = GameConstants.DEFAULT_PLAYER_NAME;
        }

        // The score is read again at close rather than taken from the text shown in OnEnable.
        long score = GameData.Instance.GetScore();
        LeaderboardManager.Instance.AddLocalScore(highscoreName, score);

        gameObject.SetActive(false);
        CanvasManager.Instance.ChangeState(CanvasManager.CanvasState.END_OBJECTIVES);
    }
}

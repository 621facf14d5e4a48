using UnityEngine;

/// <summary>
/// Runs one run of the Game scene: sets the physics step, makes the pools the run spawns from,
/// follows the run's phases and, once the player is wasted, settles the run and opens the end
/// screens. Starting again goes through the end screen's buttons (Loading, then Game).
/// </summary>
public class GameController : MonoBehaviour {

	/// <summary>
	/// FREE_FALL: from the start until the first harpoon holds the player to a block.
	/// ENABLING_VISION: a short settle after that first grab; the camera still follows closely.
	/// PLAYING: targets and trash storms come. EXPLODING_BOMB: PLAYING while the camera shakes
	/// from a blast. WASTED: the player is out; the run ends after a short pause.
	/// </summary>
	public enum GameState { FREE_FALL, ENABLING_VISION, PLAYING, EXPLODING_BOMB, WASTED }

	private static float ENABLING_VISION_TIME = 1.0f;
	private static float END_RUN_DELAY = 2.0f;

	private static int BLOCK_POOL_SIZE = 10;
	private static int TARGET_POOL_SIZE = 5;
	private static int OTHER_POOL_SIZE = 10;
	private static string[] OTHER_POOLED_PREFABS = {
		"Coin", "CoinRed", "BonusExplosion", "CoinCollected", "RockDebris", "ToxicNube", "ScoreBalloon", "ImpactBalloon"
	};

	private static GameController _instance;
	public static GameController Instance {
		get {
			if (_instance == null) {
				_instance = FindObjectOfType<GameController>();
			}
			return _instance;
		}
	}

	private GameState currentState = GameState.FREE_FALL;
	private Camera gameCamera;
	private CameraShake cameraShake;
	private float visionStartTime;
	private float runStartTime;
	private float runSeconds;

	void Awake() {
		_instance = this;
		Time.fixedDeltaTime = GameConstants.FIXED_TIME_STEP;
		Time.timeScale = 1f;
		CreatePools();
		// Reported here so the run's objective counters are reset before any Start shows them.
		ProgressManager.Instance.ReportGameEvent(ProgressManager.GameEvent.RUN_STARTED);
		SoundManager.Instance.ChangeState(SoundManager.SoundState.GAME);
		runStartTime = Time.time;
	}

	void Start() {
		cameraShake = GetGameCamera().GetComponent<CameraShake>();
		// Without the speed lock the camera's horizontal lock keeps it from moving vertically.
		GetGameCamera().GetComponent<CameraFollowInGame>().SetSpeedLock(true);
	}

	void Update() {
		if (currentState == GameState.WASTED) return;

		PlayerController player = PlayerController.Instance;
		if (player.GetState() == PlayerController.PlayerState.WASTED) {
			currentState = GameState.WASTED;
			runSeconds = Time.time - runStartTime;
			Invoke("EndRun", END_RUN_DELAY);
			return;
		}

		switch (currentState) {
			case GameState.FREE_FALL:
				if (player.attachedBlock != null) {
					currentState = GameState.ENABLING_VISION;
					visionStartTime = Time.time;
				}
				break;
			case GameState.ENABLING_VISION:
				if (Time.time - visionStartTime > ENABLING_VISION_TIME) {
					currentState = GameState.PLAYING;
				}
				break;
			case GameState.PLAYING:
				if (cameraShake != null && cameraShake.shake > 0) {
					currentState = GameState.EXPLODING_BOMB;
				}
				break;
			case GameState.EXPLODING_BOMB:
				if (cameraShake == null || cameraShake.shake <= 0) {
					currentState = GameState.PLAYING;
				}
				break;
		}
	}

	private void CreatePools() {
		PoolManager pool = PoolManager.Instance;
		foreach (GameObject block in GameResourceManager.Instance.blocksPrefabs.Values) {
			pool.CreatePool(block, BLOCK_POOL_SIZE, true);
		}
		foreach (GameObject target in TargetsResourceManager.Instance.targetsPrefabs.Values) {
			pool.CreatePool(target, TARGET_POOL_SIZE, true);
		}
		foreach (string name in OTHER_POOLED_PREFABS) {
			pool.CreatePool(GameResourceManager.Instance.otherPrefabs[name], OTHER_POOL_SIZE, true);
		}
	}

	/// <summary>
	/// Coins go to the store, the run is reported and saved, and the canvas opens the high score
	/// entry when the score makes the local table, or the objectives otherwise.
	/// </summary>
	private void EndRun() {
		GameData data = GameData.Instance;
		long score = data.GetScore();
		data.FinishRun();
		ProgressManager.Instance.ReportGameEvent(ProgressManager.GameEvent.RUN_FINISHED, score, data.GetDepth(), runSeconds);

		if (LeaderboardManager.Instance.IsLocalHighScore(score)) {
			CanvasManager.Instance.ChangeState(CanvasManager.CanvasState.HIGHSCORE);
		} else {
			CanvasManager.Instance.ChangeState(CanvasManager.CanvasState.END_OBJECTIVES);
		}
	}

	public GameState GetCurrentState() {
		return currentState;
	}

	private Camera GetGameCamera() {
		if (gameCamera == null) {
			gameCamera = Camera.main;
		}
		return gameCamera;
	}

	public float GetGameCameraOrthoSize() {
		return GetGameCamera().orthographicSize;
	}

	/// <summary>
	/// Width and height of the game camera's view in world units.
	/// </summary>
	public Vector2 GetGameCameraSize() {
		float height = GetGameCameraOrthoSize() * 2f;
		return new Vector2(height * GameConstants.ASPECT_RATIO, height);
	}

	public float GetGameCameraDiagonal() {
		return GetGameCameraSize().magnitude;
	}

	/// <summary>
	/// A quarter screen above the camera's top edge, in camera space: far enough that what the callers
	/// compare to it (centres; a coin's height above the player, a few units off centre) is out of view.
	/// </summary>
	public float GetObjectRemovalHeight() {
		return GetGameCameraOrthoSize() * 1.5f;
	}

	/// <summary>
	/// A harpoon flies at most one screen diagonal, enough to reach any block on screen.
	/// </summary>
	public float GetMaxHarpoonDistance() {
		return GetGameCameraDiagonal();
	}

	/// <summary>
	/// Blocks more than a quarter of the screen height above the player are not offered to the
	/// harpoon.
	/// </summary>
	public float GetBlockHighlightMaxDistance() {
		return GetGameCameraOrthoSize() * 0.5f;
	}
}

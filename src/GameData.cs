using UnityEngine;

/// <summary>
/// What one run has gathered: score, coins, depth, multiplier and the no-collision streak. The
/// HUD is kept in step with every change. Once the run is finished its coins belong to the store,
/// and coins added later go straight there.
/// </summary>
public class GameData : MonoBehaviour {

	private static int COMBO_BASE_MAX_MULTIPLIER = 2;
	private static int RED_COIN_MIN_RANK = 3;

	private static GameData _instance;
	public static GameData Instance {
		get {
			if (_instance == null) {
				_instance = FindObjectOfType<GameData>();
				if (_instance == null) {
					_instance = new GameObject("GameData").AddComponent<GameData>();
				}
			}
			return _instance;
		}
	}

	/// <summary>
	/// The power-up this run carries, or null.
	/// </summary>
	public PowerUp currentPowerUp;

	private long score = 0;
	private int coins = 0;
	private int depth = 0;
	private int multiplier = 1;
	private int noCollisionStreak = 0;
	private bool runFinished = false;

	private Transform playerTransform;
	private float startHeight;

	void Start() {
		playerTransform = GameObject.FindGameObjectWithTag(GameConstants.TAG_PLAYER).transform;
		startHeight = playerTransform.position.y;

		HudController hud = CanvasManager.Instance.GetHUD();
		hud.SetScore(score);
		hud.SetCoins(coins);
		hud.SetMaxMultiplier(GetMaxMultiplier());
		hud.SetMultiplier(multiplier);
	}

	void Update() {
		// Depth is the deepest point reached, in meters (world units) below the start, and stops
		// counting once the player is wasted.
		if (GameController.Instance.GetCurrentState() != GameController.GameState.WASTED) {
			depth = Mathf.Max(depth, Mathf.FloorToInt(startHeight - playerTransform.position.y));
		}
	}

	/// <summary>
	/// Adds the points times the current multiplier and returns what was added.
	/// </summary>
	public long AddToScore(long points) {
		long added = points * multiplier;
		score += added;
		CanvasManager.Instance.GetHUD().SetScore(score);
		return added;
	}

	public long GetScore() {
		return score;
	}

	public void AddToCoins(int coins) {
		if (runFinished) {
			StoreManager.Instance.AddCoins(coins);
			StoreManager.Instance.Save();
			return;
		}
		this.coins += coins;
		CanvasManager.Instance.GetHUD().SetCoins(this.coins);
	}

	/// <summary>
	/// Hands the run's coins to the store; from now on coins go straight to the store.
	/// </summary>
	public void FinishRun() {
		runFinished = true;
		StoreManager.Instance.AddCoins(coins);
		StoreManager.Instance.Save();
	}

	public int GetDepth() {
		return depth;
	}

	public int GetMultiplier() {
		return multiplier;
	}

	public void SetMultiplier(int multiplier) {
		this.multiplier = Mathf.Clamp(multiplier, 1, GetMaxMultiplier());
		CanvasManager.Instance.GetHUD().SetMultiplier(this.multiplier);
	}

	/// <summary>
	/// x2 at rank 0 and one more per rank, up to one step per multiplier colour.
	/// </summary>
	public int GetMaxMultiplier() {
		return Mathf.Min(ProgressManager.Instance.rank + COMBO_BASE_MAX_MULTIPLIER, GameConstants.COLOR_MULTIPLIER.Length);
	}

	/// <summary>
	/// Red coins are worth RED_COIN_VALUE from rank RED_COIN_MIN_RANK on; below it they do not
	/// appear.
	/// </summary>
	public int GetRedCoinValue() {
		return ProgressManager.Instance.rank >= RED_COIN_MIN_RANK ? GameConstants.RED_COIN_VALUE : 0;
	}

	public void IncrementNoCollisionStreak() {
		noCollisionStreak++;
	}

	public void ResetNoCollisionStreak() {
		noCollisionStreak = 0;
	}

	public PowerUp GetCurrentPowerUp() {
		return currentPowerUp;
	}

	public bool IsPowerUpEnabled(PowerUp.Type type) {
		return currentPowerUp != null && currentPowerUp.type == type;
	}
}

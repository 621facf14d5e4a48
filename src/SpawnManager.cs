using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Fills the fall with blocks, targets and trash storms. The spawners take turns: FirstSpawner
/// once, then DefaultSpawner and CometSpawner one after the other, each starting at the block the
/// previous one finished on. Targets keep coming around and below the player while fewer than
/// MAX_ACTIVE_TARGETS are out, and a trash storm comes now and then.
/// </summary>
public class SpawnManager : MonoBehaviour {

	private static int MAX_ACTIVE_TARGETS = 5;
	private static float TARGET_SPAWN_INTERVAL = 1.0f;
	/// <summary>
	/// Targets appear between these fractions of the camera diagonal from the player: out of
	/// sight, but inside the range where BaseTarget removes them.
	/// </summary>
	private static float TARGET_MIN_DISTANCE = 0.55f;
	private static float TARGET_MAX_DISTANCE = 0.9f;

	private static float STORM_MIN_INTERVAL = 30f;
	private static float STORM_MAX_INTERVAL = 45f;
	private static float STORM_WARNING_TIME = 3f;
	private static float STORM_SPAWN_INTERVAL = 0.25f;
	/// <summary>
	/// A storm spawns this many targets times its spawn factor.
	/// </summary>
	private static int STORM_TARGETS = 20;

	private static SpawnManager _instance;
	public static SpawnManager Instance {
		get {
			if (_instance == null) {
				_instance = FindObjectOfType<SpawnManager>();
			}
			return _instance;
		}
	}

	/// <summary>
	/// Block prefabs whose names start with Rock or Sponge: the safe blocks that open a section.
	/// </summary>
	public List<string> spongeRockBlockNames = new List<string>();

	private BlockGenerator blockGenerator;
	private TargetGenerator targetGenerator;
	private TrashStormIndicator trashStormIndicator;
	private Transform playerTransform;

	private ISpawner currentSpawner;
	private ISpawner defaultSpawner;
	private ISpawner cometSpawner;

	private int activeTargets = 0;
	private float lastTargetSpawnTime;
	private float nextStormTime;
	private bool stormRunning = false;

	void Awake() {
		_instance = this;
		blockGenerator = this.GetOrAddComponent<BlockGenerator>();
		targetGenerator = this.GetOrAddComponent<TargetGenerator>();
		foreach (GameObject block in GameResourceManager.Instance.blocksPrefabs.Values) {
			if (block.name.StartsWith("Rock") || block.name.StartsWith("Sponge")) {
				spongeRockBlockNames.Add(block.name);
			}
		}
	}

	void Start() {
		playerTransform = GameObject.FindGameObjectWithTag(GameConstants.TAG_PLAYER).transform;
		trashStormIndicator = CanvasManager.Instance.GetHUD().GetComponentInChildren<TrashStormIndicator>();

		defaultSpawner = new DefaultSpawner();
		cometSpawner = new CometSpawner();
		currentSpawner = new FirstSpawner();
		currentSpawner.Start(null);

		lastTargetSpawnTime = Time.time;
		nextStormTime = Time.time + Random.Range(STORM_MIN_INTERVAL, STORM_MAX_INTERVAL);
	}

	void Update() {
		GameController.GameState state = GameController.Instance.GetCurrentState();
		if (state == GameController.GameState.WASTED) return;

		BlockPositionController lastBlock = currentSpawner.Update();
		if (lastBlock != null) {
			currentSpawner.Stop();
			currentSpawner = (currentSpawner != defaultSpawner) ? defaultSpawner : cometSpawner;
			currentSpawner.Start(lastBlock);
		}

		// Targets and storms only come once the run is in play.
		if (state != GameController.GameState.PLAYING && state != GameController.GameState.EXPLODING_BOMB) return;

		if (activeTargets < MAX_ACTIVE_TARGETS && Time.time - lastTargetSpawnTime > TARGET_SPAWN_INTERVAL) {
			lastTargetSpawnTime = Time.time;
			SpawnTarget(targetGenerator.GetNextTargetName(false), GameConstants.TARGET_MAX_APPLIED_FORCE);
		}

		if (!stormRunning && Time.time >= nextStormTime) {
			nextStormTime = Time.time + Random.Range(STORM_MIN_INTERVAL, STORM_MAX_INTERVAL);
			// No storm type may be unlocked yet at a low rank.
			TrashStormDef storm = targetGenerator.GetNextTrashStorm();
			if (storm != null) {
				StartCoroutine(TrashStorm(storm));
			}
		}
	}

	public BlockGenerator GetBlockGenerator() {
		return blockGenerator;
	}

	/// <summary>
	/// Called by every target that goes back to its pool.
	/// </summary>
	public void DespawnedTarget() {
		activeTargets = Mathf.Max(0, activeTargets - 1);
	}

	/// <summary>
	/// Puts a target somewhere below the player, out of sight, and gives it a push in a random
	/// direction of up to maxForce.
	/// </summary>
	private void SpawnTarget(string targetName, float maxForce) {
		if (targetName == null) return;
		GameObject target = PoolManager.Instance.SpawnObject(targetName);
		if (target == null) return;

		float angle = Random.Range(180f, 360f);
		Vector2 direction = Quaternion.Euler(0, 0, angle) * Vector3.right;
		float distance = GameController.Instance.GetGameCameraDiagonal() * Random.Range(TARGET_MIN_DISTANCE, TARGET_MAX_DISTANCE);
		Vector2 position = (Vector2)playerTransform.position + direction * distance;
		target.transform.position = new Vector3(position.x, position.y, target.transform.position.z);
		target.GetComponent<Rigidbody2D>().AddForce(Random.insideUnitCircle * maxForce);
		activeTargets++;
	}

	/// <summary>
	/// Warns with the storm's sign, then spawns its targets one after another with its force, and
	/// clears the sign. It stops early if the player is wasted.
	/// </summary>
	private IEnumerator TrashStorm(TrashStormDef storm) {
		stormRunning = true;
		trashStormIndicator.ClearIndicators();
		trashStormIndicator.EnableIndicator(storm.type);
		yield return new WaitForSeconds(STORM_WARNING_TIME);

		int count = Mathf.RoundToInt(STORM_TARGETS * storm.spawnFactor);
		for (int i = 0; i < count && GameController.Instance.GetCurrentState() != GameController.GameState.WASTED; i++) {
			string targetName = storm.targetNames == null ?
				targetGenerator.GetNextTargetName(false) :
				storm.targetNames[Random.Range(0, storm.targetNames.Length)];
			SpawnTarget(targetName, storm.force);
			yield return new WaitForSeconds(STORM_SPAWN_INTERVAL);
		}

		trashStormIndicator.ClearIndicators();
		stormRunning = false;
	}
}

using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// The player in a run: the gravity hat (this object, tagged Player) with the character hanging
/// from it. A press lets go of the block held, or else fires the harpoon at the block the tracker
/// offers; every press also fires the gun at the marked target while ammo lasts.
/// </summary>
public class PlayerController : MonoBehaviour {

	/// <summary>
	/// ALIVE is the state in play; NORMAL is only asked for, to leave FROZEN, and makes the player
	/// ALIVE again.
	/// </summary>
	public enum PlayerState { ALIVE, NORMAL, FROZEN, WASTED, WHIRLING_INTO_BLACK_HOLE }

	private static float MAX_SPEED = 15f;
	private static float BOOST_MAX_SPEED = 30f;
	/// <summary>
	/// Bullets recharged per second for each point of the hat's gunRechargeSpeed.
	/// </summary>
	private static float GUN_RECHARGE_RATE = 0.2f;
	/// <summary>
	/// Seconds of free flight that fill the boost charge; each grab banks the flight just ended.
	/// </summary>
	private static float BOOST_CHARGE_FLOATING_TIME = 10f;
	/// <summary>
	/// BodyController joins the torso to the hat at bodyAnchorPoint scaled by this.
	/// </summary>
	private static float BODY_ANCHOR_SCALE = 0.3f;
	private static string NO_AMMO_TEXT = "NO AMMO!";

	/// <summary>
	/// The player's top speed, raised while in boost mode.
	/// </summary>
	public static float maxSpeed = MAX_SPEED;

	private static PlayerController _instance;
	public static PlayerController Instance {
		get {
			if (_instance == null) {
				_instance = FindObjectOfType<PlayerController>();
			}
			return _instance;
		}
	}

	public BlockDefaultController attachedBlock;
	public IBlock lastAttachedBlock;
	public PlayerState playerState = PlayerState.ALIVE;

	private UnityJellySprite jelly;
	private GravityHatProperties hatProperties;
	private CharacterProperties characterProperties;
	private GameObject body;
	private Transform torso;
	private LimbController gunLimb;

	private ObjectTracker objectTracker;
	private PowerIndicator powerIndicator;
	private NoAmmoTextController noAmmoText;

	private GameObject harpoon;
	private GameObject ice;
	private RotatingZoomOut zoom;
	private List<Rigidbody2D> carriedBodies = new List<Rigidbody2D>();

	private int maxBullets;
	private int bullets;
	private float bulletRecharge;

	private float timeFloating;
	private float boostAccumulator;
	private bool boostAvailable;
	private float boostDuration;
	private float boostTimeLeft;

	private bool jumpStarted;
	private Vector2 releasePosition;

	void Awake() {
		if (GetComponent<UnityJellySprite>() == null) {
			SpawnPlayer();
			return;
		}
		_instance = this;
		maxSpeed = MAX_SPEED;
		jelly = GetComponent<UnityJellySprite>();
		hatProperties = GetComponent<GravityHatProperties>();
		CreateBody();
		characterProperties = body.GetComponent<CharacterProperties>();
		foreach (LimbController limb in body.GetComponentsInChildren<LimbController>()) {
			if (limb.hasGun) {
				gunLimb = limb;
				break;
			}
		}
		maxBullets = 2 + characterProperties.gunAmmo;
		bullets = maxBullets;
		PoolManager.Instance.CreatePool(GameResourceManager.Instance.otherPrefabs["Harpoon"], 1, true);
		PoolManager.Instance.CreatePool(GameResourceManager.Instance.otherPrefabs["Bullet"], maxBullets, true);
	}

	void Start() {
		objectTracker = FindObjectOfType<ObjectTracker>();
		powerIndicator = CanvasManager.Instance.GetComponentsInChildren<PowerIndicator>(true)[0];
		noAmmoText = CanvasManager.Instance.GetComponentsInChildren<NoAmmoTextController>(true)[0];
	}

	void Update() {
		if (playerState == PlayerState.WHIRLING_INTO_BLACK_HOLE) {
			// The zoom stops itself once the player has shrunk into the hole.
			if (!zoom.enabled) {
				ChangeState(PlayerState.WASTED);
			}
			return;
		}
		// A frozen player's presses are taps on the ice.
		if (playerState != PlayerState.ALIVE) {
			return;
		}

		// CameraFollowInGame lets a player who floats too long drop out of the bottom of the view;
		// once no block in view is near enough to be offered to the harpoon, the player is lost.
		GameController game = GameController.Instance;
		if (Camera.main.transform.InverseTransformPoint(transform.position).y < -game.GetGameCameraOrthoSize() - game.GetBlockHighlightMaxDistance()) {
			ChangeState(PlayerState.WASTED);
			return;
		}

		// A block shot or removed while held takes the rope with it.
		if (attachedBlock != null && !attachedBlock.gameObject.activeInHierarchy) {
			DetachFromBlock();
		}

		if (bullets < maxBullets) {
			bulletRecharge += Time.deltaTime * hatProperties.gunRechargeSpeed * GUN_RECHARGE_RATE;
			if (bulletRecharge >= 1f) {
				bullets++;
				bulletRecharge = 0f;
			}
		}

		if (IsInBoostMode()) {
			boostTimeLeft = Mathf.Max(0f, boostTimeLeft - Time.deltaTime);
		} else if (attachedBlock == null) {
			timeFloating += Time.deltaTime;
		}
		maxSpeed = IsInBoostMode() ? BOOST_MAX_SPEED : MAX_SPEED;

		if ((Input.GetMouseButtonDown(0) && !Util.WasJustADamned(typeof(Button))) || Input.GetButtonDown(GameConstants.INPUT_BTN_JUMP)) {
			if (attachedBlock != null) {
				DetachFromBlock();
			} else if (!IsInBoostMode()) {
				FireHarpoon();
			}
			FireGun();
		}
	}

	/// <summary>
	/// The Game scene holds a spawn point carrying this script: it puts the chosen gravity hat in
	/// its place, tagged Player, hands over to a PlayerController on the hat and goes.
	/// </summary>
	private void SpawnPlayer() {
		enabled = false;
		GameObject hatPrefab = OwnedChoice(CharactersResourceManager.Instance.gravityHatsPrefabs, SettingsManager.Instance.currentGravityHatName, true);
		GameObject hat = Instantiate(hatPrefab, transform.position, Quaternion.identity);
		hat.name = "Player";
		hat.tag = GameConstants.TAG_PLAYER;
		hat.AddComponent<PlayerController>();
		Destroy(gameObject);
	}

	/// <summary>
	/// The chosen character, tagged Body, placed with its torso's joint anchor on the hat's body
	/// anchor, where BodyController joins them; the face shows unless the hat hides it.
	/// </summary>
	private void CreateBody() {
		GameObject characterPrefab = OwnedChoice(CharactersResourceManager.Instance.menPrefabs, SettingsManager.Instance.currentCharacterName, false);
		body = Instantiate(characterPrefab, transform.position, Quaternion.identity);
		body.tag = GameConstants.TAG_BODY;
		torso = body.transform.FindChild("Torso");
		Vector2 hatAnchor = transform.TransformPoint(hatProperties.bodyAnchorPoint * BODY_ANCHOR_SCALE);
		Vector2 torsoAnchor = torso.TransformPoint(torso.GetComponent<HingeJoint2D>().anchor);
		body.transform.position += (Vector3)(hatAnchor - torsoAnchor);
		body.transform.FindChild("Face").gameObject.SetActive(!hatProperties.hideBodyFace);
	}

	/// <summary>
	/// The saved choice when the player owns it (a bonus item, or one bought or won); a locked item
	/// left selected by a preview falls back to the first bonus one, so nothing unpaid is played.
	/// </summary>
	private static GameObject OwnedChoice(Dictionary<string, GameObject> prefabs, string name, bool gravityHat) {
		GameObject prefab = prefabs[name];
		bool bonus = gravityHat ? prefab.GetComponent<GravityHatProperties>().bonus : prefab.GetComponent<CharacterProperties>().bonus;
		string storeItemId = gravityHat ? prefab.GetComponent<GravityHatProperties>().storeItemId : prefab.GetComponent<CharacterProperties>().storeItemId;
		if (bonus || StoreManager.Instance.IsItemEnabled(storeItemId)) {
			return prefab;
		}
		return prefabs[SettingsManager.FirstBonusPrefab(prefabs, gravityHat)];
	}

	private Vector3 GetGunPoint() {
		return gunLimb.transform.TransformPoint(gunLimb.gunAnchor);
	}

	/// <summary>
	/// One harpoon flies at a time; it attaches to the first block it hits.
	/// </summary>
	private void FireHarpoon() {
		GameObject block = objectTracker.blockToHarpoon;
		if (harpoon != null || block == null) {
			return;
		}
		harpoon = PoolManager.Instance.SpawnObject("Harpoon");
		harpoon.transform.position = GetGunPoint();
		HarpoonController harpoonController = harpoon.GetComponent<HarpoonController>();
		harpoonController.shootingGun = gunLimb;
		harpoonController.targetBlock = block;
		SoundManager.Instance.PlaySFX(SoundManager.SFX_WHIP_1 + Random.Range(0, 6), 1f);
	}

	private void FireGun() {
		GameObject target = objectTracker.targetToShoot;
		if (target == null) {
			return;
		}
		if (bullets == 0) {
			noAmmoText.Show(NO_AMMO_TEXT);
			SoundManager.Instance.PlaySFX(SoundManager.SFX_NEGATIVE_HIT, 0.6f);
			return;
		}
		bullets--;
		Vector3 gunPoint = GetGunPoint();
		GameObject bulletObject = PoolManager.Instance.SpawnObject("Bullet");
		bulletObject.transform.position = gunPoint;
		Bullet bullet = bulletObject.GetComponent<Bullet>();
		bullet.shootingGun = gunLimb;
		bullet.targetBlock = target;
		bullet.initialVelocity = ((Vector2)(target.transform.position - gunPoint)).normalized * GameConstants.BULLET_MAX_SPEED;
		// A pooled bullet starts again with this velocity, not the one it was despawned with.
		bulletObject.GetComponent<Rigidbody2D>().velocity = bullet.initialVelocity;
	}

	/// <summary>
	/// Wired to the power indicator's start button: with the charge full, the player lets go and
	/// dives at boost speed for the hat's boostDuration seconds (the longest boost, the top quality
	/// value, with the BOOST power-up).
	/// </summary>
	public void StartBoostMode() {
		if (!boostAvailable || playerState != PlayerState.ALIVE) {
			return;
		}
		boostAvailable = false;
		boostAccumulator = 0f;
		powerIndicator.SetBoostModeAvailable(false);
		CancelArpoonLaunch();
		DetachFromBlock();
		boostDuration = GameData.Instance.IsPowerUpEnabled(PowerUp.Type.BOOST) ? GameConstants.MAX_PLAYER_QUALITY_VALUE : hatProperties.boostDuration;
		boostTimeLeft = boostDuration;
		// The effects switch themselves off when the boost runs out.
		foreach (GameObject root in new GameObject[] { gameObject, body }) {
			foreach (BoostController boost in root.GetComponentsInChildren<BoostController>(true)) {
				boost.gameObject.SetActive(true);
			}
			foreach (TrailController trail in root.GetComponentsInChildren<TrailController>(true)) {
				trail.gameObject.SetActive(true);
			}
		}
	}

	public bool IsInBoostMode() {
		return boostTimeLeft > 0f;
	}

	/// <summary>
	/// The share of the boost still to run, 0 when not boosting.
	/// </summary>
	public float GetBoostChargeLeft() {
		return IsInBoostMode() ? boostTimeLeft / boostDuration : 0f;
	}

	public float GetBoostTimeLeft() {
		return boostTimeLeft;
	}

	/// <summary>
	/// Called on each grab: the free flight just ended is banked into the boost charge.
	/// </summary>
	public void ResetTimeFloating() {
		if (!boostAvailable && !IsInBoostMode()) {
			boostAccumulator = Mathf.Min(1f, boostAccumulator + timeFloating / BOOST_CHARGE_FLOATING_TIME);
			powerIndicator.SetBoostAccumulator(boostAccumulator);
			if (boostAccumulator >= 1f) {
				boostAvailable = true;
				powerIndicator.SetBoostModeAvailable(true);
			}
		}
		timeFloating = 0f;
	}

	/// <summary>
	/// The harpoon has hooked the block: the rope now holds the player. A grab after letting go of
	/// another block completes a jump, as long as the straight line from the release point.
	/// </summary>
	public void SetAttachedBlock(BlockDefaultController block) {
		attachedBlock = block;
		lastAttachedBlock = block;
		CancelArpoonLaunch();
		ProgressManager.Instance.ReportGameEvent(ProgressManager.GameEvent.ROCK_GRABBED);
		if (jumpStarted) {
			jumpStarted = false;
			ProgressManager.Instance.ReportGameEvent(ProgressManager.GameEvent.JUMP_COMPLETED, Vector2.Distance(releasePosition, transform.position));
		}
	}

	public void DetachFromBlock() {
		if (attachedBlock != null) {
			attachedBlock.Detach();
			attachedBlock = null;
			jumpStarted = true;
			releasePosition = transform.position;
		}
	}

	public void CancelArpoonLaunch() {
		if (harpoon != null) {
			PoolManager.Instance.DespawnObject(harpoon);
			harpoon = null;
		}
	}

	/// <summary>
	/// Called on every hit to the gun limb and when it breaks off: without the gun the player is
	/// wasted.
	/// </summary>
	public void GunLimbHit() {
		if (gunLimb == null || gunLimb.floating || gunLimb.hitPoints <= 0) {
			ChangeState(PlayerState.WASTED);
		}
	}

	/// <summary>
	/// Called whenever a limb breaks off: a player left without limbs is wasted.
	/// </summary>
	public void NotifyLimbLost() {
		if (body.GetComponentsInChildren<LimbController>().Length == 0) {
			ChangeState(PlayerState.WASTED);
		}
	}

	public void StruckByComet() {
		SoundManager.Instance.PlaySFX(SoundManager.SFX_BONE_CRACK, 1f);
		ChangeState(PlayerState.WASTED);
	}

	public void ChangeState(PlayerState state) {
		ChangeState(state, null);
	}

	/// <summary>
	/// blackHole is the hole a WHIRLING_INTO_BLACK_HOLE player is pulled into.
	/// </summary>
	public void ChangeState(PlayerState state, Transform blackHole) {
		switch (state) {
			case PlayerState.NORMAL:
				if (playerState == PlayerState.FROZEN) {
					Unfreeze();
				}
				break;
			case PlayerState.FROZEN:
				if (playerState == PlayerState.ALIVE) {
					Freeze();
				}
				break;
			case PlayerState.WHIRLING_INTO_BLACK_HOLE:
				if (playerState == PlayerState.ALIVE || playerState == PlayerState.FROZEN) {
					Whirl(blackHole);
				}
				break;
			case PlayerState.WASTED:
				if (playerState != PlayerState.WASTED) {
					Waste();
				}
				break;
		}
	}

	public PlayerState GetState() {
		return playerState;
	}

	/// <summary>
	/// The player is shut in a block of ice (the PlayerIce prefab, made at the first freeze) that
	/// carries hat and body until PlayerIceController breaks it.
	/// </summary>
	private void Freeze() {
		playerState = PlayerState.FROZEN;
		CancelArpoonLaunch();
		DetachFromBlock();
		Vector3 position = Vector3.Lerp(transform.position, torso.position, 0.5f);
		if (ice == null) {
			ice = Instantiate(GameResourceManager.Instance.otherPrefabs["PlayerIce"], position, Quaternion.identity);
		} else {
			ice.transform.position = position;
			ice.transform.rotation = Quaternion.identity;
			ice.SetActive(true);
		}
		ice.GetComponent<Rigidbody2D>().velocity = jelly.CentralPoint.Body2D.velocity;
		Carry(ice.transform);
	}

	private void Unfreeze() {
		Vector2 velocity = ice.GetComponent<Rigidbody2D>().velocity;
		transform.SetParent(null, true);
		body.transform.SetParent(null, true);
		foreach (Rigidbody2D carried in carriedBodies) {
			if (carried != null) {
				carried.isKinematic = false;
				carried.velocity = velocity;
			}
		}
		ice.SetActive(false);
		playerState = PlayerState.ALIVE;
	}

	/// <summary>
	/// Hat and body ride on the carrier (the ice, or the hat itself): their bodies stop moving on
	/// their own and their transforms follow the carrier's.
	/// </summary>
	private void Carry(Transform carrier) {
		carriedBodies.Clear();
		carriedBodies.AddRange(GetComponentsInChildren<Rigidbody2D>());
		carriedBodies.AddRange(body.GetComponentsInChildren<Rigidbody2D>());
		foreach (Rigidbody2D carried in carriedBodies) {
			carried.isKinematic = true;
		}
		if (carrier != transform) {
			transform.SetParent(carrier, true);
		}
		body.transform.SetParent(carrier, true);
	}

	/// <summary>
	/// RotatingZoomOut draws the player (or the ice holding it) into the hole and shrinks it; the
	/// player is wasted when it stops.
	/// </summary>
	private void Whirl(Transform blackHole) {
		Transform carrier = transform;
		if (playerState == PlayerState.FROZEN) {
			// The ice goes in with the player inside; it can no longer be broken.
			carrier = ice.transform;
			ice.GetComponent<PlayerIceController>().enabled = false;
			ice.GetComponent<Rigidbody2D>().isKinematic = true;
			CanvasManager.Instance.StopTap();
		} else {
			CancelArpoonLaunch();
			DetachFromBlock();
			Carry(transform);
		}
		playerState = PlayerState.WHIRLING_INTO_BLACK_HOLE;
		zoom = carrier.gameObject.AddComponent<RotatingZoomOut>();
		zoom.endPosition = blackHole.position;
	}

	/// <summary>
	/// The run is over for the player; the controller switches off, which stops the scripts that
	/// read it (acrobatics, coins, ice taps).
	/// </summary>
	private void Waste() {
		if (playerState == PlayerState.FROZEN) {
			CanvasManager.Instance.StopTap();
		}
		playerState = PlayerState.WASTED;
		CancelArpoonLaunch();
		DetachFromBlock();
		boostTimeLeft = 0f;
		maxSpeed = MAX_SPEED;
		enabled = false;
	}

	public GameObject GetBody() {
		return body;
	}

	public int GetBullets() {
		return bullets;
	}

	public CharacterProperties GetCharacterProperties() {
		return characterProperties;
	}

	public GravityHatProperties GetGravityHatProperties() {
		return hatProperties;
	}

	public Transform GetGravityHatTransform() {
		return transform;
	}
}

/*
 * Runs the frozen-player state. It counts taps, flashes the ice red and fades it back to white,
 * and caps the body's speed. After enough taps it smashes the ice and returns the player to the
 * normal state. The tap count resets each time the component is enabled.
 */
using UnityEngine;

public class PlayerIceController : MonoBehaviour {
	private int taps;
	private SpriteRenderer iceSprite;
	private Color currentColor = Color.white;
	private static int TAPS_REQUIRED_TO_BREAK_ICE = 4;

	private Rigidbody2D body;

	void Awake() {
		iceSprite	= GetComponent<SpriteRenderer>();
		body = GetComponent<Rigidbody2D>();
	}

	void OnEnable() {
		taps = 0;
		CanvasManager.Instance.TapObject (this.transform);
	}

	void Update() {
		// The colour rises by 2 per second toward white, so a full red flash (1,0,0) clears in
		// half a second.
		if (currentColor.r < 1f || currentColor.g < 1f || currentColor.b < 1f) {
			float step = Time.deltaTime * 2;
			float r = currentColor.r + step;
			float g = currentColor.g + step;
			float b = currentColor.b + step;
			r = r > 1f ? 1f : r;
			g = g > 1f ? 1f : g;
			b = b > 1f ? 1f : b;

			currentColor = new Color(r,g,b, 1f);
			iceSprite.color = currentColor;
        }

		// Input is ignored while PlayerController is disabled.
		if (PlayerController.Instance.enabled) {
			if (Input.GetMouseButtonDown(0) || Input.GetButtonDown(GameConstants.INPUT_BTN_JUMP)) {
				// Because of the pre-increment and the strict comparison, taps 1–4 flash red and
				// the fifth tap smashes the ice.
				if (++taps > TAPS_REQUIRED_TO_BREAK_ICE) {
					SmashIce();
				} else {
					currentColor = Color.red;
					SoundManager.Instance.PlaySFX (SoundManager.SFX_LASER_HIT_ROCK, 0.8f);
				}
			}
		} 
	}

	void FixedUpdate() {
		Vector2 velocity = body.velocity;
		float speedSqr = velocity.sqrMagnitude;
		// Comparing squared values avoids a square root. Only the speed is clamped; the direction
		// is kept.
		float limit = GameConstants.PLAYER_ICE_MAX_VELOCITY * GameConstants.PLAYER_ICE_MAX_VELOCITY;
		if(speedSqr > limit) {
			body.velocity = velocity.normalized * GameConstants.PLAYER_ICE_MAX_VELOCITY;
		}
	}

	public void SmashIce() {
		PlayerController.Instance.ChangeState (PlayerController.PlayerState.NORMAL);
		GameObject particle = PoolManager.Instance.SpawnObject ("BonusExplosion");
		particle.transform.position = transform.position;
		particle.GetComponent<ParticleSystem>().Play();
		CanvasManager.Instance.StopTap ();
		ProgressManager.Instance.ReportGameEvent(ProgressManager.GameEvent.FREEZE_DESTROYED);
		SoundManager.Instance.PlaySFX (SoundManager.SFX_SMASH_ROCK_1, 0.8f);
    }
}

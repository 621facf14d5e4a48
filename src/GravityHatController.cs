using UnityEngine;

/// <summary>
/// The gravity hat's part in a run (switched off wherever a hat is only shown): it keeps the hat
/// and the body hanging from it under PlayerController.maxSpeed, and in boost mode drives them
/// straight down at that speed.
/// </summary>
public class GravityHatController : MonoBehaviour {

	private UnityJellySprite jelly;
	private PlayerController player;

	void Awake() {
		jelly = GetComponent<UnityJellySprite>();
	}

	void Start() {
		player = PlayerController.Instance;
	}

	void FixedUpdate() {
		// The jelly makes its points in its own Start.
		if (jelly.ReferencePoints == null) {
			return;
		}
		foreach (JellySprite.ReferencePoint point in jelly.ReferencePoints) {
			Drive(point.Body2D);
		}
		// Limbs that broke off are no longer under the body and drift on their own.
		foreach (Rigidbody2D part in player.GetBody().GetComponentsInChildren<Rigidbody2D>()) {
			Drive(part);
		}
	}

	private void Drive(Rigidbody2D rb) {
		float speed = PlayerController.maxSpeed;
		if (player.IsInBoostMode()) {
			rb.velocity = Vector2.down * speed;
		} else if (rb.velocity.sqrMagnitude > speed * speed) {
			rb.velocity = rb.velocity.normalized * speed;
		}
	}
}

/*
 * A block that cannot be grappled and instead pulls nearby physics bodies toward itself every
 * frame. The pull is weaker for the player and body parts and fades with distance. Targets and
 * lost limbs that touch its trigger are swallowed by a RotatingZoomOut toward its centre. The
 * player touching it is either rewarded once per spawn for boosting over it, or switched into the
 * WHIRLING_INTO_BLACK_HOLE state.
 */
using UnityEngine;

public class BlockBlackHoleController : BlockDefaultController, IBlock {

	/// <summary>
	/// Score for a boosted flyover, awarded at most once per spawn.
	/// </summary>
	private static int BLACK_HOLE_FLIED_OVER_POINTS = 100;
	
	// to avoid generating garbage
	private static Collider2D[] affectedColliders = new Collider2D[30];
	
	/// <summary>
	/// Only colliders on these layers are considered for the pull.
	/// </summary>
	public LayerMask attractionLayerMask;
	/// <summary>
	/// A fraction of the camera diagonal, not world units. With a diagonal of 20, 0.3 gives a
	/// 6-unit radius.
	/// </summary>
	public float attractionRange = 0.3f;
	/// <summary>
	/// Peak force on the player and body parts. All other listed tags get attractionForce.
	/// </summary>
	public float playerAttractionForce = 8f;
	public float attractionForce = 200f;
	
	// has player flown over this black hole?
	private bool fliedOver = false;

	protected override void Start () {
		base.Start();
	}

	// clear references onDestroy
	void OnDestroy() {
		// The buffer is static and shared by every black hole, so it is emptied when any instance
		// is destroyed.
		for (int i = 0; i < affectedColliders.Length; i++) {
			affectedColliders[i] = null;
		}
	}
	
	/// <summary>
	/// Called on each spawn from the pool, so the flyover bonus becomes available again.
	/// </summary>
	public override void Reset() {
		base.Reset();
		fliedOver = false;
	}
	
	// Update is called once per frame
	protected override void Update () {
        // Replaces the base Update without calling it, so this block despawns past the removal
        // height whatever its state, and no rope or highlight handling runs.
        Vector3 screenPoint = Camera.main.transform.InverseTransformPoint(positionController.endPosition);
		if (screenPoint.y > GameController.Instance.GetObjectRemovalHeight()) {
			// despawn block?
			PoolManager.Instance.DespawnObject(gameObject);
		}
		else {
            float effectiveAttractionRange = GameController.Instance.GetGameCameraDiagonal() * attractionRange;
			// Results beyond the 30-slot buffer are dropped, so only up to 30 colliders are pulled
			// each frame.
			int hits = Physics2D.OverlapCircleNonAlloc(transform.position, effectiveAttractionRange, affectedColliders, attractionLayerMask.value);
			
			// activate all affected items
			for (int i = 0; i < hits; i++) {
				Collider2D coll = affectedColliders[i];
				if (coll != null) {
					Rigidbody2D rb = coll.GetComponent<Rigidbody2D>();
					if (rb != null) {
						// adjust amount of force depending on tag
						if (rb.tag == GameConstants.TAG_PLAYER ||
						    rb.tag == GameConstants.TAG_BODY_PART ||
						    rb.tag == GameConstants.TAG_BLOCK ||
						    rb.tag == GameConstants.TAG_LOST_LIMB ||
						    rb.tag == GameConstants.TAG_TARGET ||
						    rb.tag == GameConstants.TAG_FROZEN_PLAYER) 
						{
							Vector2 forceDirection = rb.transform.position - transform.position;
							float sqrDistance = forceDirection.sqrMagnitude;
							
							forceDirection.Normalize();
                            // Linear in squared distance: 1 at the centre, 0 at the range edge. At
                            // half range, 1 − 0.25 gives 0.75.
                            float blackHoleMaxForceAtSqrDistance = 1f - sqrDistance / Mathf.Pow(effectiveAttractionRange, 2f);
                            float blackHoleForceAtDistance = (rb.tag == GameConstants.TAG_PLAYER || rb.tag == GameConstants.TAG_BODY_PART ? playerAttractionForce : attractionForce) * blackHoleMaxForceAtSqrDistance;
							
							// forceDirection points from the hole to the body, so it is negated to
							// pull the body inward.
							rb.AddForce(-forceDirection * blackHoleForceAtDistance);
						}
					}
				}
			}
			
			// clear array
			for (int i = 0; i < affectedColliders.Length; i++) {
				// Emptied so the shared static buffer holds no references between frames.
				affectedColliders[i] = null;
			}
		}
	}
	
	/// <summary>
	/// No-op, so this block can never hold a rope.
	/// </summary>
	public override void Detach() {
		// no collision
	}
	
	public override void Attach(Collision2D collision, LimbController shootingGun) {
		// no collision
	}
	
	void OnTriggerEnter2D(Collider2D col) {
		Rigidbody2D rb = col.attachedRigidbody;
		if (rb != null) {
			string tag = rb.tag;
			if (tag == GameConstants.TAG_PLAYER || tag == GameConstants.TAG_BODY_PART
			    || tag == GameConstants.TAG_TARGET || tag == GameConstants.TAG_LOST_LIMB
			    || tag == GameConstants.TAG_FROZEN_PLAYER) 
			{
				// trigger interaction: make kinematic and zoom out into the black hole
				if (tag == GameConstants.TAG_TARGET || tag == GameConstants.TAG_LOST_LIMB) {
					// Made kinematic so physics no longer moves the body while the zoom-out
					// animates it.
					rb.isKinematic = true;
					rb.GetOrAddComponent<RotatingZoomOut>().endPosition = transform.position;
				}
				else if (tag == GameConstants.TAG_FROZEN_PLAYER || tag == GameConstants.TAG_PLAYER || tag == GameConstants.TAG_BODY_PART) {
					// body or frozen player: flyby address!
					if (!fliedOver && PlayerController.Instance.IsInBoostMode()) {
						fliedOver = true;
						
						// flyby! =)
						long effectiveScore = GameData.Instance.AddToScore(BLACK_HOLE_FLIED_OVER_POINTS);
						SoundManager.Instance.PlaySFX(SoundManager.SFX_ACRO_DONE, 1f);
						CanvasManager.Instance.ShowScore(effectiveScore, "BLACK HOLE HOPPER!\n+{0}", transform.position);
						
						GameData.Instance.IncrementNoCollisionStreak();
						
						ComboManager.Instance.ReportGoodie();
						ProgressManager.Instance.ReportGameEvent(ProgressManager.GameEvent.FLIED_OVER_BLACK_HOLE);
					}
					else if (!PlayerController.Instance.IsInBoostMode()) {
						// use a different state
						PlayerController.Instance.ChangeState(PlayerController.PlayerState.WHIRLING_INTO_BLACK_HOLE, transform);
					}
				}
			}
		}
	}
}

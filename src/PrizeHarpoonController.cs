/*
 * Drives the harpoon shot in the prize machine. Shoot records a world-space start point and sets
 * the shooting flag. FixedUpdate then slides the circle collider's offset downward each physics
 * step, while Update draws the rope from the start point to that offset. A shot that passes the
 * lower limit reports NoPrize to the parent PrizeOMaticController. On a collision, a prize or body
 * part is tied on with the spring joint and handed to Reel, and the rope then follows the joint's
 * two anchors.
 */
using UnityEngine;
using UnityEngine.UI;
using GameAnalyticsSDK;
using GameAnalyticsSDK.Wrapper;

public class PrizeHarpoonController : MonoBehaviour {

    private bool shootHarpoon;
    private bool prizeAttached;
    private LineRenderer lineRenderer;
    private Vector2 startPoint;
    private SpringJoint2D littleSpringyRope;

	void Awake () {
        lineRenderer = GetComponent<LineRenderer>();
        littleSpringyRope = GetComponent<SpringJoint2D>();
	}

    void Start() {}

	void Update () {
        if (shootHarpoon) {
            // Vector3.forward * 2 pushes the moving end 2 units along z; startPoint is a Vector2,
            // so its end sits at z 0.
            lineRenderer.SetVertexCount(2);
            lineRenderer.SetPosition(0, startPoint);
            lineRenderer.SetPosition(1, transform.TransformPoint(GetComponent<CircleCollider2D>().offset) + Vector3.forward * 2f);
        } else if (prizeAttached) {
            lineRenderer.SetVertexCount(2);
            lineRenderer.SetPosition(0, transform.TransformPoint(littleSpringyRope.anchor) + Vector3.forward * 2f);
            lineRenderer.SetPosition(1, littleSpringyRope.connectedBody.transform.TransformPoint(littleSpringyRope.connectedAnchor) + Vector3.forward * 2f);
        }
	}

    void FixedUpdate() {
        if (shootHarpoon) {
            CircleCollider2D circle = GetComponent<CircleCollider2D>();
            // Only the collider offset moves, at 25 units per second; from an offset of 0 it
            // passes -10 after 0.4 seconds of physics steps.
            circle.offset += Vector2.down * 25f * Time.fixedDeltaTime;
            if (GetComponent<CircleCollider2D>().offset.y < -10f) {
                lineRenderer.enabled = false;
                // Clearing the flag before calling NoPrize stops this branch from reporting the
                // miss again on later steps.
                shootHarpoon = false;
                GetComponentInParent<PrizeOMaticController>().NoPrize();
            }
        }
    }

    public void Shoot() {
        // Captured in world space so the rope's origin stays put while the collider offset moves
        // away from it.
        startPoint = transform.TransformPoint(GetComponent<CircleCollider2D>().offset);
        shootHarpoon = true;
    }

    /// <summary>
    /// Any collision stops the shot, but only prizes or body parts are attached and reeled; anything
    /// else ends the round with no prize.
    /// </summary>
    void OnCollisionEnter2D(Collision2D collision) {
        shootHarpoon = false;
        if (collision.collider.tag == GameConstants.TAG_PRIZE || collision.collider.tag == GameConstants.TAG_BODY_PART) {
            littleSpringyRope.connectedBody = collision.collider.attachedRigidbody;
            // The contact point is stored in the hit collider's local space, so the rope stays on
            // that spot as the prize moves and turns.
            littleSpringyRope.connectedAnchor = collision.collider.transform.InverseTransformPoint(collision.contacts[0].point);
            littleSpringyRope.distance = 1.5f;
            littleSpringyRope.frequency = 2f;
            littleSpringyRope.dampingRatio = 0.25f;
            // Disabling the harpoon's own collider keeps further contacts from running this
            // handler again.
            GetComponent<Collider2D>().enabled = false;
            prizeAttached = true;

            PrizeProperties props = null;
            GameObject go = collision.collider.gameObject;
            // A jelly sprite reference point carries its PrizeProperties on its parent jelly
            // sprite; other hits search up their own hierarchy. Random.Range(0, 3) on ints yields
            // 0 to 2, picking one of three consecutive sound ids.
            if (go.GetComponent<JellySpriteReferencePoint>() != null) {
                JellySpriteReferencePoint jsrp = go.GetComponent<JellySpriteReferencePoint>();
                props = jsrp.ParentJellySprite.GetComponent<PrizeProperties>();
                SoundManager.Instance.PlaySFX(SoundManager.SFX_BALLOON_SQUEAK_1 + Random.Range(0, 3), 0.6f);
            } else {
                props = go.GetComponentInParent<PrizeProperties>();
                SoundManager.Instance.PlaySFX(SoundManager.SFX_BODY_HIT_1 + Random.Range(0, 3), 1f);
            }

            GetComponentInParent<PrizeOMaticController>().Reel(props);
        } else {
            // Hitting anything else ends the round with no prize, as a miss does.
            lineRenderer.enabled = false;
            GetComponentInParent<PrizeOMaticController>().NoPrize();
        }
    }
}

/*
 * Draws a coin's Rigidbody2D toward the player's gravity hat on each physics step. Inside
 * suckInRange it moves the transform itself toward the hat. Inside range, or once pursuit is
 * latched, it adds a force that weakens with distance. With the coin magnet, range is tripled in
 * Start, and the first pull turns off the SpringJoint2D and latches pursuit, so the coin keeps
 * chasing beyond range. Reset re-anchors the joint where the coin stands and clears the latch.
 */
using UnityEngine;

public class CoinFollowPlayer : MonoBehaviour 
{
    public float range = 10.0f;
    public float force = 50.0f;

    private Rigidbody2D body;

    private Transform playerTransform;

    private bool coinMagnet;

    private float suckInRange = 1.0f;

    private SpringJoint2D joint;

    private bool pursuitEngaged = false;

    void Awake()
    {
        body = GetComponent<Rigidbody2D>();
        joint = GetComponent<SpringJoint2D>();
    }

	void Start () 
    {
        playerTransform = PlayerController.Instance.GetGravityHatTransform();
        pursuitEngaged = false;
        coinMagnet = GameData.Instance.IsPowerUpEnabled(PowerUp.Type.COIN_MAGNET);
        // With the magnet the default 10 becomes 30, so the squared range used below is 900.
        range *= coinMagnet ? 3 : 1;
    }

    public void Reset()
    {
        joint.connectedAnchor = transform.position;
        pursuitEngaged = false;
    }

    void FixedUpdate()
    {
        if (PlayerController.Instance.enabled)
        {
            Vector2 playerPos = playerTransform.position;
            Vector2 relPos = playerPos - (Vector2)transform.position;
            float distToPlayerRangeSquare = relPos.sqrMagnitude;

            float suckInRangeSquare = suckInRange * suckInRange;
            float rangeSquare = range * range;

            if (distToPlayerRangeSquare < suckInRangeSquare)
            {
                // Each step covers 4 × fixedDeltaTime of the gap, for example 8% at a 0.02 step,
                // so the coin eases in rather than snapping.
                transform.position += (Vector3)relPos * 4.0f * Time.fixedDeltaTime;
            }
            else if (distToPlayerRangeSquare < rangeSquare || pursuitEngaged)
            {
                if(coinMagnet && joint.enabled) 
                {
                    joint.enabled = false;
                    pursuitEngaged = true;
                }
                // Force falls off with squared distance: at half range it is 0.75 of force, plus a
                // flat 10% with the magnet, which is all that is left past the range.
                float dynForce = (coinMagnet ? force * 0.1f : 0.0f) + Mathf.Max(0.0f, 1.0f - distToPlayerRangeSquare / rangeSquare) * force;
                body.AddForce(relPos.normalized * dynForce);
            }
        }
    }
}

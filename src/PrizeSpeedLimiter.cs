/*
 * Caps the speed of a prize's rigid bodies at 5 units per second every frame and resets their
 * gravity scale to 1. Gravity hats are handled through their jelly sprite's reference point
 * bodies, and anything else through every Rigidbody2D under this object.
 */
using UnityEngine;

public class PrizeSpeedLimiter : MonoBehaviour {

    private static float MAX_SPEED = 5f;

    public bool isGravityHat;

    private UnityJellySprite jellySprite;
    private GameObject body;

    void Start() {
        if (isGravityHat) {
            jellySprite = GetComponent<UnityJellySprite>();
        } else {
            body = gameObject;
        }
    }

    void Update() {
        ManageSpeed();
    }

    private void ManageSpeed() {
        float maxSpeed = MAX_SPEED;
        if (isGravityHat) {
            foreach (JellySprite.ReferencePoint jsrp in jellySprite.ReferencePoints) {
                Vector2 velocity = jsrp.Body2D.velocity;
                float  speed = velocity.magnitude;

                if (speed > maxSpeed) {
                    // Keeps the direction and scales the speed to the cap; e.g. (6, 8), with speed
                    // 10, becomes (3, 4).
                    jsrp.Body2D.velocity = velocity.normalized * maxSpeed;
                }

                jsrp.Body2D.gravityScale = 1;
            }
        } else {
            // Child bodies are looked up again each frame, so bodies added after Start are capped
            // too.
            foreach (Rigidbody2D rb2d in body.GetComponentsInChildren<Rigidbody2D>()) {
                Vector2 velocity = rb2d.velocity;
                float  speed = velocity.magnitude;

                if (speed > maxSpeed) {
                    rb2d.velocity = velocity.normalized * maxSpeed;
                }

                rb2d.gravityScale = 1;
            }
        }
    }
}

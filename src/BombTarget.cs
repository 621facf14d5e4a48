/*
 * Makes a bomb explode on any shot and on any touch by the player or a body part, whether or not
 * boost is on. Explode plays the effects, reports BOMB_EXPLODED and despawns. It then pushes
 * rigidbodies within half the camera diagonal away with a distance falloff, and scales a camera
 * shake by the player's falloff factor. All bombs share one static collider buffer, so the overlap
 * query allocates nothing.
 */
using UnityEngine;

public class BombTarget : BaseTarget {

    public LayerMask explosionLayerMask;

    private static float MAX_SHAKE_AMOUNT = 0.7f;
    private static float SHAKE_TIME = 0.5f;

    private static Collider2D[] affectedColliders = new Collider2D[100];

    /// <summary>
    /// Awake and Start repeat the base setup instead of calling base. Changes to BaseTarget's Awake
    /// or Start therefore do not reach bombs.
    /// </summary>
    protected override void Awake() {
        
        body = GetComponent<Rigidbody2D>();
        targetProperties = GetComponent<TargetProperties>();
        initialScale = transform.localScale;
        initialMass = GetComponent<Rigidbody2D>().mass;
        
    }

    protected override void Start() {
        
        playerController = PlayerController.Instance;
        playerTransform = GameObject.FindGameObjectWithTag(GameConstants.TAG_PLAYER).transform;
        
    }

    /// <summary>
    /// Clears the shared static buffer so it keeps no references to destroyed colliders. Because
    /// every bomb shares the buffer, destroying any one bomb clears it for all of them.
    /// </summary>
    void OnDestroy() {

        for (int i = 0; i < affectedColliders.Length; i++) {
            affectedColliders[i] = null;
        }

    }

    public override void ApplyDamage(float damage) {

        Explode();

    }

    void OnCollisionEnter2D(Collision2D col) {
        
        string tag = col.collider.attachedRigidbody.gameObject.tag;

        if (tag == GameConstants.TAG_PLAYER || tag == GameConstants.TAG_BODY_PART) {

            Explode();

        }

    }

    protected override void Explode() {

        GameObject bonusInstance = PoolManager.Instance.SpawnObject("BonusExplosion");
        bonusInstance.transform.position = transform.position;
        bonusInstance.GetComponent<ParticleSystem>().Play();

        SoundManager.Instance.PlaySFX(SoundManager.SFX_BOMB_EXPLOSION, 1.0f);

        ProgressManager.Instance.ReportGameEvent(ProgressManager.GameEvent.BOMB_EXPLODED, new object[] {targetProperties} );

        Despawn();

        // The force and shake steps run after Despawn and still use this object's position as the
        // blast centre.
        float percent = ApplyExplosionForceToWorld();

        // percent is the player's falloff factor. A blast at the player's position shakes at the
        // full 0.7, and one with the player out of range gives 0, so no shake amount.
        Camera.main.GetComponent<CameraShake>().shakeAmount = MAX_SHAKE_AMOUNT * percent;
        Camera.main.GetComponent<CameraShake>().shake = SHAKE_TIME;

    }

    private float ApplyExplosionForceToWorld() {

        float minDistfactorToPlayer = 0.0f;

        float range = GameController.Instance.GetGameCameraDiagonal() * 0.5f;

        // At most 100 colliders fit in the buffer; any others in range are not pushed.
        int numColliders = Physics2D.OverlapCircleNonAlloc(transform.position, range, affectedColliders, explosionLayerMask);

        for (int i = 0; i < numColliders; i++) {

            Collider2D affectedCollider = affectedColliders[i];

            if (affectedCollider != null) {

                Rigidbody2D otherBody = affectedCollider.GetComponent<Rigidbody2D>();

                if (otherBody != null) {

                    Vector2 dir = otherBody.transform.position - transform.position;
                    // sqrDist squared over range^4 means (d/range)^4. For example, half the
                    // range gives a factor of 1 - 0.0625 = 0.9375.
                    float sqrDist = dir.sqrMagnitude;
                    dir.Normalize();

                    float factor = 1 - Mathf.Clamp01( Mathf.Pow(sqrDist, 2.0f) / Mathf.Pow(range, 4.0f) );

                    // The player and its body parts get a base impulse of 25 and everything else
                    // gets 2000, both scaled by the falloff factor.
                    float force = (otherBody.tag == GameConstants.TAG_PLAYER || otherBody.tag == GameConstants.TAG_BODY_PART ? 
                                   25f : 
                                   2000f) * factor;

                    if (otherBody.tag == GameConstants.TAG_PLAYER) {
                        minDistfactorToPlayer = factor;
                    }

                    // Bonus-tagged bodies are left where they are.
                    if (otherBody.tag != GameConstants.TAG_BONUS) {
                        otherBody.AddForce(dir * force, ForceMode2D.Impulse);
                    }

                }

            }

        }

        // The returned value is the factor of the last player-tagged body found, or 0 if there was
        // none.
        return minDistfactorToPlayer;

    }

    public override bool HurtsPlayer() {
        return targetProperties.hurtsPlayer;
    }

}

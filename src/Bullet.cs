/*
 * Fires a homing bullet. Start applies the trail sorting and the initial velocity. Each physics
 * step then does one of three things: it despawns the bullet once it leaves a camera-sized box,
 * steers it straight at targetBlock at full speed, or lets it drift once the target is inactive.
 * Drifting lasts for the rest of the spawn, and OnEnable clears it. Any trigger contact damages an
 * ITarget if the collider has one, then despawns the bullet.
 */
using UnityEngine;

public class Bullet : MonoBehaviour {

    public string sortingLayerName;
    public int sortingOrder;

    public LimbController shootingGun;
    public Vector2 initialVelocity;
    public GameObject targetBlock;

    private Transform playerTransform;
    private PlayerController playerController;
    private Rigidbody2D bulletBody;

    private bool adrift = false;

    void Awake() {

        bulletBody = GetComponent<Rigidbody2D>();

    }

    /// <summary>
    /// Start runs only once per component, so the sorting settings and initialVelocity are applied
    /// on first activation and not on later re-enables.
    /// </summary>
    void Start() {

        playerController = PlayerController.Instance;
        playerTransform = playerController.GetGravityHatTransform();
        TrailRenderer tr = GetComponent<TrailRenderer>();
        tr.sortingLayerName = sortingLayerName;
        tr.sortingOrder = sortingOrder;
        bulletBody.velocity = initialVelocity;

    }

    void OnEnable() {
        
        adrift = false;

    }
	
	void FixedUpdate () {

		Vector3 cameraSpace = Camera.main.transform.InverseTransformPoint(transform.position);

        Vector2 gameCameraSize = GameController.Instance.GetGameCameraSize();

        if (cameraSpace.x < - gameCameraSize.x * 0.5f ||
            cameraSpace.x > gameCameraSize.x * 0.5f ||
            cameraSpace.y < - gameCameraSize.y * 0.5f ||
            cameraSpace.y > gameCameraSize.y * 0.5f) {
            
            PoolManager.Instance.DespawnObject(gameObject);
            
		} else if ((!adrift) && targetBlock.activeInHierarchy) {

            Vector2 dir = targetBlock.transform.position - transform.position;

            // Adding this correction to the current velocity gives exactly dir.normalized *
            // BULLET_MAX_SPEED, so the bullet turns instantly rather than curving.
            Vector2 velocityCorrection = dir.normalized * GameConstants.BULLET_MAX_SPEED - bulletBody.velocity;

            bulletBody.velocity = bulletBody.velocity + velocityCorrection;

            if (bulletBody.velocity.SqrMagnitude() > GameConstants.BULLET_MAX_SPEED * GameConstants.BULLET_MAX_SPEED) {
                bulletBody.velocity = bulletBody.velocity.normalized * GameConstants.BULLET_MAX_SPEED;
            }


        } else {

            // Once the target has been inactive the bullet stops homing for good, even if the same
            // block becomes active again.
            if (!adrift) {
                adrift = true;
            }

        }

    }

    void OnTriggerEnter2D(Collider2D collider) {

        // Colliders without an ITarget still consume the bullet.
        ITarget targetScript = (ITarget) collider.GetComponent(typeof(ITarget));
       
        if (targetScript != null) {
            targetScript.ApplyDamage(1.0f);
        }
        
        PoolManager.Instance.DespawnObject(gameObject);
        
    }

}

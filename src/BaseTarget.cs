/*
 * Holds the behaviour shared by all pooled targets. Awake captures the Rigidbody2D, the
 * TargetProperties, and the starting scale and mass so Reset can restore them, and Start looks up
 * the player. Each frame Update despawns the target when it rises above the removal height in
 * camera space or strays farther from the player than the camera diagonal times
 * AUTO_DESPAWN_RANGE. FixedUpdate caps linear and angular speed. Subclasses define Explode,
 * ApplyDamage and HurtsPlayer, and a comet trigger always calls Explode.
 */
using UnityEngine;

public abstract class BaseTarget : MonoBehaviour, ITarget {

    public float health = 1;
    
    protected Transform playerTransform;
    protected PlayerController playerController;

    protected TargetProperties targetProperties;

    protected float initialMass;
    protected Vector3 initialScale;

    protected Rigidbody2D body;

    protected static float AUTO_DESPAWN_RANGE = 1.0f;

    protected virtual void Awake() {

        body = GetComponent<Rigidbody2D>();
        targetProperties = GetComponent<TargetProperties>();
        initialScale = transform.localScale;
        initialMass = body.mass;

    }

    protected virtual void Start() {
        
        playerController = PlayerController.Instance;
        playerTransform = GameObject.FindGameObjectWithTag(GameConstants.TAG_PLAYER).transform;
        
    }

    protected virtual void Update() {

        Vector3 cameraSpace = Camera.main.transform.InverseTransformPoint(transform.position);
        // Squared distance is compared with the squared threshold, which avoids a square root.
        // With a diagonal of 20 and a range of 1, a target more than 20 units away (400 squared)
        // is removed.
        float sqrMagnitude = (playerTransform.position - transform.position).sqrMagnitude;

        if (cameraSpace.y > GameController.Instance.GetObjectRemovalHeight() ||
            sqrMagnitude > Mathf.Pow(GameController.Instance.GetGameCameraDiagonal() * AUTO_DESPAWN_RANGE, 2)) {

            Despawn();
		}

	}

    protected virtual void FixedUpdate() {
        
        Vector2 currentVelocity = body.velocity;
        float currentSpeedSquared = currentVelocity.sqrMagnitude;

        // maxSpeed holds a squared speed so it can be compared with sqrMagnitude. When it is
        // exceeded, the direction is kept and only the magnitude is set to the limit.
        float maxSpeed = GameConstants.TARGET_MAX_VELOCITY * GameConstants.TARGET_MAX_VELOCITY;

        if (currentSpeedSquared > maxSpeed) {
            body.velocity = currentVelocity.normalized * GameConstants.TARGET_MAX_VELOCITY;
        }

        if (Mathf.Abs(body.angularVelocity) > GameConstants.TARGET_MAX_ANGULAR_VELOCITY) {
            // Sign keeps the spin direction while capping its magnitude.
            body.angularVelocity = Mathf.Sign(body.angularVelocity) * GameConstants.TARGET_MAX_ANGULAR_VELOCITY;
        }

    }

    public virtual void Reset() {

        transform.localScale = initialScale;
		GetComponent<Rigidbody2D>().mass = initialMass;

    }

    /// <summary>
    /// Despawn both returns the object to the pool and notifies SpawnManager, and every removal
    /// path in these targets goes through it.
    /// </summary>
    public void Despawn() {

        PoolManager.Instance.DespawnObject(gameObject);
        SpawnManager.Instance.DespawnedTarget();

    }

    protected abstract void Explode();
    public abstract void ApplyDamage(float damage);
    public abstract bool HurtsPlayer();

    protected virtual void OnTriggerEnter2D(Collider2D col) {
        if (col.tag == GameConstants.TAG_COMET) {
            Explode();
        }
    }

}

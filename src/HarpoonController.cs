/*
 * Steers a fired harpoon toward its target block each physics step. The launch is cancelled
 * through PlayerController if it goes past the maximum range, if the gun is floating, or if the
 * target is no longer active. When it hits any object tagged as a block, the harpoon asks that
 * block to attach to the gun and spawns debris and an impact sound at the contact point.
 */
using UnityEngine;

public class HarpoonController : MonoBehaviour 
{
    #region Public fields

    public LimbController shootingGun;
	public GameObject targetBlock;

	#endregion

	#region Private fields

	private Rigidbody2D harpoonBody;
	private GameController gameController;

	#endregion

	#region Mono Behaviour

	void Awake()
	{
		harpoonBody = GetComponent<Rigidbody2D>();
	}
	
	void Start() 
	{

	}
	
	void FixedUpdate() 
	{
		if(Vector2.Distance (transform.position, shootingGun.transform.position) > GameController.Instance.GetMaxHarpoonDistance() || shootingGun.floating)
		{
			PlayerController.Instance.CancelArpoonLaunch();
		}
		else if(targetBlock.activeInHierarchy)
		{
			Vector2 toTarget = (targetBlock.transform.position - transform.position);
			Vector2 velocityChange = toTarget.normalized * GameConstants.HARPOON_MAX_SPEED - harpoonBody.velocity;
			// Adding the difference makes the velocity exactly HARPOON_MAX_SPEED toward the
			// target, so the harpoon homes in instead of curving.
			harpoonBody.velocity += velocityChange;
			if (harpoonBody.velocity.SqrMagnitude () > GameConstants.HARPOON_MAX_SPEED * GameConstants.HARPOON_MAX_SPEED)
			{
				harpoonBody.velocity = harpoonBody.velocity.normalized * GameConstants.HARPOON_MAX_SPEED;
			}

			// Subtracting 90 degrees points the sprite's up axis at the target.
			harpoonBody.rotation = Mathf.Atan2(toTarget.y, toTarget.x) * Mathf.Rad2Deg - 90;
		}
		else
		{
			PlayerController.Instance.CancelArpoonLaunch();
		}
	}
	
	void OnCollisionEnter2D(Collision2D collision) 
	{
        // The attach goes to whatever block was hit, which may not be targetBlock.
        if (collision.collider.tag == GameConstants.TAG_BLOCK && !shootingGun.floating)
        {
            ((IBlock)collision.collider.gameObject.GetComponent(typeof(IBlock))).Attach(collision, shootingGun);
			GameObject particle = PoolManager.Instance.SpawnObject("RockDebris");
			particle.transform.position = collision.contacts[0].point;
			Vector2 normal = collision.contacts[0].normal;
			// The debris is rotated to the contact normal so the particles spray away from the
			// surface.
			particle.transform.rotation = Quaternion.Euler (Vector3.forward * ((Mathf.Atan2(normal.y, normal.x)) * Mathf.Rad2Deg));
			particle.GetComponent<ParticleSystem>().Play();

			SoundManager.Instance.PlaySFX(SoundManager.SFX_ROCK_IMPACT, 0.8f);
		}
	}

	#endregion
}

/*
 * Standard grapple block behaviour. Attach ties the shooting limb to the block with a spring
 * joint, plus a distance joint that caps the rope length. While attached, a LineRenderer draws the
 * rope between the two anchors. Detach removes both joints. Reset restores the spawn state when
 * the pool reuses the block. FixedUpdate clamps linear and angular speed, and Update despawns idle
 * blocks that have scrolled past the removal height.
 */
using UnityEngine;

public class BlockDefaultController : MonoBehaviour, IBlock {

	protected enum BlockState {
		IDLE, ATTACHED, DISABLED, DEAD
	}

	/// <summary>
	/// Only IDLE blocks can attach or despawn, and only ATTACHED ones draw a rope.
	/// </summary>
	protected BlockState currentState;
	
	protected Transform playerTransform;
	protected PlayerController playerController;
	
	protected bool alreadyAttached = false;
	
	/// <summary>
	/// The SpringJoint2D from CreateJoint. It lives on the shooting limb's GameObject, not on this
	/// block.
	/// </summary>
	protected AnchoredJoint2D rope;
	/// <summary>
	/// The companion length-limiting joint, also on the limb. It is destroyed together with rope.
	/// </summary>
	private DistanceJoint2D maxDistanceJoint;

	public Color tentacleColor;
	
	protected BlockPositionController positionController;
	
	// rope renderer
	protected LineRenderer ropeRenderer;
	
	// rope prefab
	protected GameObject ropePrefab;
	
	/// <summary>
	/// Captured in Awake so Reset can restore mass and scale changed during play.
	/// </summary>
	protected float initialMass;
	protected Vector3 initialScale;
	
	// highlight block?
	protected bool highlighted;
	protected Sprite normalSprite;
	public Sprite highlightedSprite;

    private Rigidbody2D body;

	protected virtual void Awake () {
        body = GetComponent<Rigidbody2D>();

		positionController = GetComponent<BlockPositionController>();

		ropePrefab = GameResourceManager.Instance.otherPrefabs["Rope"];
		// Created once per block and reused across spawns. It stays hidden until a rope is
		// attached.
		GameObject ropeRenderObj = Instantiate(ropePrefab, Vector3.forward * 40, Quaternion.Euler(new Vector3(0,0,0)));
		ropeRenderObj.transform.parent = transform;
		ropeRenderer = ropeRenderObj.GetComponent<LineRenderer>();
		ropeRenderer.enabled = false;
		ropeRenderer.sortingLayerName = "Bodies";
		ropeRenderer.sortingOrder = 10;
		
		ropeRenderer.SetVertexCount(2);
		
		// tentacleColor is read here once, so later changes do not recolour the rope.
		ropeRenderer.SetColors(tentacleColor, tentacleColor);
		
		initialScale = transform.localScale;

		initialMass = body.mass;
		
		normalSprite = GetComponent<SpriteRenderer>().sprite;
	}
	
	// Use this for initialization
	protected virtual void Start () {
		playerTransform = GameObject.FindGameObjectWithTag(GameConstants.TAG_PLAYER).transform;
		playerController = PlayerController.Instance;
		
		highlighted = false;
	}
	
	// Update is called once per frame
	protected virtual void Update () {
        // The distance is measured in camera space from positionController.endPosition. Attached
        // blocks are kept even past the removal height.
        Vector3 screenPoint = Camera.main.transform.InverseTransformPoint(positionController.endPosition);
		if (screenPoint.y > GameController.Instance.GetObjectRemovalHeight() && currentState == BlockState.IDLE) {
			// despawn block?
			PoolManager.Instance.DespawnObject(gameObject);
		}
		else if (currentState == BlockState.ATTACHED) {
			// show rope
			UpdateRopeRenderer();			
		}
		else {
			EnableRopeRenderer(false);
		}
		
		// enable highlight if required
		if (highlighted && GetComponent<SpriteRenderer>().sprite != highlightedSprite) {
			GetComponent<SpriteRenderer>().sprite = highlightedSprite;
		}
		else if (!highlighted && GetComponent<SpriteRenderer>().sprite != normalSprite) {
			GetComponent<SpriteRenderer>().sprite = normalSprite;
		}
	}
	
	/// <summary>
	/// Squared speeds are compared to avoid a square root. The velocity is rescaled only when it is
	/// over the limit, keeping its direction.
	/// </summary>
	void FixedUpdate() {
        // velocity control
        Vector2 vel = body.velocity;
        float sqrVel = vel.sqrMagnitude;

        float maxVel = GameConstants.BLOCK_MAX_VELOCITY * GameConstants.BLOCK_MAX_VELOCITY;
        if (sqrVel > maxVel) {
            body.velocity = vel.normalized * GameConstants.BLOCK_MAX_VELOCITY;
        }
        
        // maximum angular velocity control
        if (Mathf.Abs(body.angularVelocity) > GameConstants.BLOCK_MAX_ANGULAR_VELOCITY) {
            body.angularVelocity = Mathf.Sign(body.angularVelocity) * GameConstants.BLOCK_MAX_ANGULAR_VELOCITY;
        }
	}
	
	// called from pool when spawned
	public virtual void Reset() {
		currentState = BlockState.IDLE;
		highlighted = false;
		alreadyAttached = false;
		
		positionController.Reset();
		
		transform.localScale = initialScale;
		GetComponent<Rigidbody2D>().mass = initialMass;
		
		// destroy joint if it exists
		if (rope != null) {
			Destroy(rope);
			Destroy(maxDistanceJoint);
			rope = null;
			maxDistanceJoint = null;
		}
	}

	protected void EnableRopeRenderer(bool enable) {
		if (ropeRenderer != null) {
			ropeRenderer.enabled = enable;
		}
	}
	
	/// <summary>
	/// Both ends are converted to world space each frame, so the rope follows the limb and the
	/// block as they move.
	/// </summary>
	protected void UpdateRopeRenderer() {
		// explanation:
		// * rope.connectedAnchor is relative to the block
		// * rope.anchor is relative to the shooting gun
		if (ropeRenderer != null && rope != null) {
			// set rope's positions
			ropeRenderer.SetPosition(0, rope.transform.TransformPoint(rope.anchor));
			ropeRenderer.SetPosition(1, transform.TransformPoint(rope.connectedAnchor));
		}
	}
	
	// mandatory for block actions
	public virtual void Detach() {
		
		if (currentState == BlockState.ATTACHED) {
			
			ChangeState(BlockState.IDLE);
			
			if (rope != null) {
				Destroy(rope);
				Destroy(maxDistanceJoint);
				rope = null;
				maxDistanceJoint = null;
				
				EnableRopeRenderer(false);
			}
		}
	}
	
	public virtual void Attach(Collision2D collision, LimbController shootingGun) {
		// Only an idle block accepts a rope, so a second hit while attached is ignored.
		if (currentState == BlockState.IDLE) {
			ChangeState(BlockState.ATTACHED);
	
			playerController.ResetTimeFloating();
			
			rope = CreateJoint(collision, shootingGun);
			EnableRopeRenderer(true);
			
			// set as last attached
			playerController.SetAttachedBlock(this);
			
			// no highlight once attached
			highlighted = false;
		}
	}
	
	protected virtual AnchoredJoint2D CreateJoint(Collision2D collision, LimbController shootingGun) {
		// The rope's rest length is the distance between the block's and the limb's centres at the
		// moment of impact.
		float d = Vector2.Distance(transform.position, shootingGun.transform.position);
		
		// add spring joint
		SpringJoint2D springJoint = shootingGun.gameObject.AddComponent<SpringJoint2D>();
		springJoint.anchor = shootingGun.gunAnchor;
		springJoint.connectedBody = GetComponent<Rigidbody2D>();
		// The first contact point is stored in the block's local space, so the rope stays pinned
		// to that spot as the block rotates.
		springJoint.connectedAnchor = (Vector2)transform.InverseTransformPoint(collision.contacts[0].point);		// local coordinate
		springJoint.distance = d;
		// Frequency 2 with damping 0.25 gives a bouncy, springy rope.
		springJoint.frequency = 2;
		springJoint.dampingRatio = 0.25f;
		
		// add distance joint
		maxDistanceJoint = shootingGun.gameObject.AddComponent<DistanceJoint2D>();
		maxDistanceJoint.anchor = shootingGun.gunAnchor;
		maxDistanceJoint.connectedBody = GetComponent<Rigidbody2D>();
		maxDistanceJoint.connectedAnchor = (Vector2)transform.InverseTransformPoint(collision.contacts[0].point);		// local coordinate
		maxDistanceJoint.distance = d;
		// maxDistanceOnly lets the limb come closer freely but never go beyond the original
		// length, so the spring can contract but not stretch.
		maxDistanceJoint.maxDistanceOnly = true;
		
		return springJoint;
	}

	protected void ChangeState(BlockState state) {
		currentState = state;
	}
	
	// interface methods
	public virtual bool IsAlreadyAttached() {
		return alreadyAttached;
	}
	
	public void Highlight(bool highlight) {
		highlighted = highlight;
	}
	
	public virtual bool HurtsPlayer() {
		return true;
	}
}

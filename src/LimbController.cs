using UnityEngine;

/// <summary>
/// A limb loses one hit point per qualifying collision, at most once per truce window, and detaches
/// at zero, taking any child limb with it.
/// </summary>
public class LimbController : MonoBehaviour {
	// truce time is the minimum time that must elapse between 2 damage events
	private static float LIMB_TRUCE_TIME = 0.5f;

	public Vector2 gunAnchor = Vector2.zero;
	public bool hasGun = true;
	public Color hitFlashColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);

	private HingeJoint2D joint;
	private SpriteRenderer limbSprite;

	public int hitPoints = 0; // An amount of points that this limb can still sustain when hit before breaking off
	private Color currentColor;
	public bool floating = false; // Set to true when the limb is lost and hence floating
	private float floatingTime = 0f;
	private LimbController childLimb;
	private bool additiveShader = false;
	private CharacterProperties characterProperties;
	private float truceTime = 0f;

	static string[] IMPACT_BALLOON_TEXT = { "THUD!", "SBONK!", "SDENG!", "POW!", "BAM!", "BLAM!", "TONK!", "CRASH!" };
	static string[] CRACK_BALLOON_TEXT = { "STACK!", "CRACK!" };
	static string[] SWISH_BALLOON_TEXT = { "SWISH!", "PLOP!" };

	private void Awake()
	{
		Rigidbody2D parentBody = GetComponent<HingeJoint2D>().connectedBody;
		// Limbs attached directly to the Torso have no parent limb; others register as the child
		// of the limb they hang from, so detaching the parent also detaches them.
		if(parentBody.name != "Torso")
		{
			// Parent of parent must be a LimbController
			LimbController parentLimb = parentBody.GetComponent<LimbController>();
			if(parentLimb != null)
			{
				// Register self as child
				parentLimb.childLimb = this;
			}
		}

		characterProperties = GetComponentInParent<CharacterProperties>();
		// Gun limbs and ordinary limbs take their starting hit points from different
		// CharacterProperties fields.
		hitPoints = (hasGun) ? characterProperties.gunHitPoints : characterProperties.limbHitPoints;

		// Enable collider
		((Collider2D)GetComponent(typeof(Collider2D))).enabled = true;

		// We need special handling if we are using an additive shader...
		additiveShader = GetComponent<SpriteRenderer>().sharedMaterial.shader.name == "Sprites/Additive";
	}

	// Use this for initialization
	void Start () {
		// Get references to components
		joint = GetComponent<HingeJoint2D>();
		limbSprite = GetComponent<SpriteRenderer>();

		// Clean state
		truceTime = 0;
		floating = false;
		floatingTime = 0f;
		// Neutral: nothing added with an additive shader, untinted otherwise.
		currentColor = additiveShader ? new Color(0, 0, 0, 0) : Color.white;
		// A zero gunAnchor means it was not set, so the opposite of the joint anchor is used
		// instead.
		if(hasGun && gunAnchor == Vector2.zero)
		{
			gunAnchor = -joint.anchor;
		}
	}

	// Update is called once per frame
	void Update () {
		// A hit flash fades back toward neutral over about one second: toward black with an
		// additive shader, where black adds nothing, and toward white otherwise, where white
		// leaves the sprite untinted.
		if(additiveShader)
		{
			if(currentColor.r > 0 || currentColor.g > 0 || currentColor.b > 0 || currentColor.a > 0)
			{
				float colorDelta = Time.deltaTime;
				float r = currentColor.r-colorDelta;
				float g = currentColor.g-colorDelta;
				float b = currentColor.b-colorDelta;
				float a = currentColor.a-colorDelta;
				r = ((r < 0) ? 0 : r);
				g = ((g < 0) ? 0 : g);
				b = ((b < 0) ? 0 : b);
				a = ((a < 0) ? 0 : a);
				currentColor = new Color(r, g, b, a);
				limbSprite.material.SetColor("_Color", currentColor);
			}
		}
		else
		{
			if(currentColor.r < 1 || currentColor.g < 1 || currentColor.b < 1 || currentColor.a < 1)
			{
				float colorDelta = Time.deltaTime;
				float r = currentColor.r+colorDelta;
				float g = currentColor.g+colorDelta;
				float b = currentColor.b+colorDelta;
				float a = currentColor.a+colorDelta;
				r = ((r > 1) ? 1 : r);
				g = ((g > 1) ? 1 : g);
				b = ((b > 1) ? 1 : b);
				a = ((a > 1) ? 1 : a);
				currentColor = new Color(r, g, b, a);
				limbSprite.material.SetColor("_Color", currentColor);
			}
		}

		// The truce is clamped at exactly 0 because the damage check below tests truceTime == 0.
		if(truceTime > 0)
		{
			truceTime -= Time.deltaTime;
			if(truceTime < 0)
			{
				truceTime = 0;
			}
		}

		// Do floating checks
		if(floating)
		{
			floatingTime += Time.deltaTime;
			// A detached limb is destroyed once it has floated longer than
			// PLAYER_LIMB_MAX_FLOATING_TIME.
			if(floatingTime > GameConstants.PLAYER_LIMB_MAX_FLOATING_TIME)
			{
				// Destroy it
				Destroy(gameObject);
			}
		}
	}

	// Called when the limb collides with somewhere... possibly a potato
	private void OnCollisionEnter2D(Collision2D col)
	{
		// Don't do this if we are in the laser layer
		if(gameObject.layer == 16)
		{
			return;
		}

		// Get the gameobject we collided with and its tag
		GameObject collidedObject = col.gameObject;
		string collidedTag = collidedObject.tag;

		// Special case for the limb
		if(!floating && !PlayerController.Instance.IsInBoostMode() && truceTime == 0)
		{
			// Only targets and blocks that hurt the player (and are not the attached block) do damage
			if((collidedTag == GameConstants.TAG_TARGET && ((ITarget)collidedObject.GetComponent(typeof(ITarget))).HurtsPlayer()) ||
			   (collidedTag == GameConstants.TAG_BLOCK && ((IBlock)collidedObject.GetComponent(typeof(IBlock))).HurtsPlayer() &&
			 	(PlayerController.Instance.attachedBlock == null || collidedObject != PlayerController.Instance.attachedBlock.gameObject))) 
			{
				// The truce starts before anything else, so further contacts in the next 0.5 s are
				// ignored.
				truceTime = LIMB_TRUCE_TIME;
				hitPoints--;
				currentColor = hitFlashColor;
				if(limbSprite != null)
				{
					limbSprite.material.SetColor("_Color", currentColor);
				}

				// If this is the limb with the gun that is hit, then mark this as a gun limb hit
				if(hasGun)
				{
					// Mark it
					PlayerController.Instance.GunLimbHit();
				}

				// Mark the events
				GameData.Instance.ResetNoCollisionStreak();

				// Invalidate combos
				ComboManager.Instance.InvalidateCombo();

				// Report the game event
				ProgressManager.Instance.ReportGameEvent(ProgressManager.GameEvent.HIT_ON_BODY);

				// Check if this limb has broken off
				if(hitPoints == 0)
				{
					// Detach it
					Detach();
					ProgressManager.Instance.ReportGameEvent(ProgressManager.GameEvent.LIMB_LOST);
					if(!hasGun)
					{
						// We lost a "normal" limb
						CanvasManager.Instance.ShowImpactBalloon(CRACK_BALLOON_TEXT[Random.Range(0, CRACK_BALLOON_TEXT.Length)], col.contacts[0].point);

						// Play the crack sounds
						SoundManager.Instance.PlaySFX(SoundManager.SFX_BONE_CRACK, 0.8f);
						// limbLostSfxIds must not be empty, or Random.Range(0, 0) returns 0 and
						// the index is out of range.
						SoundManager.Instance.PlaySFX(characterProperties.limbLostSfxIds[Random.Range(0, characterProperties.limbLostSfxIds.Length)], 0.6f);
					}
					else
					{
						// We just lost the gun
						CanvasManager.Instance.ShowImpactBalloon(SWISH_BALLOON_TEXT[Random.Range(0, SWISH_BALLOON_TEXT.Length)], col.contacts[0].point);
					}
				}
				else
				{
					// Notify the voodoo doll of damage to this limb
					VoodooDoll.Instance.LimbHit(name);
					CanvasManager.Instance.ShowImpactBalloon(IMPACT_BALLOON_TEXT[Random.Range(0, IMPACT_BALLOON_TEXT.Length)], col.contacts[0].point);
				}

				// Play a hit sound
				SoundManager.Instance.PlaySFX(SoundManager.SFX_BODY_HIT_1+Random.Range(0, 3), 1);
			}
		}
	}

	// Called when the player collides with some kind of trigger
	private void OnTriggerEnter2D(Collider2D col)
	{
		// Don't do this if we are floating or in a boost mode, etc
		if(floating || hitPoints <= 0 || col.tag != GameConstants.TAG_COMET || PlayerController.Instance.IsInBoostMode())
		{
			return;
		}

		// The player was struck by a comet
		if(col.tag == GameConstants.TAG_COMET)
		{
			PlayerController.Instance.StruckByComet();
		}
	}

	// Detach the limb
	public void Detach()
	{
		// Get rid of the joint and mark this as floating
		gameObject.layer = 2;
		
		// No gravity
		GetComponent<Rigidbody2D>().gravityScale = 0;

		// Removing the joint releases the limb from its parent body; clearing the parent keeps it
		// from following the character's transform.
		Destroy(joint);
		hitPoints = 0;
		transform.parent = null;
		floating = true;

		// Notify voodoo doll of lost limb
		VoodooDoll.Instance.LimbHit(name);

		// This may leave the player without a limb. Let the player know if this happens
		PlayerController.Instance.NotifyLimbLost();

		// Change the tag to something that does not affect the player
		tag = GameConstants.TAG_LOST_LIMB;

		// Check if this is the catcher limb
		if(hasGun)
		{
			// Make sure to detach from base if applicable
			if(GetComponent<SpringJoint2D>() != null)
			{
				// A gun limb holding a block through a SpringJoint2D has to release that block
				// before it floats away.
				PlayerController.Instance.DetachFromBlock();
			}

			// Notify the controller of gun limb loss
			PlayerController.Instance.GunLimbHit();
		}

		// Requirement... if there is a child limb, cause it to detach also
		if(childLimb != null)
		{
			// Detaching recurses down the limb chain, so losing an upper limb also drops
			// everything attached below it.
			childLimb.Detach();
		}
	}
}

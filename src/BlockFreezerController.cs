/*
 * Each block of this kind freezes the player and then breaks apart. It can be triggered by a
 * harpoon Attach or by the player's own body touching it. While the player is boosting, touching
 * it instead awards ICEBREAKER_POINTS, plays feedback and extends the no-collision streak. Every
 * route ends in Explode, which plays a pooled explosion and hands the block back to the pool.
 * Update does not call the base Update; it despawns the block once it is above the removal height
 * and keeps the sprite in step with the highlight flag.
 */
using System;
using UnityEngine;

public class BlockFreezerController : BlockDefaultController, IBlock
{
	#region Public fields

	#endregion

	#region Private fields

	private static int ICEBREAKER_POINTS = 250;

	private GameObject playerIcePrefab;
	private GameObject playerIce;
	private SpriteRenderer spriteRenderer;
	private Vector3 velocity;
	private System.Collections.Generic.List<Rigidbody2D> frozenBodyParts = new System.Collections.Generic.List<Rigidbody2D>();

	#endregion

	#region MonoBehaviour

	protected override void Awake ()
	{
		base.Awake ();
		spriteRenderer = GetComponent<SpriteRenderer>();
	}

	protected override void Update()
	{
		// endPosition is changed into camera-local space, so the removal height is measured
		// relative to where the camera is now.
		Vector2 screenPos = Camera.main.transform.InverseTransformPoint(positionController.endPosition);
		if(screenPos.y > GameController.Instance.GetObjectRemovalHeight())
		{
			PoolManager.Instance.DespawnObject (this.gameObject);
		}
		// Change sprite in case of highlights
		else if(highlighted && spriteRenderer.sprite != highlightedSprite)
		{
			spriteRenderer.sprite = highlightedSprite;
		}
		else if(!highlighted && spriteRenderer.sprite != normalSprite)
		{
			spriteRenderer.sprite = normalSprite;
		}
	}

	#endregion

	#region IBlock

	public override void Detach()
	{
		// No-op
	}

	/// <summary>
	/// Harpoon hits are counted as collisions, so the streak is reset. The block is never set to
	/// ATTACHED because it explodes straight away.
	/// </summary>
	public override void Attach (Collision2D collision, LimbController shootingGun)
	{
		if(currentState != BlockState.ATTACHED)
		{
			alreadyAttached = true;

			GameData.Instance.ResetNoCollisionStreak();

			playerController.ChangeState(PlayerController.PlayerState.FROZEN);
			Explode();
		}
	}

	#endregion

	#region Private methods

	private void Explode()
	{
		GameObject boom = PoolManager.Instance.SpawnObject ("BonusExplosion");
		boom.transform.position = this.transform.position;
		boom.GetComponent<ParticleSystem> ().Play ();

		PoolManager.Instance.DespawnObject (gameObject);
	}

	#endregion

	#region MonoBehaviour

	void OnCollisionEnter2D(Collision2D col) 
	{
		Rigidbody2D colRigidbody = col.collider.attachedRigidbody;
		if(colRigidbody != null)
		{
			string otherTag = colRigidbody.gameObject.tag;
			// The player's root and every tagged body part count, so a limb touching the block is
			// enough to trigger it.
			if (otherTag == GameConstants.TAG_PLAYER || otherTag == GameConstants.TAG_BODY_PART)
			{
				if(!PlayerController.Instance.IsInBoostMode())
				{
					GameData.Instance.ResetNoCollisionStreak();

					playerController.ChangeState(PlayerController.PlayerState.FROZEN);
				}
				else
				{
					long addedScore = GameData.Instance.AddToScore(BlockFreezerController.ICEBREAKER_POINTS);

					SoundManager.Instance.PlaySFX (SoundManager.SFX_ACRO_DONE, 1.0f);

					CanvasManager.Instance.ShowScore(addedScore, "ICEBREAKER!\n+{0}", transform.position);

					GameData.Instance.IncrementNoCollisionStreak();

					ComboManager.Instance.ReportGoodie();

					// Random.Range with ints leaves out the upper bound, so one of the three smash
					// sounds starting at SFX_SMASH_ROCK_1 is picked.
					SoundManager.Instance.PlaySFX(SoundManager.SFX_SMASH_ROCK_1 + UnityEngine.Random.Range(0, 3), 1.0f);
				}

				// Both branches end here, so any contact with the player uses up the block.
				Explode();
			}
		}

	}

	#endregion
}

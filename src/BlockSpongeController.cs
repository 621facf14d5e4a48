/*
 * A breakable block that is harmless to the player. It takes gun damage like a rock, tints red on
 * a hit that does not destroy it, and fades back to white in Update. A boosting player smashes it.
 * A non-boosting player only triggers a bounce event and sound, once per spawn. Reset restores
 * health, tint and the bounce flag, so pooled reuse starts fresh.
 */
using System;
using UnityEngine;

public class BlockSpongeController : BlockDefaultController, ITarget
{
	#region Private fields

	private SpriteRenderer spriteRenderer;
	private bool bouncedOn = false;
	protected float health = 1.0f;

	#endregion

	#region MonoBehaviour

	protected override void Awake()
	{
		base.Awake ();

		spriteRenderer = GetComponent<SpriteRenderer>();
	}

	protected override void Update()
	{
		base.Update ();

		// The fade runs at 3 units per second until every channel is at least 1.
		if(spriteRenderer.color.r < 1.0f || spriteRenderer.color.g < 1.0f || spriteRenderer.color.b < 1.0f || spriteRenderer.color.a < 1.0f)
		{
			float dif = Time.deltaTime * 3.0f;
			float r = spriteRenderer.color.r + dif;
			float g = spriteRenderer.color.g + dif;
			float b = spriteRenderer.color.b + dif;
			float a = spriteRenderer.color.a + dif;

			spriteRenderer.color = new Color(r, g, b, a);
		}
	}

	#endregion

	#region Public methods

	public override void Reset()
	{
		base.Reset ();
		this.health = 1.0f;
		this.spriteRenderer.color = Color.white;
		this.bouncedOn = false;
	}

	public virtual void ApplyDamage(float damage)
	{
		// The same numbers apply as for rocks: two full-strength hits, each halved, bring health
		// from 1 to 0.
		health -= damage * 0.5f;
		if(health <= 0)
		{
			ProgressManager.Instance.ReportGameEvent(ProgressManager.GameEvent.ROCK_DESTROYED_WITH_GUN);

			Explode();
		}
		else
		{
			spriteRenderer.color = Color.red;
			SoundManager.Instance.PlaySFX (SoundManager.SFX_LASER_HIT_ROCK, 1.0f);
		}
	}

	void OnCollisionEnter2D(Collision2D col) 
	{
		Rigidbody2D colRigidbody = col.collider.attachedRigidbody;
		if(colRigidbody != null)
		{
			string otherTag = colRigidbody.gameObject.tag;
			if (otherTag == GameConstants.TAG_PLAYER || otherTag == GameConstants.TAG_BODY_PART)
			{
				if(PlayerController.Instance.IsInBoostMode())
				{
					ProgressManager.Instance.ReportGameEvent(ProgressManager.GameEvent.ROCK_DESTROYED_WITH_BOOST);

					Explode();
				}
				else if(!bouncedOn)
				{
					bouncedOn = true;

					ProgressManager.Instance.ReportGameEvent(ProgressManager.GameEvent.BOUNCED_ON_SPONGE_ROCK);

					// The int Range leaves out 5, so one of five boing sounds starting at
					// SFX_SPONGE_ROCK_BOING_1 plays.
					SoundManager.Instance.PlaySFX (SoundManager.SFX_SPONGE_ROCK_BOING_1 + UnityEngine.Random.Range(0, 5), 1.0f);
				}
			}
		}
	}

	#endregion

	#region Private methods
	
	private void Explode()
	{
		SoundManager.Instance.PlaySFX (SoundManager.SFX_SMASH_ROCK_1 + UnityEngine.Random.Range(0, 3), 1.0f);

		GameObject boom = PoolManager.Instance.SpawnObject ("BonusExplosion");
		boom.transform.position = this.transform.position;
		boom.GetComponent<ParticleSystem> ().Play ();

		PoolManager.Instance.DespawnObject (gameObject);
	}

	#endregion
	
	#region ITarget
	
	public override bool HurtsPlayer()
	{
		return false;
	}
	
	public void Despawn()
	{
		
	}
	
	#endregion
}

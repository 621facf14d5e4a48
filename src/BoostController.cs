/*
 * Runs the boost trail while the object is active. OnEnable sizes the particle lifetime from the
 * boost power-up or the hat's boost duration. Update shrinks the trail over the last second of
 * boost and turns itself off when boost ends.
 */
using UnityEngine;

public class BoostController : MonoBehaviour 
{
	private static float MAX_ADDED_START_LIFETIME = 0.5f;
	private static float MIN_START_LIFETIME = 0.2f;
	private ParticleSystem boostParticleSystem;
	private bool playedSfx = false;
	private float startLifetime;

	void Awake()
	{
		boostParticleSystem = GetComponent<ParticleSystem>();
	}

	void OnEnable()
	{
		float extraLifetime;
		if(GameData.Instance.IsPowerUpEnabled(PowerUp.Type.BOOST))
		{
			extraLifetime = MAX_ADDED_START_LIFETIME;
		}
		else
		{
			// The duration's share of the maximum quality scales the extra 0.5 s. For example, a
			// half share gives 0.25, for a start lifetime of 0.45 s; the power-up always gives the
			// full 0.7 s.
			extraLifetime = (((float)PlayerController.Instance.GetGravityHatProperties().boostDuration / GameConstants.MAX_PLAYER_QUALITY_VALUE) * MAX_ADDED_START_LIFETIME);
		}

		startLifetime = BoostController.MIN_START_LIFETIME + extraLifetime;
		boostParticleSystem.startLifetime = startLifetime;

		boostParticleSystem.Play ();
		// The exhaustion sound is reset on each enable, so every boost plays it once.
		playedSfx = false;
	}

	void Update()
	{
		float timeLeft = PlayerController.Instance.GetBoostTimeLeft ();

		if(timeLeft == 0)
		{
			gameObject.SetActive(false);
		}
		else if(timeLeft < 1.0f)
		{
			if(!playedSfx)
			{
				playedSfx = true;
				
				SoundManager.Instance.StopLoopableSFX();
				SoundManager.Instance.PlaySFX(SoundManager.SFX_BOOST_EXHAUSTED, 0.8f);
			}
			// Lerp clamps timeLeft to 0–1, so 0.5 s left gives half the starting lifetime.
			boostParticleSystem.startLifetime =  Mathf.Lerp (0.0f, startLifetime, timeLeft);
			if(boostParticleSystem.startLifetime < 0.01f)
			{
				gameObject.SetActive(false);
			}
		}
	}
}

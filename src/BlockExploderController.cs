using UnityEngine;

/// <summary>
/// Breaks free on its own after being held for more than two seconds, then flings the player away
/// from itself.
/// </summary>
public class BlockExploderController : BlockDefaultController
{
	private float timeAttached = 0;

	#region Public methods

	public override void Reset()
	{
		base.Reset();
		timeAttached = 0;
	}

	#endregion

	#region MonoBehaviour

	void FixedUpdate()
	{
		if(currentState == BlockState.ATTACHED)
		{
			timeAttached += Time.deltaTime;
			if(timeAttached > 2.0f)
			{
				// Detach runs before the push so the force acts on a player no longer held by the
				// joint.
				playerController.DetachFromBlock ();
				Vector2 toPlayerDirection = (playerTransform.position - transform.position).normalized;
				playerTransform.GetComponent<UnityJellySprite> ().AddForce (toPlayerDirection * 10000);
			}
		}
		else
		{
			timeAttached = 0;
		}
	}

	#endregion
}

/*
 * A block that joins itself to the gun that hit it with a chain of hinged rope pieces instead of a
 * single joint. Attach works only from IDLE: it marks the block ATTACHED, builds the rope from the
 * block to the gun and registers the block with the player. Detach calls the base behavior and
 * then destroys every rope piece if the block was held.
 */
using UnityEngine;

public class BlockRoperController : BlockDefaultController
{
	#region Private fields

	private GameObject ropePiecePrefab;
	private GameObject[] ropePieces;

	#endregion

	#region MonoBehaviour

	protected override void Awake ()
	{
		base.Awake ();
		// The rope-piece prefab is loaded once per block and cloned for each piece in CreateRope.
		this.ropePiecePrefab = (GameObject) Resources.Load("Prefabs/RopePiece", typeof(GameObject));
	}

	#endregion

	#region IBlock

	public override void Detach()
	{
		// The state is read before base.Detach runs, so the check reflects whether the block was
		// held when Detach was called.
		bool held = currentState == BlockState.ATTACHED;
		base.Detach();
		// Letting go of a held block takes its rope pieces away.
		if(held)
		{
			foreach(GameObject ropePiece in ropePieces)
			{
				Destroy(ropePiece);
			}
		}
	}

	public override void Attach(Collision2D collision, LimbController shootingGun)
	{
		if(currentState == BlockState.IDLE)
		{
			alreadyAttached = true;
			
			ChangeState(BlockState.ATTACHED);
			playerController.ResetTimeFloating();

			// The returned array is kept so that Detach can destroy every piece later.
			ropePieces = CreateRope(transform.gameObject.GetComponent<Rigidbody2D>(), shootingGun.GetComponent<Rigidbody2D>());

			playerController.SetAttachedBlock(this);
		}
	}

	#endregion

	#region Private methods

	private GameObject[] CreateRope(Rigidbody2D start, Rigidbody2D end)
	{
		Vector3 pointA = start.transform.position;
		Vector3 pointB = end.transform.position;
		
		Vector3 direction = (pointB - pointA).normalized;
		float angle = (Mathf.Atan2(direction.y, direction.x)) * Mathf.Rad2Deg;
		
		float width = (ropePiecePrefab.GetComponent<SpriteRenderer>().bounds.size.x);
		// Rounding up makes the chain reach the gun. A 2.5-unit gap with 0.5-wide pieces needs 5
		// pieces, and a 2.6-unit gap needs 6.
		int pieces = Mathf.CeilToInt ((pointB - pointA).magnitude / width);
		GameObject[] pieceList = new GameObject[pieces];
		
		GameObject first = null;
		GameObject last = null;
		
		for(int i = 0; i < pieces; i++)
		{
			Vector3 posPoint = pointA + (direction * (width * i));
			
			GameObject pieceObject = Instantiate(ropePiecePrefab, posPoint, Quaternion.Euler (new Vector3 (0, 0, angle)));
			pieceObject.GetComponent<SpriteRenderer>().color = tentacleColor;

			pieceList[i] = pieceObject;
			
			if (last != null)
			{
				// Each piece's own HingeJoint2D is linked to the next piece, so the chain is built
				// from the block toward the gun.
				HingeJoint2D joint = last.GetComponent<HingeJoint2D>();
				joint.connectedBody = pieceObject.GetComponent<Rigidbody2D>();
			}
			else
			{
				first = pieceObject;
			}
			
			last = pieceObject;
		}
		
		HingeJoint2D lastJoint = last.GetComponent<HingeJoint2D>();
		lastJoint.useLimits = false;
		lastJoint.connectedBody = end.gameObject.GetComponent<Rigidbody2D>();
		// The far end of the chain hinges on the gun's anchor point with no angle limits.
		lastJoint.connectedAnchor = end.GetComponent<LimbController>().gunAnchor;
		
		// The first piece gets an extra hinge tying it to the block. The anchor is offset to the
		// piece's left edge so the joint sits at the block end.
		HingeJoint2D firstJoint = first.gameObject.AddComponent<HingeJoint2D>();
		firstJoint.useLimits = false;
		firstJoint.connectedBody = start.gameObject.GetComponent<Rigidbody2D>();
		firstJoint.anchor = (Vector3.left * .465f);

		return pieceList;
	}

	#endregion

}

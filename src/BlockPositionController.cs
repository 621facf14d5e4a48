/*
 * Places a block at the point where it spawned and can slide it between two points. Reset records
 * the current position as both start and end and anchors any SpringJoint2D to it. While movable is
 * set, FixedUpdate moves the block back and forth along the line.
 */
using UnityEngine;

public class BlockPositionController : MonoBehaviour 
{
	#region Public fields

	/// <summary>
	/// Other controllers read this, for example to decide when the block has scrolled off-screen.
	/// </summary>
	public Vector2 endPosition;

	#endregion

	#region Private fields

	private static int TEXTURE_WIDTH = 128;
	private Vector2 startPosition;
	private float currentMovementLerp = 0;
	public bool movable = false;

	#endregion

	#region MonoBehaviour

	void Awake()
	{
		Reset();
	}
	
	void Start()
	{
		this.currentMovementLerp = 0;
	}
	
	public void Reset()
	{
		movable = false;
		this.startPosition = transform.position;
		if(movable)
		{
			this.endPosition = startPosition - (((Vector2)(Quaternion.AngleAxis(UnityEngine.Random.Range(45, 135), Vector3.forward) * Vector3.right)) * UnityEngine.Random.Range(2f, 6f));

			LineRenderer line = transform.GetOrAddComponent<LineRenderer>();
			line.SetVertexCount(2);
			line.SetWidth(0.32f, 0.32f);
			
			line.SetPosition(0, startPosition);
			line.SetPosition(1, endPosition);
			
			float distance = (endPosition - startPosition).magnitude;
			line.material = (GameResourceManager.Instance.trackMaterials[UnityEngine.Random.Range(0, GameResourceManager.Instance.trackMaterials.Length)]);
			line.material.SetTextureScale("_MainTex", new Vector2(distance / (BlockPositionController.TEXTURE_WIDTH / (GameConstants.SCREEN_SIZE.y / (GameController.Instance.GetGameCameraOrthoSize() * 2.0f))), 1.0f));
		}
		else
		{
			this.endPosition = startPosition;
			// An optional spring is pinned to the spawn point, so the block is pulled back to
			// where it appeared.
			SpringJoint2D spring = GetComponent<SpringJoint2D>();
			if(spring != null)
			{
				spring.connectedAnchor = endPosition;
			}
		}
	}

	void FixedUpdate()
	{
		if(movable)
		{
			// |sin(t*0.5)| runs from 0 to 1 and back every 2π seconds (about 6.3 s). At t = π it
			// is 1, so the block sits at endPosition.
			currentMovementLerp = Mathf.Abs(Mathf.Sin(Time.time * .5f));
			Vector2 currentMovementPos = Vector2.Lerp(startPosition, endPosition, currentMovementLerp);
			transform.position = currentMovementPos;
		}
	}

	#endregion
}

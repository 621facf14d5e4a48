using UnityEngine;

public class ObjectTracker : MonoBehaviour {
	private GameObject attackIndicator;
	private GameObject lastHighlightedTarget;
	private GameObject lastHighlightedBlock;
	private Transform playerTransform;

	// The object we will attach to when firing the harpoon
	public GameObject blockToHarpoon;

	// The object we will fire at
	public GameObject targetToShoot;

	// Attack indicator sprites
	public Sprite[] attackIndicators;
	private enum AttackIndicatorType { ENEMY, TRASH, VICTIM };
	private AttackIndicatorType currentIndicatorType;
	private SpriteRenderer[] attackIndicatorSpriteRenderers;

	private void Awake()
	{
		attackIndicator = Camera.main.transform.FindChild("AttackIndicator").gameObject;
		attackIndicatorSpriteRenderers = attackIndicator.GetComponentsInChildren<SpriteRenderer>();
	}

	// Use this for initialization
	private void Start () {
		playerTransform = GameObject.FindGameObjectWithTag(GameConstants.TAG_PLAYER).transform;
		attackIndicator.SetActive(false);
	}
	
	// Update is called once per frame
	private void Update () {
		if(PlayerController.Instance.playerState == PlayerController.PlayerState.ALIVE)
		{
			// Find the objects to highlight
			FindItemsToHighlight(out blockToHarpoon, out targetToShoot);

			// Check if we must unhighlight an item
			if(blockToHarpoon != lastHighlightedBlock && lastHighlightedBlock != null)
			{
				((IBlock)lastHighlightedBlock.GetComponent(typeof(IBlock))).Highlight(false);
				lastHighlightedBlock = null;
			}

			// Check if we have to highlight a homing device
			IBlock highlightedBlock = null;
			ITarget highlightedTarget = null;
			bool inBoostMode = PlayerController.Instance.IsInBoostMode();
			if(!inBoostMode && blockToHarpoon != null)
			{
				// Highlight the item if not already highlighted
				highlightedBlock = (IBlock) blockToHarpoon.GetComponent(typeof(IBlock));
				if(blockToHarpoon != lastHighlightedBlock)
				{
					// Unhighlight previous block if exists
					if(lastHighlightedBlock != null)
					{
						// This sits behind lastHighlightedBlock != null, which the step above
						// always clears beforehand, so it is never reached.
						highlightedBlock.Highlight(false);
					}

					// Track this block
					lastHighlightedBlock = blockToHarpoon;
					highlightedBlock.Highlight(true);
				}
			}

			// Check if we must highlight an attack target
			if(targetToShoot != null)
			{
				// Show the attack indicator
				attackIndicator.SetActive(true);
					
				// Make it the current targetToShoot
				if(targetToShoot != lastHighlightedTarget)
				{
					// The zoom-in animation plays only when the target changes, not on every frame
					// it stays selected.
					lastHighlightedTarget = targetToShoot;

					// Select the attackindicator based on target type
					attackIndicator.GetComponent<Animator>().Play("AttackIndicatorZoomIn");
				}

				// Show the indicator around it
				attackIndicator.transform.localPosition = Camera.main.transform.InverseTransformPoint(targetToShoot.transform.position);
				// The indicator copies the target's scale so that it surrounds targets of
				// different sizes.
				attackIndicator.transform.localScale = targetToShoot.transform.localScale;

				// Change the indicator based on the type... or just reset it if the type
				// is the same
				if(targetToShoot.GetComponent<AnimalTarget>() != null)
				{
					// Victim
					ChangeIndicatorType(AttackIndicatorType.VICTIM);
				}
				else if(targetToShoot.GetComponent<BombTarget>() != null || targetToShoot.GetComponent<ToxicTarget>() != null)
				{
					// Enemy
					ChangeIndicatorType(AttackIndicatorType.ENEMY);
				}
				else
				{
					// Trash
					ChangeIndicatorType(AttackIndicatorType.TRASH);
				}
					
				// Highlight the target
				highlightedTarget = (ITarget) targetToShoot.GetComponent(typeof(ITarget));
			}
			else
			{
				DisableAttackIndicator();
			}
		}
		else
		{
			DisableAttackIndicator();
		}
	}

	// Disable the attack indicator
	private void DisableAttackIndicator()
	{
		// Disable the attack indicator
		if(attackIndicator != null && attackIndicator.activeInHierarchy)
		{
			attackIndicator.SetActive(false);
		}
	}
	
	// Finds the items to highlight
	private void FindItemsToHighlight(out GameObject blockObject, out GameObject targetObject)
	{
		// Get all the blocks in the scene
		GameObject[] blockObjects = GameObject.FindGameObjectsWithTag(GameConstants.TAG_BLOCK);
		GameObject[] targetObjects = GameObject.FindGameObjectsWithTag(GameConstants.TAG_TARGET);
		bool keepPreviousBlock = false;
		blockObject = null;
		targetObject = null;
		
		// Use variables to help track the most desirable item
		float closestBlockDistance = float.MaxValue;
		float closestTargetDistance = float.MaxValue;

		// Get the height and width of the screen in game coordinates
		float camOrthoSize = GameController.Instance.GetGameCameraOrthoSize();
		// The half width is the ortho size times the aspect ratio, matching the camera-local
		// coordinates of the checks below.
		float halfScreenWidth = GameConstants.ASPECT_RATIO * camOrthoSize;

		// Go through all the blocks and determine which one is closest to the player
		// but which is not behind it... and is closer than all previous objects
		foreach(GameObject block in blockObjects)
		{
			// Get the distance from this block to the player
			float deltaHeight = block.transform.position.y - playerTransform.position.y;
			float distance = Vector2.Distance(block.transform.position, playerTransform.position);
			Vector3 cameraLocalPosition = Camera.main.transform.InverseTransformPoint(block.transform.position);
			IBlock iblock = block.GetComponent(typeof(IBlock)) as IBlock;
			
			// Make sure the block is not too far above (behind) the falling player and closer than the
			// previous closest
			if(deltaHeight < GameController.Instance.GetBlockHighlightMaxDistance())
			{
				// The block last attached to is never chosen as the closest and is only kept as a
				// fallback below.
				if(PlayerController.Instance.lastAttachedBlock == iblock)
				{
					keepPreviousBlock = true;
				}
				else if(distance < closestBlockDistance)
				{
					// Get the extents for this block
					Vector3 extents = block.GetComponent<SpriteRenderer>().bounds.extents;
					
					// Make sure the block is not off the screen, the left and right side
					// consider the extents also
					if(cameraLocalPosition.x >= -halfScreenWidth - extents.x &&
					   cameraLocalPosition.x <= halfScreenWidth + extents.x &&
					   cameraLocalPosition.y >= -camOrthoSize - extents.y &&
					   cameraLocalPosition.y <= camOrthoSize + extents.y)
					{
						blockObject = block;
						closestBlockDistance = distance;
					}
				}
			}
		}

		// If block was not found and keepPervious flagged, keep it
		if(blockObject == null && keepPreviousBlock)
		{
			// The fallback is used only when no other block qualified; a destroyed block compares
			// equal to null through Unity's Component check, so it is skipped.
			Component c = PlayerController.Instance.lastAttachedBlock as Component;
			if(c != null)
			{
				blockObject = c.gameObject;
			}
		}
		
		// Go through all the targets and determine which one is closest to the player
		// while being closer than all previous objects
		foreach(GameObject target in targetObjects)
		{
			// Get the distance from this target to the player
			float distance = Vector2.Distance(target.transform.position, playerTransform.position);
			Vector3 cameraLocalPosition = Camera.main.transform.InverseTransformPoint(target.transform.position);
			
			if(distance < closestTargetDistance)
			{
				Vector3 extents = target.GetComponent<SpriteRenderer>().bounds.extents;
				
				// Make sure the target is not off the screen
				if(cameraLocalPosition.x >= -halfScreenWidth &&
				   cameraLocalPosition.x <= halfScreenWidth &&
				   cameraLocalPosition.y >= -camOrthoSize &&
				   cameraLocalPosition.y <= camOrthoSize)
				{
					targetObject = target;
					closestTargetDistance = distance;
				}
			}
		}
	}

	// Changes the indicator sprite to the requested type
	private void ChangeIndicatorType(AttackIndicatorType type)
	{
		// Sprites are swapped only on a change of type; the attackIndicators array needs one
		// sprite per enum value, in ENEMY, TRASH, VICTIM order.
		if(type != currentIndicatorType)
		{
			foreach(SpriteRenderer spriteRenderer  in attackIndicatorSpriteRenderers)
			{
				spriteRenderer.sprite = attackIndicators[(int)type];
			}
			currentIndicatorType = type;
		}
	}
}

/*
 * When it starts, this body object pins its hinge to the player's jelly body. It uses the first
 * reference point and the hat's body anchor scaled by 0.3. If no object has the player tag, the
 * joint is left unchanged.
 */
using UnityEngine;

public class BodyController : MonoBehaviour 
{
	#region MonoBehaviour

	void Start () 
	{
		GameObject player = GameObject.FindGameObjectWithTag(GameConstants.TAG_PLAYER);
        if (player != null)
        {
            UnityJellySprite jellySprite = player.GetComponent<UnityJellySprite>();
            HingeJoint2D joint = GetComponent<HingeJoint2D>();
			joint.connectedBody = jellySprite.ReferencePoints [0].Body2D;
			joint.connectedAnchor = player.GetComponent<GravityHatProperties>().bodyAnchorPoint * 0.3f;
        }
    }

	#endregion
}

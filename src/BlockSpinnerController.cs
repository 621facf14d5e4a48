/*
 * A block that keeps whatever it is tethered to moving. The harpoon tether is a fixed-length
 * DistanceJoint2D. While the block is attached, every physics step pushes the rope body along its
 * own direction of travel.
 */
using UnityEngine;

public class BlockSpinnerController : BlockDefaultController
{
    #region MonoBehaviour

    void FixedUpdate()
    {
        if(currentState == BlockState.ATTACHED)
        {
            // Force follows the current velocity, so the motion keeps speeding up in its own
            // direction. A body at rest has a zero normalized velocity and gets no push.
            Vector2 ropeDirection = rope.GetComponent<Rigidbody2D>().velocity.normalized;
            rope.GetComponent<Rigidbody2D>().AddForce(ropeDirection * 500);
        }
    }

    #endregion

    #region Private methods

    protected override AnchoredJoint2D CreateJoint(Collision2D collision, LimbController shootingGun)
    {
        float distFromGun = Vector2.Distance(transform.position, shootingGun.transform.position);
        DistanceJoint2D joint = shootingGun.gameObject.AddComponent(typeof(DistanceJoint2D)) as DistanceJoint2D;

        joint.anchor = shootingGun.gunAnchor;
        joint.connectedBody = this.GetComponent<Rigidbody2D>();
        joint.connectedAnchor = transform.InverseTransformPoint(collision.contacts[0].point);
        // The length is set from the gun to the block's centre, not to the contact point the joint
        // is anchored at.
        joint.distance = distFromGun;

        return joint;
    }

    #endregion
}

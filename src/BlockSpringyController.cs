/*
 * The block is tethered with a loose spring. A SpringJoint2D on the gun, anchored where the
 * harpoon struck, replaces the default joint. It oscillates at 1 Hz with a damping ratio of 0.01,
 * so it barely settles.
 */
using UnityEngine;

public class BlockSpringyController : BlockDefaultController
{
    #region Private methods

    protected override AnchoredJoint2D CreateJoint(Collision2D collision, LimbController shootingGun)
    {
        float distFromGun = Vector2.Distance(transform.position, shootingGun.transform.position);
        SpringJoint2D joint = shootingGun.gameObject.AddComponent(typeof(SpringJoint2D)) as SpringJoint2D;

        joint.anchor = shootingGun.gunAnchor;
        joint.connectedBody = this.GetComponent<Rigidbody2D>();
        joint.connectedAnchor = transform.InverseTransformPoint(collision.contacts[0].point);
        // The rest length is the distance from the gun to the block's centre at the moment of the
        // hit.
        joint.distance = distFromGun;
        joint.frequency = 1.0f;
        joint.dampingRatio = 0.01f;

        return joint;
    }

    #endregion
}

using UnityEngine;

namespace Example
{
	/// <summary>The host's part of the engine's joint solver, which the engine stand-in leaves out:
	/// after each frame it pulls every enabled hinge (pinned) and distance joint (held at its length)
	/// of the scene back together and takes out the bodies' motion along it. Springs are left alone.
	/// Placed in scenes whose hanging things must hang (the trash gallery, the credits).</summary>
	public class JointSolver : MonoBehaviour
	{
		void LateUpdate()
		{
			AnchoredJoint2D[] joints = FindObjectsOfType<AnchoredJoint2D>();
			for (int pass = 0; pass < 4; pass++)
				foreach (AnchoredJoint2D joint in joints)
					if (joint.enabled && joint.connectedBody != null && !(joint is SpringJoint2D)) Solve(joint);
		}

		private static void Solve(AnchoredJoint2D joint)
		{
			Rigidbody2D a = joint.GetComponent<Rigidbody2D>(), b = joint.connectedBody;
			float wa = Weight(a), wb = Weight(b);
			if (wa + wb == 0) return;
			Vector2 gap = (Vector2)b.transform.TransformPoint(joint.connectedAnchor) - (Vector2)joint.transform.TransformPoint(joint.anchor);
			Vector2 relative = (b != null ? b.velocity : Vector2.zero) - (a != null ? a.velocity : Vector2.zero);
			DistanceJoint2D rope = joint as DistanceJoint2D;
			if (rope != null)
			{
				float length = gap.magnitude;
				if (length < 1e-5f || (rope.maxDistanceOnly && length <= rope.distance)) return;
				Vector2 along = gap / length;
				gap = along * (length - rope.distance);
				relative = along * Vector2.Dot(relative, along);
			}
			if (wa > 0) { a.position += gap * (wa / (wa + wb)); a.velocity += relative * (wa / (wa + wb)); }
			if (wb > 0) { b.position -= gap * (wb / (wa + wb)); b.velocity -= relative * (wb / (wa + wb)); }
		}

		private static float Weight(Rigidbody2D body)
		{
			return body == null || body.isKinematic ? 0 : 1f / body.mass;
		}
	}
}

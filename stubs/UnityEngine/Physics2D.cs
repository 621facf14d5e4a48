// Stand-in for the Unity engine's 2D physics, written for this project's scripts: bodies are
// integrated under gravity and forces; joints are solved (hinges pin their anchors together within
// their limits, distance joints hold their length, springs pull towards it); solid colliders of two
// bodies are pushed apart and lose their speed towards each other; overlapping colliders send
// contact messages; overlap queries work. Bodies do not turn by themselves (no torque).
using System;
using System.Collections.Generic;
using StandIn;

namespace UnityEngine
{
	public enum ForceMode2D { Force, Impulse }

	public struct LayerMask
	{
		public int value;
		public static implicit operator int(LayerMask mask) { return mask.value; }
		public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }
	}

	public sealed class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float angularVelocity;
		public float mass = 1f;
		public float gravityScale = 1f;
		public bool isKinematic;
		public bool freezeRotation;
		public float drag;
		private Vector2 force;

		public Vector2 position
		{
			get { return transform.position; }
			set { transform.position = new Vector3(value.x, value.y, transform.position.z); }
		}

		public float rotation
		{
			get { return transform.eulerAngles.z; }
			set { Vector3 e = transform.eulerAngles; transform.eulerAngles = new Vector3(e.x, e.y, value); }
		}

		public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
		{
			if (isKinematic) return;
			if (mode == ForceMode2D.Impulse) velocity += force / mass;
			else this.force += force;
		}

		internal void Integrate(float dt)
		{
			if (isKinematic) { force = Vector2.zero; return; }
			velocity += (Physics2D.gravity * gravityScale + force / mass) * dt;
			velocity *= 1f / (1f + drag * dt);
			force = Vector2.zero;
			position += velocity * dt;
			if (!freezeRotation && angularVelocity != 0) rotation += angularVelocity * dt;
		}
	}

	public class Collider2D : Behaviour
	{
		public bool isTrigger;
		public Vector2 offset;

		public Rigidbody2D attachedRigidbody { get { return GetComponentInParent<Rigidbody2D>(); } }

		internal Vector2 Center() { return transform.TransformPoint(offset); }
		internal virtual float Radius() { return 0; }
	}

	public sealed class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;

		internal override float Radius()
		{
			Vector3 s = transform.lossyScale;
			return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y));
		}
	}

	public struct ContactPoint2D
	{
		public Vector2 point;
		public Vector2 normal;
	}

	public class Collision2D
	{
		public Collider2D collider;
		public Rigidbody2D rigidbody;
		public ContactPoint2D[] contacts;

		public GameObject gameObject { get { return rigidbody != null ? rigidbody.gameObject : collider.gameObject; } }
	}

	public static class Physics2D
	{
		public static Vector2 gravity = new Vector2(0, -9.81f);
		private static readonly HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
		private static readonly HashSet<(int, int)> ignoredLayers = new HashSet<(int, int)>();

		internal static void Reset()
		{
			gravity = new Vector2(0, -9.81f);
			touching.Clear();
			ignoredLayers.Clear();
		}

		/// <summary>The project's layer collision matrix: colliders on these two layers never touch.</summary>
		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
		{
			(int, int) key = (Math.Min(layer1, layer2), Math.Max(layer1, layer2));
			if (ignore) ignoredLayers.Add(key); else ignoredLayers.Remove(key);
		}

		private static bool Ignored(Collider2D a, Collider2D b)
		{
			int la = a.gameObject.layer, lb = b.gameObject.layer;
			return ignoredLayers.Contains((Math.Min(la, lb), Math.Max(la, lb)));
		}

		private static bool Live(Component c) { return !c.destroyed && c.gameObject.activeInHierarchy; }

		// Passes over the joints and contacts in each step, and the overlap left between touching
		// colliders so that a resting contact stays one contact.
		private const int PASSES = 16;
		private const float SLOP = 0.01f;

		internal static void Simulate(float dt, List<Component> components)
		{
			List<Collider2D> colliders = new List<Collider2D>();
			List<SpringJoint2D> springs = new List<SpringJoint2D>();
			List<AnchoredJoint2D> rigid = new List<AnchoredJoint2D>();
			List<Rigidbody2D> bodies = new List<Rigidbody2D>();
			foreach (Component c in components.ToArray())
			{
				if (!Live(c)) continue;
				if (c is Rigidbody2D rb) bodies.Add(rb);
				else if (c is Collider2D col && col.enabled) colliders.Add(col);
				else if (c is SpringJoint2D spring && spring.enabled && spring.frequency > 0) springs.Add(spring);
				else if (c is AnchoredJoint2D joint && joint.enabled) rigid.Add(joint);
			}
			foreach (SpringJoint2D spring in springs) Pull(spring, dt);
			foreach (Rigidbody2D rb in bodies) rb.Integrate(dt);
			HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
			List<(Collider2D, Collider2D)> entered = new List<(Collider2D, Collider2D)>();
			List<(Collider2D, Collider2D, Rigidbody2D, Rigidbody2D)> solid = new List<(Collider2D, Collider2D, Rigidbody2D, Rigidbody2D)>();
			for (int i = 0; i < colliders.Count; i++)
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Collider2D a = colliders[i], b = colliders[j];
					if (a.transform.root == b.transform.root || Ignored(a, b) || !Overlap(a, b)) continue;
					(Collider2D, Collider2D) key = a.instanceId < b.instanceId ? (a, b) : (b, a);
					now.Add(key);
					if (!touching.Contains(key)) entered.Add(key);
					Rigidbody2D ra = a.attachedRigidbody, rb = b.attachedRigidbody;
					if (!a.isTrigger && !b.isTrigger && ra != rb) solid.Add((a, b, ra, rb));
				}
			for (int pass = 0; pass < PASSES; pass++)
			{
				foreach (AnchoredJoint2D joint in rigid) Hold(joint);
				foreach ((Collider2D a, Collider2D b, Rigidbody2D ra, Rigidbody2D rb) in solid) Separate(a, b, ra, rb);
			}
			touching.Clear();
			touching.UnionWith(now);
			foreach ((Collider2D a, Collider2D b) in entered)
			{
				if (!Live(a) || !Live(b) || !a.enabled || !b.enabled) continue;
				if (a.isTrigger || b.isTrigger)
				{
					Tell(a, "OnTriggerEnter2D", b);
					Tell(b, "OnTriggerEnter2D", a);
				}
				else
				{
					Vector2 ca = a.Center(), cb = b.Center();
					Vector2 dir = (cb - ca).sqrMagnitude > 0 ? (cb - ca).normalized : Vector2.up;
					Vector2 point = ca + dir * Mathf.Min(a.Radius(), (cb - ca).magnitude);
					Tell(a, "OnCollisionEnter2D", Contact(b, point, -dir));
					Tell(b, "OnCollisionEnter2D", Contact(a, point, dir));
				}
			}
		}

		private static float Weight(Rigidbody2D body)
		{
			return body == null || body.isKinematic ? 0 : 1f / body.mass;
		}

		private static Vector2 Velocity(Rigidbody2D body)
		{
			return body == null ? Vector2.zero : body.velocity;
		}

		// A joint's anchor is in its own body's space; the connected anchor in the connected body's,
		// or in the world's without one.
		private static Vector2 Gap(AnchoredJoint2D joint)
		{
			Rigidbody2D other = joint.connectedBody;
			Vector2 end = other != null ? (Vector2)other.transform.TransformPoint(joint.connectedAnchor) : joint.connectedAnchor;
			return end - (Vector2)joint.transform.TransformPoint(joint.anchor);
		}

		// Moves the two bodies by their share of the gap between them (the lighter moves more) and
		// takes the relative velocity out of their motion the same way.
		private static void Push(Rigidbody2D a, Rigidbody2D b, Vector2 gap, Vector2 relative)
		{
			float wa = Weight(a), wb = Weight(b);
			if (wa + wb == 0) return;
			if (wa > 0) { a.position += gap * (wa / (wa + wb)); a.velocity += relative * (wa / (wa + wb)); }
			if (wb > 0) { b.position -= gap * (wb / (wa + wb)); b.velocity -= relative * (wb / (wa + wb)); }
		}

		/// <summary>A spring: a soft pull towards its distance, as an impulse before the bodies move.</summary>
		private static void Pull(SpringJoint2D spring, float dt)
		{
			Rigidbody2D a = spring.GetComponent<Rigidbody2D>(), b = spring.connectedBody;
			float inverseMass = Weight(a) + Weight(b);
			Vector2 gap = Gap(spring);
			float length = gap.magnitude;
			if (inverseMass == 0 || length < 1e-5f) return;
			Vector2 along = gap / length;
			float omega = 2 * Mathf.PI * spring.frequency;
			float stiffness = omega * omega / inverseMass, damping = 2 * spring.dampingRatio * omega / inverseMass;
			float softness = 1 / (dt * (damping + dt * stiffness));
			float bias = (length - spring.distance) * dt * stiffness * softness;
			float impulse = (Vector2.Dot(Velocity(b) - Velocity(a), along) + bias) / (inverseMass + softness);
			if (a != null && !a.isKinematic) a.velocity += along * (impulse * Weight(a));
			if (b != null && !b.isKinematic) b.velocity -= along * (impulse * Weight(b));
		}

		/// <summary>A rigid joint: a hinge pins its anchors together (turning its body back within the
		/// limits), a distance joint or a spring of no frequency holds the distance (at most it, with
		/// maxDistanceOnly).</summary>
		private static void Hold(AnchoredJoint2D joint)
		{
			Rigidbody2D a = joint.GetComponent<Rigidbody2D>(), b = joint.connectedBody;
			HingeJoint2D hinge = joint as HingeJoint2D;
			if (hinge != null && hinge.useLimits && Weight(a) > 0)
			{
				float angle = hinge.jointAngle, limited = Mathf.Clamp(angle, hinge.limits.min, hinge.limits.max);
				if (limited != angle) { a.rotation += limited - angle; a.angularVelocity = 0; }
			}
			Vector2 gap = Gap(joint);
			Vector2 relative = Velocity(b) - Velocity(a);
			if (hinge == null)
			{
				DistanceJoint2D rope = joint as DistanceJoint2D;
				float distance = rope != null ? rope.distance : ((SpringJoint2D)joint).distance;
				float length = gap.magnitude;
				if (length < 1e-5f || (rope != null && rope.maxDistanceOnly && length <= distance)) return;
				Vector2 along = gap / length;
				float parting = Vector2.Dot(relative, along);
				gap = along * (length - distance);
				relative = rope != null && rope.maxDistanceOnly && parting < 0 ? Vector2.zero : along * parting;
			}
			Push(a, b, gap, relative);
		}

		/// <summary>Pushes two solid colliders apart (to within the slop) and stops them closing.</summary>
		private static void Separate(Collider2D a, Collider2D b, Rigidbody2D ra, Rigidbody2D rb)
		{
			Vector2 between = b.Center() - a.Center();
			float distance = between.magnitude, depth = a.Radius() + b.Radius() - distance;
			if (depth <= 0) return;
			Vector2 normal = distance > 1e-5f ? between / distance : Vector2.up;
			float closing = Vector2.Dot(Velocity(rb) - Velocity(ra), normal);
			Push(ra, rb, -normal * Mathf.Max(0, depth - SLOP), closing < 0 ? normal * closing : Vector2.zero);
		}

		private static Collision2D Contact(Collider2D other, Vector2 point, Vector2 normal)
		{
			return new Collision2D { collider = other, rigidbody = other.attachedRigidbody, contacts = new[] { new ContactPoint2D { point = point, normal = normal } } };
		}

		// A contact message goes to the collider's object and, if another, to its body's object.
		private static void Tell(Collider2D target, string message, object arg)
		{
			GameObject first = target.gameObject;
			first.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
			Rigidbody2D rb = target.attachedRigidbody;
			if (rb != null && rb.gameObject != first && Live(rb)) rb.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
		}

		private static bool Overlap(Collider2D a, Collider2D b)
		{
			float r = a.Radius() + b.Radius();
			return (a.Center() - b.Center()).sqrMagnitude < r * r;
		}

		public static int OverlapCircleNonAlloc(Vector2 point, float radius, Collider2D[] results, int layerMask = -1)
		{
			int n = 0;
			foreach (GameObject go in Engine.AllObjects())
			{
				if (!go.activeInHierarchy || ((1 << go.layer) & layerMask) == 0) continue;
				foreach (Collider2D c in go.GetComponents<Collider2D>())
				{
					if (n == results.Length) return n;
					if (c.enabled && (c.Center() - point).sqrMagnitude < (c.Radius() + radius) * (c.Radius() + radius))
						results[n++] = c;
				}
			}
			return n;
		}
	}

	public class Joint2D : Behaviour
	{
		public Rigidbody2D connectedBody;
	}

	public class AnchoredJoint2D : Joint2D
	{
		public Vector2 anchor;
		public Vector2 connectedAnchor;
	}

	public struct JointAngleLimits2D
	{
		public float min;
		public float max;
	}

	public sealed class HingeJoint2D : AnchoredJoint2D
	{
		public bool useLimits;
		public JointAngleLimits2D limits;

		// The body's turn relative to the connected body (or to the world without one).
		public float jointAngle
		{
			get
			{
				float own = transform.eulerAngles.z;
				float other = connectedBody != null ? connectedBody.transform.eulerAngles.z : 0;
				return Mathf.DeltaAngle(other, own);
			}
		}
	}

	public sealed class SpringJoint2D : AnchoredJoint2D
	{
		private float length = 1f;
		// A length is never below zero, however much a script takes off it.
		public float distance { get { return length; } set { length = Mathf.Max(0, value); } }
		public float frequency;
		public float dampingRatio;
	}

	public sealed class DistanceJoint2D : AnchoredJoint2D
	{
		public float distance = 1f;
		public bool maxDistanceOnly;
	}
}

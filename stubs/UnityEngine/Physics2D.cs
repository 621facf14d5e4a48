// Stand-in for the Unity engine's 2D physics, written for this project's scripts: bodies are
// integrated under gravity and forces, overlapping colliders send contact messages (no collision
// response), overlap queries work; joints only hold their settings (they are not solved).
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

		public Bounds bounds { get { Vector2 e = Extents(); return new Bounds(Center(), new Vector3(e.x * 2, e.y * 2, 0)); } }

		internal Vector2 Center() { return transform.TransformPoint(offset); }
		internal virtual Vector2 Extents() { return Vector2.zero; }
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

		internal override Vector2 Extents() { float r = Radius(); return new Vector2(r, r); }
	}

	// Treated as an axis-aligned box of its scaled size.
	public sealed class BoxCollider2D : Collider2D
	{
		public Vector2 size = Vector2.one;

		internal override Vector2 Extents()
		{
			Vector3 s = transform.lossyScale;
			return new Vector2(Mathf.Abs(size.x * s.x) * 0.5f, Mathf.Abs(size.y * s.y) * 0.5f);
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
		public Transform transform { get { return gameObject.transform; } }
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

		internal static void Simulate(float dt, List<Component> components)
		{
			List<Collider2D> colliders = new List<Collider2D>();
			foreach (Component c in components.ToArray())
			{
				if (c is Rigidbody2D rb && Live(rb)) rb.Integrate(dt);
				else if (c is Collider2D col) colliders.Add(col);
			}
			colliders.RemoveAll(c => !Live(c) || !c.enabled);
			HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
			List<(Collider2D, Collider2D)> entered = new List<(Collider2D, Collider2D)>();
			for (int i = 0; i < colliders.Count; i++)
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Collider2D a = colliders[i], b = colliders[j];
					if (a.transform.root == b.transform.root || Ignored(a, b) || !Overlap(a, b)) continue;
					(Collider2D, Collider2D) key = a.instanceId < b.instanceId ? (a, b) : (b, a);
					now.Add(key);
					if (!touching.Contains(key)) entered.Add(key);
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
					Vector2 point = ca + dir * Mathf.Min(a.Extents().x, (cb - ca).magnitude);
					Tell(a, "OnCollisionEnter2D", Contact(b, point, -dir));
					Tell(b, "OnCollisionEnter2D", Contact(a, point, dir));
				}
			}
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
			Vector2 ca = a.Center(), cb = b.Center();
			float ra = a.Radius(), rb = b.Radius();
			if (a is CircleCollider2D && b is CircleCollider2D) return (ca - cb).sqrMagnitude < (ra + rb) * (ra + rb);
			if (a is CircleCollider2D) return CircleBox(ca, ra, cb, b.Extents());
			if (b is CircleCollider2D) return CircleBox(cb, rb, ca, a.Extents());
			Vector2 ea = a.Extents(), eb = b.Extents();
			return Mathf.Abs(ca.x - cb.x) < ea.x + eb.x && Mathf.Abs(ca.y - cb.y) < ea.y + eb.y;
		}

		private static bool CircleBox(Vector2 c, float r, Vector2 box, Vector2 e)
		{
			Vector2 closest = new Vector2(Mathf.Clamp(c.x, box.x - e.x, box.x + e.x), Mathf.Clamp(c.y, box.y - e.y, box.y + e.y));
			return (c - closest).sqrMagnitude < r * r;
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
					if (c.enabled && (c is CircleCollider2D
						? (c.Center() - point).sqrMagnitude < (c.Radius() + radius) * (c.Radius() + radius)
						: CircleBox(point, radius, c.Center(), c.Extents())))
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
		public float distance = 1f;
		public float frequency;
		public float dampingRatio;
	}

	public sealed class DistanceJoint2D : AnchoredJoint2D
	{
		public float distance = 1f;
		public bool maxDistanceOnly;
	}
}

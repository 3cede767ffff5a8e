// Stand-in for the Unity engine's physics (UnityEngine), plain: colliders are world axis-aligned
// boxes at their object's position, bodies move by their velocity and stop at solid colliders,
// contacts send the collision and trigger messages. No rotation physics.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Imitates Unity's physics with world axis-aligned boxes: each collider's box is its object's
	/// position plus a centre and size given by the collider type. Step moves each active
	/// non-kinematic body one axis at a time and cuts each move short at solid boxes. It then
	/// compares the pairs touching now with the last step's contacts to send enter and exit
	/// messages. Raycast and OverlapSphere test the same boxes.
	/// </summary>
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		public Bounds bounds { get { return new Bounds(transform.position + Center, Size); } }
		internal virtual Vector3 Center { get { return Vector3.zero; } }
		internal virtual Vector3 Size { get { return Vector3.one; } }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		internal override Vector3 Center { get { return center; } }
		internal override Vector3 Size { get { return size; } }
	}

	// Upright (Y axis) capsule.
	public class CapsuleCollider : Collider
	{
		public float radius = 0.5f;
		public float height = 2f;
		public Vector3 center;

		internal override Vector3 Center { get { return center; } }
		internal override Vector3 Size { get { return new Vector3(2 * radius, Math.Max(height, 2 * radius), 2 * radius); } }
	}

	[Flags]
	public enum RigidbodyConstraints
	{
		None = 0,
		FreezePositionX = 2,
		FreezePositionY = 4,
		FreezePositionZ = 8,
		FreezeRotationX = 16,
		FreezeRotationY = 32,
		FreezeRotationZ = 64,
		FreezeRotation = 112
	}

	public class Rigidbody : Component
	{
		public float mass = 1f;
		public Vector3 velocity;
		// Kept only: there is no rotation physics here.
		public Vector3 angularVelocity;
		public bool useGravity = true;
		public bool isKinematic;
		public RigidbodyConstraints constraints;

		public void AddForce(Vector3 force)
		{
			if (!isKinematic)
				velocity += force / mass * Time.deltaTime;
		}

		// A push on the centre of mass (its collider's centre) away from the position that falls off
		// to nothing at the radius.
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius)
		{
			Vector3 away = (collider ? collider.bounds.center : transform.position) - explosionPosition;
			float falloff = 1f - away.magnitude / explosionRadius;
			if (falloff > 0)
				AddForce(away.normalized * explosionForce * falloff);
		}
	}

	public class Collision
	{
		public Collider collider;
		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
	}

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
	}

	public struct RaycastHit
	{
		public Vector3 point, normal;
		public float distance;
		public Collider collider;
		public Transform transform { get { return collider ? collider.transform : null; } }
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);
		const float Friction = 0.6f, Touching = 0.01f, Slack = 1e-3f;
		internal static HashSet<KeyValuePair<Collider, Collider>> contacts = new HashSet<KeyValuePair<Collider, Collider>>();

		static List<Collider> Colliders()
		{
			return Engine.Components<Collider>().FindAll(c => c.enabled && c.gameObject.activeInHierarchy);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, float distance)
		{
			RaycastHit hit;
			// Mask -1 here tests every layer, while Unity's default mask leaves out the Ignore
			// Raycast layer.
			return Raycast(origin, direction, out hit, distance, -1);
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
		{
			return Raycast(ray.origin, ray.direction, out hitInfo, distance, -1);
		}

		// The nearest box the ray enters within the distance; boxes that hold the origin are skipped.
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
		{
			hitInfo = new RaycastHit();
			direction = direction.normalized;
			bool found = false;
			foreach (Collider c in Colliders())
			{
				if ((layerMask & 1 << c.gameObject.layer) == 0)
					continue;
				Bounds b = c.bounds;
				float near = float.NegativeInfinity, far = float.PositiveInfinity;
				int axis = 0;
				for (int i = 0; i < 3; i++)
				{
					if (Math.Abs(direction[i]) < 1e-9f)
					{
						if (origin[i] < b.min[i] || origin[i] > b.max[i])
							far = float.NegativeInfinity;
						continue;
					}
					float t1 = (b.min[i] - origin[i]) / direction[i], t2 = (b.max[i] - origin[i]) / direction[i];
					if (Math.Min(t1, t2) > near)
					{
						near = Math.Min(t1, t2);
						axis = i;
					}
					far = Math.Min(far, Math.Max(t1, t2));
				}
				if (near < 0 || near > far || near > distance || (found && near >= hitInfo.distance))
					continue;
				found = true;
				hitInfo.distance = near;
				hitInfo.point = origin + direction * near;
				hitInfo.normal = Vector3.zero;
				hitInfo.normal[axis] = -Math.Sign(direction[axis]);
				hitInfo.collider = c;
			}
			return found;
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius)
		{
			return Colliders().FindAll(c => c.bounds.SqrDistance(position) <= radius * radius).ToArray();
		}

		static bool Attached(Collider c)
		{
			for (Transform t = c.transform; t; t = t.parent)
				if (t.GetComponent<Rigidbody>())
					return true;
			return false;
		}

		// Moves the bodies, then sends the messages of contacts that began or (solid) ended. A body
		// whose move was cut short touches what it ran into in that step, though that moves on later.
		internal static void Step()
		{
			float dt = Time.deltaTime;
			List<Collider> colliders = Colliders();
			var pressed = new HashSet<KeyValuePair<Collider, Collider>>();
			foreach (Rigidbody body in Engine.Components<Rigidbody>())
			{
				if (body.isKinematic || !body.gameObject.activeInHierarchy)
					continue;
				if (body.useGravity)
					body.velocity += gravity * dt;
				Collider own = body.collider;
				bool solid = own && own.enabled && !own.isTrigger, grounded = false;
				var stops = new List<GameObject>();
				for (int axis = 0; axis < 3; axis++)
				{
					if ((body.constraints & (RigidbodyConstraints)(2 << axis)) != 0)
						body.velocity[axis] = 0;
					float move = body.velocity[axis] * dt, free = move;
					for (int i = 0; solid && i < colliders.Count && move != 0; i++)
					{
						Collider other = colliders[i];
						if (other.gameObject == body.gameObject || other.isTrigger)
							continue;
						Bounds a = own.bounds, b = other.bounds;
						bool across = true;
						for (int k = 0; k < 3; k++)
							if (k != axis && (a.min[k] >= b.max[k] - Slack || b.min[k] >= a.max[k] - Slack))
								across = false;
						float was = move;
						if (across && move > 0 && a.max[axis] <= b.min[axis] + Slack)
							move = Math.Min(move, b.min[axis] - a.max[axis]);
						else if (across && move < 0 && a.min[axis] >= b.max[axis] - Slack)
							move = Math.Max(move, b.max[axis] - a.min[axis]);
						if (move != was)
							stops.Add(other.gameObject);
					}
					if (move != free)
					{
						body.velocity[axis] = 0;
						grounded |= axis == 1 && free < 0;
					}
					Vector3 p = body.transform.position;
					p[axis] += move;
					body.transform.position = p;
				}
				foreach (Collider other in colliders)
					if (stops.Contains(other.gameObject) && Touch(own.bounds, other.bounds))
					{
						pressed.Add(new KeyValuePair<Collider, Collider>(own, other));
						pressed.Add(new KeyValuePair<Collider, Collider>(other, own));
					}
				if (grounded)
				{
					var slide = new Vector3(body.velocity.x, 0, body.velocity.z);
					float speed = slide.magnitude;
					body.velocity -= slide.normalized * Math.Min(speed, Friction * -gravity.y * dt);
				}
			}

			var touching = new HashSet<KeyValuePair<Collider, Collider>>();
			var began = new List<KeyValuePair<Collider, Collider>>();
			colliders = Colliders();
			for (int i = 0; i < colliders.Count; i++)
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Collider a = colliders[i], b = colliders[j];
					var pair = new KeyValuePair<Collider, Collider>(a, b);
					if (a.gameObject == b.gameObject || !Attached(a) && !Attached(b) || !Touch(a.bounds, b.bounds) && !pressed.Contains(pair))
						continue;
					touching.Add(pair);
					if (!contacts.Contains(pair))
						began.Add(pair);
				}
			var ended = new List<KeyValuePair<Collider, Collider>>();
			// Only solid pairs that stop touching are listed, so no OnTriggerExit is ever sent,
			// and no Stay message is sent at all, unlike Unity, which sends both.
			foreach (var pair in contacts)
				if (!touching.Contains(pair) && pair.Key && pair.Value && !pair.Key.isTrigger && !pair.Value.isTrigger)
					ended.Add(pair);
			contacts = touching;
			foreach (var pair in began)
			{
				if (pair.Key.isTrigger || pair.Value.isTrigger)
				{
					pair.Key.gameObject.SendMessage("OnTriggerEnter", pair.Value, SendMessageOptions.DontRequireReceiver);
					pair.Value.gameObject.SendMessage("OnTriggerEnter", pair.Key, SendMessageOptions.DontRequireReceiver);
				}
				else
					Message("OnCollisionEnter", pair);
			}
			foreach (var pair in ended)
				Message("OnCollisionExit", pair);
		}

		static void Message(string name, KeyValuePair<Collider, Collider> pair)
		{
			pair.Key.gameObject.SendMessage(name, new Collision { collider = pair.Value }, SendMessageOptions.DontRequireReceiver);
			pair.Value.gameObject.SendMessage(name, new Collision { collider = pair.Key }, SendMessageOptions.DontRequireReceiver);
		}

		static bool Touch(Bounds a, Bounds b)
		{
			for (int k = 0; k < 3; k++)
				if (a.min[k] > b.max[k] + Touching || b.min[k] > a.max[k] + Touching)
					return false;
			return true;
		}
	}
}

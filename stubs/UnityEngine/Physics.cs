// Stand-in for the Unity engine: Physics, a plain fixed step (bodies move by velocity, overlapping boxes get trigger and collision messages,
// then a plain contact response: pushed apart, no bounce, friction on what they rest on) and ray and sphere queries against collider boxes.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Physics
	{
		public const int DefaultRaycastLayers = -5;

		static readonly Vector3 Gravity = new Vector3(0f, -9.81f, 0f);
		// Contacts: boxes are pushed apart to this overlap, so touching pairs stay touching; Coulomb friction.
		const float Slop = 0.005f;
		const float Friction = 0.6f;

		// Collider pairs that overlapped after the last step.
		static Dictionary<long, Pair> s_Touching = new Dictionary<long, Pair>();

		class Body
		{
			public Collider collider;
			public Rigidbody rigidbody;
			public Vector3 min;
			public Vector3 max;
		}

		class Pair
		{
			public Body a;
			public Body b;
			public bool trigger;
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo)
		{
			return Raycast(ray, out hitInfo, float.PositiveInfinity, DefaultRaycastLayers);
		}

		// The nearest collider box in front of the ray's origin, within distance, on a layer of the mask.
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
		{
			hitInfo = new RaycastHit();
			bool found = false;
			float nearest = distance;
			Vector3 origin = ray.origin;
			Vector3 direction = ray.direction;
			foreach (Body body in LiveColliders())
			{
				if ((layerMask & (1 << body.collider.gameObject.layer)) == 0)
				{
					continue;
				}
				float t;
				Vector3 normal;
				if (IntersectRay(origin, direction, body.min, body.max, out t, out normal) && t <= nearest)
				{
					nearest = t;
					found = true;
					hitInfo = new RaycastHit(body.collider, origin + direction * t, normal, t);
				}
			}
			return found;
		}

		// Every collider whose box the sphere touches.
		public static Collider[] OverlapSphere(Vector3 position, float radius)
		{
			List<Collider> result = new List<Collider>();
			foreach (Body body in LiveColliders())
			{
				Vector3 closest = new Vector3(
					Mathf.Clamp(position.x, body.min.x, body.max.x),
					Mathf.Clamp(position.y, body.min.y, body.max.y),
					Mathf.Clamp(position.z, body.min.z, body.max.z));
				if ((closest - position).sqrMagnitude <= radius * radius)
				{
					result.Add(body.collider);
				}
			}
			return result.ToArray();
		}

		internal static void Reset()
		{
			s_Touching = new Dictionary<long, Pair>();
		}

		// One fixed step: move the bodies, send the messages of the overlaps that began or ended, then respond to the contacts.
		internal static void Step(float dt)
		{
			foreach (Component component in Engine.components.ToArray())
			{
				Rigidbody body = component as Rigidbody;
				if (body == null || body.isKinematic || !body.Alive || !body.gameObject.activeInHierarchy)
				{
					continue;
				}
				if (body.useGravity)
				{
					body.velocity += Gravity * dt;
				}
				body.transform.position += body.velocity * dt;
			}

			List<Body> bodies = LiveColliders();
			bodies.Sort((x, y) => x.min.x.CompareTo(y.min.x));
			Dictionary<long, Pair> touching = new Dictionary<long, Pair>();
			List<Pair> entered = new List<Pair>();
			List<Pair> stayed = new List<Pair>();
			for (int i = 0; i < bodies.Count; i++)
			{
				for (int j = i + 1; j < bodies.Count && bodies[j].min.x <= bodies[i].max.x; j++)
				{
					Body a = bodies[i];
					Body b = bodies[j];
					if (!Interacts(a, b) || !Overlap(a, b))
					{
						continue;
					}
					Pair pair = new Pair();
					pair.a = a;
					pair.b = b;
					pair.trigger = a.collider.isTrigger || b.collider.isTrigger;
					long key = Key(a.collider, b.collider);
					touching[key] = pair;
					if (!s_Touching.ContainsKey(key))
					{
						entered.Add(pair);
					}
					else if (pair.trigger)
					{
						stayed.Add(pair);
					}
				}
			}
			List<Pair> exited = new List<Pair>();
			foreach (KeyValuePair<long, Pair> old in s_Touching)
			{
				if (old.Value.trigger && !touching.ContainsKey(old.Key) && Live(old.Value.a.collider) && Live(old.Value.b.collider))
				{
					exited.Add(old.Value);
				}
			}
			s_Touching = touching;

			foreach (Pair pair in entered)
			{
				if (pair.trigger)
				{
					SendBoth(pair, "OnTriggerEnter");
				}
				else
				{
					SendCollision(pair);
				}
			}
			foreach (Pair pair in stayed)
			{
				SendBoth(pair, "OnTriggerStay");
			}
			foreach (Pair pair in exited)
			{
				SendBoth(pair, "OnTriggerExit");
			}
			foreach (Pair pair in touching.Values)
			{
				Respond(pair, dt);
			}
		}

		// A solid contact: the dynamic body (both, by inverse mass; a kinematic or static one does not move) is pushed out
		// along the axis of least penetration and loses its velocity into the contact (inelastic, momentum kept along the
		// normal); a body resting on the other slows by friction, not past the other's speed.
		static void Respond(Pair pair, float dt)
		{
			Rigidbody ra = pair.a.rigidbody;
			Rigidbody rb = pair.b.rigidbody;
			float wa = InverseMass(ra);
			float wb = InverseMass(rb);
			if (pair.a.collider.isTrigger || pair.b.collider.isTrigger || !Live(pair.a.collider) || !Live(pair.b.collider) || wa + wb == 0f)
			{
				return;
			}
			Vector3 minA, maxA, minB, maxB;
			pair.a.collider.GetWorldBounds(out minA, out maxA);
			pair.b.collider.GetWorldBounds(out minB, out maxB);
			Vector3 normal = Vector3.zero;
			float depth = float.PositiveInfinity;
			for (int axis = 0; axis < 3; axis++)
			{
				float d = Math.Min(On(maxA, axis), On(maxB, axis)) - Math.Max(On(minA, axis), On(minB, axis));
				if (d < depth)
				{
					depth = d;
					float sign = On(minA, axis) + On(maxA, axis) >= On(minB, axis) + On(maxB, axis) ? 1f : -1f;
					normal = new Vector3(axis == 0 ? sign : 0f, axis == 1 ? sign : 0f, axis == 2 ? sign : 0f);
				}
			}
			if (depth < 0f)
			{
				return;
			}
			// The normal points from b to a.
			float push = Math.Max(depth - Slop, 0f) / (wa + wb);
			Vector3 va = ra != null ? ra.velocity : Vector3.zero;
			Vector3 vb = rb != null ? rb.velocity : Vector3.zero;
			float approach = Vector3.Dot(va - vb, normal);
			float impulse = approach < 0f ? -approach / (wa + wb) : 0f;
			if (wa > 0f)
			{
				ra.transform.position += normal * (push * wa);
				ra.velocity = normal.y > 0.5f ? Rub(va + normal * (impulse * wa), vb, dt) : va + normal * (impulse * wa);
			}
			if (wb > 0f)
			{
				rb.transform.position -= normal * (push * wb);
				rb.velocity = normal.y < -0.5f ? Rub(vb - normal * (impulse * wb), va, dt) : vb - normal * (impulse * wb);
			}
		}

		static float On(Vector3 v, int axis)
		{
			return axis == 0 ? v.x : axis == 1 ? v.y : v.z;
		}

		static float InverseMass(Rigidbody body)
		{
			return body == null || body.isKinematic ? 0f : body.mass > 0f ? 1f / body.mass : 1f;
		}

		// The velocity of a body on top of one moving at under: its sliding over it slowed by Friction * g * dt.
		static Vector3 Rub(Vector3 velocity, Vector3 under, float dt)
		{
			Vector3 slide = new Vector3(velocity.x - under.x, 0f, velocity.z - under.z);
			float speed = slide.magnitude;
			float slowed = Math.Max(speed - Friction * -Gravity.y * dt, 0f);
			return speed > 0f ? velocity - slide * (1f - slowed / speed) : velocity;
		}

		// As Unity: two triggers never meet; a trigger needs a Rigidbody on either side, a collision a non-kinematic one.
		static bool Interacts(Body a, Body b)
		{
			if (a.collider.gameObject == b.collider.gameObject)
			{
				return false;
			}
			if (a.rigidbody != null && a.rigidbody == b.rigidbody)
			{
				return false;
			}
			if (a.collider.isTrigger && b.collider.isTrigger)
			{
				return false;
			}
			if (a.collider.isTrigger || b.collider.isTrigger)
			{
				return a.rigidbody != null || b.rigidbody != null;
			}
			return (a.rigidbody != null && !a.rigidbody.isKinematic) || (b.rigidbody != null && !b.rigidbody.isKinematic);
		}

		static bool Overlap(Body a, Body b)
		{
			return a.min.x <= b.max.x && b.min.x <= a.max.x
				&& a.min.y <= b.max.y && b.min.y <= a.max.y
				&& a.min.z <= b.max.z && b.min.z <= a.max.z;
		}

		static long Key(Collider a, Collider b)
		{
			long low = Math.Min(a.m_InstanceID, b.m_InstanceID);
			long high = Math.Max(a.m_InstanceID, b.m_InstanceID);
			return (high << 32) | low;
		}

		static bool Live(Collider collider)
		{
			return collider.Alive && collider.enabled && collider.gameObject.activeInHierarchy;
		}

		static List<Body> LiveColliders()
		{
			List<Body> bodies = new List<Body>();
			foreach (Component component in Engine.components)
			{
				Collider collider = component as Collider;
				if (collider == null || !Live(collider))
				{
					continue;
				}
				Body body = new Body();
				body.collider = collider;
				body.rigidbody = collider.attachedRigidbody;
				collider.GetWorldBounds(out body.min, out body.max);
				bodies.Add(body);
			}
			return bodies;
		}

		static void SendBoth(Pair pair, string message)
		{
			Send(pair.a, message, pair.b.collider);
			Send(pair.b, message, pair.a.collider);
		}

		static void SendCollision(Pair pair)
		{
			Vector3 min = new Vector3(Math.Max(pair.a.min.x, pair.b.min.x), Math.Max(pair.a.min.y, pair.b.min.y), Math.Max(pair.a.min.z, pair.b.min.z));
			Vector3 max = new Vector3(Math.Min(pair.a.max.x, pair.b.max.x), Math.Min(pair.a.max.y, pair.b.max.y), Math.Min(pair.a.max.z, pair.b.max.z));
			Vector3 point = (min + max) * 0.5f;
			Vector3 centerA = (pair.a.min + pair.a.max) * 0.5f;
			Vector3 centerB = (pair.b.min + pair.b.max) * 0.5f;
			Vector3 normal = (centerA - centerB).normalized;
			Vector3 velocityA = pair.a.rigidbody != null ? pair.a.rigidbody.velocity : Vector3.zero;
			Vector3 velocityB = pair.b.rigidbody != null ? pair.b.rigidbody.velocity : Vector3.zero;
			Send(pair.a, "OnCollisionEnter", new Collision(pair.b.collider, pair.b.rigidbody, velocityA - velocityB, new ContactPoint[] { new ContactPoint(point, normal) }));
			Send(pair.b, "OnCollisionEnter", new Collision(pair.a.collider, pair.a.rigidbody, velocityB - velocityA, new ContactPoint[] { new ContactPoint(point, -normal) }));
		}

		// To every script on the collider's object and, when the Rigidbody sits on a parent, on the Rigidbody's object.
		static void Send(Body body, string message, object argument)
		{
			if (!body.collider.Alive)
			{
				return;
			}
			SendToObject(body.collider.gameObject, message, argument);
			if (body.rigidbody != null && body.rigidbody.gameObject != body.collider.gameObject)
			{
				SendToObject(body.rigidbody.gameObject, message, argument);
			}
		}

		static void SendToObject(GameObject go, string message, object argument)
		{
			foreach (Component component in go.m_Components.ToArray())
			{
				MonoBehaviour script = component as MonoBehaviour;
				if (script != null && script.m_Awoken && script.Alive && go.activeInHierarchy)
				{
					Engine.Send(script, message, argument);
				}
			}
		}

		// Slab test against an axis-aligned box; a ray starting inside the box does not hit it.
		static bool IntersectRay(Vector3 origin, Vector3 direction, Vector3 min, Vector3 max, out float distance, out Vector3 normal)
		{
			distance = 0f;
			normal = Vector3.zero;
			float tMin = float.NegativeInfinity;
			float tMax = float.PositiveInfinity;
			int entryAxis = -1;
			float entrySign = 0f;
			for (int axis = 0; axis < 3; axis++)
			{
				float o = axis == 0 ? origin.x : axis == 1 ? origin.y : origin.z;
				float d = axis == 0 ? direction.x : axis == 1 ? direction.y : direction.z;
				float lo = axis == 0 ? min.x : axis == 1 ? min.y : min.z;
				float hi = axis == 0 ? max.x : axis == 1 ? max.y : max.z;
				if (Math.Abs(d) < 1e-8f)
				{
					if (o < lo || o > hi)
					{
						return false;
					}
					continue;
				}
				float t1 = (lo - o) / d;
				float t2 = (hi - o) / d;
				float sign = -1f;
				if (t1 > t2)
				{
					float swap = t1;
					t1 = t2;
					t2 = swap;
					sign = 1f;
				}
				if (t1 > tMin)
				{
					tMin = t1;
					entryAxis = axis;
					entrySign = sign;
				}
				if (t2 < tMax)
				{
					tMax = t2;
				}
				if (tMin > tMax)
				{
					return false;
				}
			}
			if (entryAxis < 0 || tMin < 0f)
			{
				return false;
			}
			distance = tMin;
			normal = new Vector3(entryAxis == 0 ? entrySign : 0f, entryAxis == 1 ? entrySign : 0f, entryAxis == 2 ? entrySign : 0f);
			return true;
		}
	}
}

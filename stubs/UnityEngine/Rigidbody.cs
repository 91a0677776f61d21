// Stand-in for the Unity engine: Rigidbody, a body that the physics step moves by its velocity (gravity, forces; no rotation).
using System;

namespace UnityEngine
{
	public sealed class Rigidbody : Component
	{
		public float mass = 1f;
		public bool isKinematic;
		public bool useGravity = true;
		public Vector3 velocity;
		public Vector3 centerOfMass;

		public Vector3 position
		{
			get { return transform.position; }
		}

		public void AddForce(Vector3 force)
		{
			AddForce(force, ForceMode.Force);
		}

		// Force and Acceleration act over one fixed step; Impulse and VelocityChange at once. Kinematic bodies ignore forces.
		public void AddForce(Vector3 force, ForceMode mode)
		{
			if (isKinematic)
			{
				return;
			}
			float inverseMass = mass > 0f ? 1f / mass : 0f;
			switch (mode)
			{
				case ForceMode.Force:
					velocity += force * (inverseMass * Time.fixedDeltaTime);
					break;
				case ForceMode.Acceleration:
					velocity += force * Time.fixedDeltaTime;
					break;
				case ForceMode.Impulse:
					velocity += force * inverseMass;
					break;
				case ForceMode.VelocityChange:
					velocity += force;
					break;
			}
		}

		public void AddRelativeForce(Vector3 force)
		{
			AddForce(transform.TransformDirection(force), ForceMode.Force);
		}

		public void AddRelativeForce(Vector3 force, ForceMode mode)
		{
			AddForce(transform.TransformDirection(force), mode);
		}

		// The body turns no more than it did; the force moves it as if applied at its centre.
		public void AddForceAtPosition(Vector3 force, Vector3 position)
		{
			AddForce(force, ForceMode.Force);
		}

		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius)
		{
			AddExplosionForce(explosionForce, explosionPosition, explosionRadius, 0f, ForceMode.Force);
		}

		// Away from the explosion (lowered by upwardsModifier), fading to nothing at the radius (a radius of 0 does not fade).
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier, ForceMode mode)
		{
			Vector3 bodyPosition = position;
			float distance = Vector3.Distance(bodyPosition, explosionPosition);
			if (explosionRadius > 0f && distance > explosionRadius)
			{
				return;
			}
			Vector3 origin = explosionPosition - Vector3.up * upwardsModifier;
			Vector3 direction = (bodyPosition - origin).normalized;
			if (direction.sqrMagnitude == 0f)
			{
				direction = Vector3.up;
			}
			float falloff = explosionRadius > 0f ? 1f - distance / explosionRadius : 1f;
			AddForce(direction * (explosionForce * falloff), mode);
		}
	}
}

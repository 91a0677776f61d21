// Stand-in for the Unity engine: Collision, what OnCollisionEnter learns about the other collider.
using System;

namespace UnityEngine
{
	public class Collision
	{
		readonly Collider m_Collider;
		readonly Rigidbody m_Rigidbody;
		readonly Vector3 m_RelativeVelocity;
		readonly ContactPoint[] m_Contacts;

		internal Collision(Collider collider, Rigidbody rigidbody, Vector3 relativeVelocity, ContactPoint[] contacts)
		{
			m_Collider = collider;
			m_Rigidbody = rigidbody;
			m_RelativeVelocity = relativeVelocity;
			m_Contacts = contacts;
		}

		public Collider collider
		{
			get { return m_Collider; }
		}

		public Rigidbody rigidbody
		{
			get { return m_Rigidbody; }
		}

		// The other body's GameObject if it has a Rigidbody, else the other collider's.
		public GameObject gameObject
		{
			get { return m_Rigidbody != null ? m_Rigidbody.gameObject : m_Collider.gameObject; }
		}

		public Vector3 relativeVelocity
		{
			get { return m_RelativeVelocity; }
		}

		public ContactPoint[] contacts
		{
			get { return m_Contacts; }
		}
	}
}

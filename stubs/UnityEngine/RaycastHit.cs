// Stand-in for the Unity engine: RaycastHit, what a ray hit and where.
using System;

namespace UnityEngine
{
	public struct RaycastHit
	{
		Collider m_Collider;
		Vector3 m_Point;
		Vector3 m_Normal;
		float m_Distance;

		internal RaycastHit(Collider collider, Vector3 point, Vector3 normal, float distance)
		{
			m_Collider = collider;
			m_Point = point;
			m_Normal = normal;
			m_Distance = distance;
		}

		public Collider collider
		{
			get { return m_Collider; }
		}

		public Vector3 point
		{
			get { return m_Point; }
		}

		public Vector3 normal
		{
			get { return m_Normal; }
		}

		public float distance
		{
			get { return m_Distance; }
		}

		public Transform transform
		{
			// Always the collider's transform; Unity gives the attached Rigidbody's transform when
			// there is one.
			get { return m_Collider == null ? null : m_Collider.transform; }
		}
	}
}

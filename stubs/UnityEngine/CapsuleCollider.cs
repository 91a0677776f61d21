// Stand-in for the Unity engine: CapsuleCollider, tested as the box around the capsule (direction 0, 1, 2 = x, y, z).
using System;

namespace UnityEngine
{
	public sealed class CapsuleCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;
		public float height = 2f;
		public int direction = 1;

		internal override void GetLocalBox(out Vector3 center, out Vector3 halfSize)
		{
			center = this.center;
			float along = Math.Max(height * 0.5f, radius);
			halfSize = new Vector3(direction == 0 ? along : radius, direction == 1 ? along : radius, direction == 2 ? along : radius);
		}
	}
}

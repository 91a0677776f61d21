// Stand-in for the Unity engine: SphereCollider, tested as the box around the sphere.
using System;

namespace UnityEngine
{
	public sealed class SphereCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;

		internal override void GetLocalBox(out Vector3 center, out Vector3 halfSize)
		{
			center = this.center;
			halfSize = new Vector3(radius, radius, radius);
		}
	}
}

// Stand-in for the Unity engine: BoxCollider, a box of size around center in its object's space.
using System;

namespace UnityEngine
{
	public sealed class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		// Half the size (the old Unity name).
		public Vector3 extents
		{
			get { return size * 0.5f; }
			set { size = value * 2f; }
		}

		internal override void GetLocalBox(out Vector3 center, out Vector3 halfSize)
		{
			center = this.center;
			halfSize = size * 0.5f;
		}
	}
}

// Stand-in for the Unity engine: AnimationState, the playback speed of one clip of an Animation.
using System;

namespace UnityEngine
{
	public sealed class AnimationState
	{
		public float speed = 1f;
	}
}

// Stand-in for the Unity engine: Time, the clocks of the player loop (frames of 1/30 s of real time, scaled by timeScale).
using System;

namespace UnityEngine
{
	public sealed class Time
	{
		// Scaled seconds of this frame (fixedDeltaTime inside FixedUpdate and physics).
		public static float deltaTime
		{
			get { return Engine.inFixedStep ? Engine.fixedDeltaTime : Engine.deltaTime; }
		}

		// Scaled seconds since the start.
		public static float time
		{
			get { return (float)Engine.time; }
		}

		// Scaled seconds since the last level load.
		public static float timeSinceLevelLoad
		{
			get { return (float)Engine.timeSinceLevelLoad; }
		}

		public static float timeScale
		{
			get { return Engine.timeScale; }
			set { Engine.timeScale = value < 0f ? 0f : value; }
		}

		public static float fixedDeltaTime
		{
			get { return Engine.fixedDeltaTime; }
			set { Engine.fixedDeltaTime = value; }
		}
	}
}

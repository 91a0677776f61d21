// Stand-in for the Unity engine: AudioListener, the master volume.
using System;

namespace UnityEngine
{
	public sealed class AudioListener : Behaviour
	{
		static float s_Volume = 1f;

		public static float volume
		{
			get { return s_Volume; }
			set { s_Volume = value; }
		}
	}
}

// Stand-in for the Unity engine: Resources, assets by path (what the host registered, else null).
using System;

namespace UnityEngine
{
	public sealed class Resources
	{
		public static Object Load(string path)
		{
			Object asset;
			if (path != null && Engine.resources.TryGetValue(path, out asset))
			{
				return asset;
			}
			return null;
		}
	}
}

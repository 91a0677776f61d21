// Stand-in for the Unity engine: Texture, an image asset (nothing is drawn).
using System;

namespace UnityEngine
{
	public class Texture : Object
	{
	}
}

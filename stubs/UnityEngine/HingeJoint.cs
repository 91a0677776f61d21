// Stand-in for the Unity engine: HingeJoint, a joint component (the game only names the type; nothing is jointed).
using System;

namespace UnityEngine
{
	public sealed class HingeJoint : Component
	{
	}
}

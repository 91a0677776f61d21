// Stand-in for the Unity engine: SerializeField, marks a private field that the scene or prefab sets.
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute
	{
	}
}

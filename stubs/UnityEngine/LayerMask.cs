// Stand-in for the Unity engine: LayerMask, a set of layers as bits, and the layer names.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct LayerMask
	{
		static readonly Dictionary<string, int> s_Layers = new Dictionary<string, int>
		{
			{ "Default", 0 },
			{ "TransparentFX", 1 },
			{ "Ignore Raycast", 2 },
			{ "Water", 4 }
		};
		static int s_NextLayer = 8;

		int m_Mask;

		public int value
		{
			get { return m_Mask; }
			set { m_Mask = value; }
		}

		// The built-in layers by name; any other name gets its own number from 8 up, the same for the whole run.
		public static int NameToLayer(string layerName)
		{
			if (layerName == null)
			{
				return -1;
			}
			int layer;
			if (!s_Layers.TryGetValue(layerName, out layer))
			{
				if (s_NextLayer > 31)
				{
					return -1;
				}
				layer = s_NextLayer++;
				s_Layers[layerName] = layer;
			}
			return layer;
		}

		public static implicit operator int(LayerMask mask)
		{
			return mask.m_Mask;
		}

		public static implicit operator LayerMask(int intVal)
		{
			LayerMask mask;
			mask.m_Mask = intVal;
			return mask;
		}
	}
}

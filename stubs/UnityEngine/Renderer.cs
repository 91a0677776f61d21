// Stand-in for the Unity engine: Renderer, whether a thing is drawn and with which material (nothing is drawn).
using System;

namespace UnityEngine
{
	public class Renderer : Component
	{
		Material m_Material;
		[NonSerialized]
		bool m_OwnMaterial;

		public bool enabled = true;

		// The renderer's own material: the first read copies a shared one (as after Instantiate), so changes stay on this renderer.
		public Material material
		{
			get
			{
				if (m_Material == null)
				{
					m_Material = new Material();
					m_OwnMaterial = true;
				}
				else if (!m_OwnMaterial)
				{
					m_Material = new Material(m_Material);
					m_OwnMaterial = true;
				}
				return m_Material;
			}
			set
			{
				m_Material = value;
				m_OwnMaterial = true;
			}
		}
	}
}

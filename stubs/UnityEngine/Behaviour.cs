// Stand-in for the Unity engine: Behaviour, a component that can be enabled or disabled.
using System;

namespace UnityEngine
{
	public class Behaviour : Component
	{
		internal bool m_Enabled = true;

		public bool enabled
		{
			get { return m_Enabled; }
			set
			{
				if (m_Enabled == value)
				{
					return;
				}
				m_Enabled = value;
				MonoBehaviour script = this as MonoBehaviour;
				if (script != null && script.m_Awoken && script.Alive && m_GameObject.activeInHierarchy)
				{
					Engine.Send(script, value ? "OnEnable" : "OnDisable");
				}
			}
		}
	}
}

// Stand-in for the Unity engine: Component, anything attached to a GameObject.
using System;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject m_GameObject;
		internal bool m_Awoken;
		internal bool m_PendingAwake;
		internal bool m_PendingDestroy;

		internal override bool Alive
		{
			get { return !m_Destroyed && m_GameObject != null && !m_GameObject.m_Destroyed; }
		}

		public GameObject gameObject
		{
			get { return m_GameObject; }
		}

		public Transform transform
		{
			get { return m_GameObject == null ? null : m_GameObject.m_Transform; }
		}

		public Rigidbody rigidbody
		{
			get { return GetComponent<Rigidbody>(); }
		}

		public Renderer renderer
		{
			get { return GetComponent<Renderer>(); }
		}

		public string tag
		{
			get { return m_GameObject == null ? null : m_GameObject.tag; }
			set { m_GameObject.tag = value; }
		}

		public T GetComponent<T>()
		{
			return m_GameObject == null ? default(T) : m_GameObject.GetComponent<T>();
		}

		public T GetComponentInChildren<T>()
		{
			return m_GameObject == null ? default(T) : m_GameObject.GetComponentInChildren<T>();
		}

		public Component GetComponentInChildren(Type type)
		{
			return m_GameObject == null ? null : m_GameObject.GetComponentInChildren(type);
		}

		// Called once when the component first becomes live on an active GameObject (before a script's Awake).
		internal virtual void EngineAwake()
		{
		}
	}
}

// Stand-in for the Unity engine: Object, the base of everything the engine owns (null semantics, Destroy, Instantiate).
using System;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class Object
	{
		static int s_NextInstanceID;

		internal readonly int m_InstanceID = ++s_NextInstanceID;
		internal bool m_Destroyed;
		string m_Name = "";

		public string name
		{
			get
			{
				Component component = this as Component;
				if (component != null && component.m_GameObject != null)
				{
					return component.m_GameObject.name;
				}
				return m_Name;
			}
			set
			{
				Component component = this as Component;
				if (component != null && component.m_GameObject != null)
				{
					component.m_GameObject.name = value;
					return;
				}
				m_Name = value;
			}
		}

		// Not destroyed (for a component: neither it nor its GameObject).
		internal virtual bool Alive
		{
			get { return !m_Destroyed; }
		}

		// Removed at the end of the frame (a GameObject with its children), OnDestroy sent.
		public static void Destroy(Object obj)
		{
			Engine.Destroy(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			if ((object)target == null)
			{
				return;
			}
			GameObject go = target as GameObject;
			Component component = target as Component;
			if (component != null)
			{
				go = component.m_GameObject;
			}
			if (go != null)
			{
				go.m_DontDestroyOnLoad = true;
			}
		}

		// Clones a GameObject with its children and components; references inside the clone point at the clone.
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Cloner.Instantiate(original, position, rotation);
		}

		// A destroyed object equals null, as in Unity.
		public static bool operator ==(Object x, Object y)
		{
			bool xNull = (object)x == null || !x.Alive;
			bool yNull = (object)y == null || !y.Alive;
			if (xNull || yNull)
			{
				return xNull && yNull;
			}
			return ReferenceEquals(x, y);
		}

		public static bool operator !=(Object x, Object y)
		{
			return !(x == y);
		}

		public static implicit operator bool(Object exists)
		{
			return (object)exists != null && exists.Alive;
		}

		public override bool Equals(object other)
		{
			Object obj = other as Object;
			if (other != null && (object)obj == null)
			{
				return false;
			}
			return this == obj;
		}

		public override int GetHashCode()
		{
			return RuntimeHelpers.GetHashCode(this);
		}

		public override string ToString()
		{
			return name + " (" + GetType().FullName + ")";
		}
	}
}

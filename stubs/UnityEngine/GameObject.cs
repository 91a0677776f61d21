// Stand-in for the Unity engine: GameObject, a named, tagged thing in the scene that holds components.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_Components = new List<Component>();
		internal readonly Transform m_Transform;
		internal bool m_ActiveSelf = true;
		internal bool m_IsAsset;
		internal bool m_DontDestroyOnLoad;
		internal bool m_PendingDestroy;
		string m_Tag = "Untagged";
		int m_Layer;

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name)
		{
			this.name = name;
			m_IsAsset = Engine.assetMode > 0;
			m_Transform = new Transform();
			m_Transform.m_GameObject = this;
			m_Components.Add(m_Transform);
			Engine.RegisterObject(this);
		}

		public Transform transform
		{
			get { return m_Transform; }
		}

		public Renderer renderer
		{
			get { return GetComponent<Renderer>(); }
		}

		public string tag
		{
			get { return m_Tag; }
			set { m_Tag = value; }
		}

		public int layer
		{
			get { return m_Layer; }
			set { m_Layer = value; }
		}

		// Active itself and every parent active.
		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = m_Transform; t != null; t = t.m_Parent)
				{
					if (!t.m_GameObject.m_ActiveSelf)
					{
						return false;
					}
				}
				return true;
			}
		}

		// The old Unity 3 flag: reads whether the object is active in the scene, sets the object's own flag.
		public bool active
		{
			get { return activeInHierarchy; }
			set { SetActive(value); }
		}

		public void SetActive(bool value)
		{
			if (m_ActiveSelf == value)
			{
				return;
			}
			List<GameObject> subtree = Subtree();
			bool[] before = Engine.ActiveStates(subtree);
			m_ActiveSelf = value;
			Engine.ActivationChanged(subtree, before);
		}

		// Sets the flag of this object and of all its children.
		public void SetActiveRecursively(bool state)
		{
			List<GameObject> subtree = Subtree();
			bool[] before = Engine.ActiveStates(subtree);
			foreach (GameObject go in subtree)
			{
				go.m_ActiveSelf = state;
			}
			Engine.ActivationChanged(subtree, before);
		}

		public T GetComponent<T>()
		{
			foreach (Component component in m_Components)
			{
				if (component is T && !component.m_Destroyed)
				{
					return (T)(object)component;
				}
			}
			return default(T);
		}

		// Depth first over this object and its children; children that are inactive are skipped.
		public T GetComponentInChildren<T>()
		{
			Component found = FindInChildren(typeof(T), true);
			return found == null ? default(T) : (T)(object)found;
		}

		public Component GetComponentInChildren(Type type)
		{
			return FindInChildren(type, true);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)Engine.AddComponent(this, typeof(T));
		}

		// Looks the type name up in every loaded assembly.
		public Component AddComponent(string className)
		{
			Type type = Engine.FindComponentType(className);
			if (type == null)
			{
				Host.Log("[Engine] AddComponent: no component type named '" + className + "'");
				return null;
			}
			return Engine.AddComponent(this, type);
		}

		// The first active live GameObject with that tag, else null.
		public static GameObject FindWithTag(string tag)
		{
			foreach (GameObject go in Engine.objects)
			{
				if (go.m_Tag == tag && go.activeInHierarchy)
				{
					return go;
				}
			}
			return null;
		}

		internal Component FindInChildren(Type type, bool root)
		{
			if (!root && !m_ActiveSelf)
			{
				return null;
			}
			foreach (Component component in m_Components)
			{
				if (type.IsInstanceOfType(component) && !component.m_Destroyed)
				{
					return component;
				}
			}
			foreach (Transform child in m_Transform.m_Children)
			{
				Component found = child.m_GameObject.FindInChildren(type, false);
				if (found != null)
				{
					return found;
				}
			}
			return null;
		}

		// This object and all its descendants, parents before children.
		internal List<GameObject> Subtree()
		{
			List<GameObject> list = new List<GameObject>();
			AddSubtree(list);
			return list;
		}

		void AddSubtree(List<GameObject> list)
		{
			list.Add(this);
			foreach (Transform child in m_Transform.m_Children)
			{
				child.m_GameObject.AddSubtree(list);
			}
		}
	}
}

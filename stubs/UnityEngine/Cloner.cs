// Stand-in for the Unity engine: what Object.Instantiate does (copies a GameObject tree with its components; references inside it are remapped to the copy).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	internal static class Cloner
	{
		const BindingFlags InstanceFields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		internal static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			if (!original)
			{
				throw new ArgumentException("The Object you want to instantiate is null.");
			}
			GameObject sourceRoot = original as GameObject;
			Component sourceComponent = original as Component;
			if (sourceComponent != null)
			{
				sourceRoot = sourceComponent.m_GameObject;
			}
			if (sourceRoot == null)
			{
				Material material = original as Material;
				if (material != null)
				{
					Material copy = new Material(material);
					copy.name = material.name + "(Clone)";
					return copy;
				}
				// Any other kind of Object, such as a ScriptableObject or a texture, throws here
				// in this stub, while Unity's Instantiate returns a copy of it.
				throw new NotSupportedException("Instantiate of a " + original.GetType().Name + " is not supported by the stand-in engine");
			}

			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
			GameObject cloneRoot;
			Engine.BeginDefer();
			try
			{
				cloneRoot = CloneTree(sourceRoot, null, map, pairs);
				cloneRoot.name = sourceRoot.name + "(Clone)";
				cloneRoot.m_Transform.m_LocalPosition = position;
				cloneRoot.m_Transform.m_LocalRotation = rotation;
				foreach (KeyValuePair<Component, Component> pair in pairs)
				{
					CopyFields(pair.Key, pair.Value, map, 0, true);
					Behaviour sourceBehaviour = pair.Key as Behaviour;
					if (sourceBehaviour != null)
					{
						((Behaviour)pair.Value).m_Enabled = sourceBehaviour.m_Enabled;
					}
				}
			}
			finally
			{
				Engine.EndDefer();
			}
			return map[original];
		}

		static GameObject CloneTree(GameObject source, GameObject parent, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			GameObject clone = new GameObject(source.name);
			clone.tag = source.tag;
			clone.layer = source.layer;
			clone.m_ActiveSelf = source.m_ActiveSelf;
			map[source] = clone;
			map[source.m_Transform] = clone.m_Transform;
			Transform t = clone.m_Transform;
			t.m_LocalPosition = source.m_Transform.m_LocalPosition;
			t.m_LocalRotation = source.m_Transform.m_LocalRotation;
			t.m_LocalScale = source.m_Transform.m_LocalScale;
			if (parent != null)
			{
				t.m_Parent = parent.m_Transform;
				parent.m_Transform.m_Children.Add(t);
			}
			foreach (Component component in source.m_Components.ToArray())
			{
				if (component is Transform || component.m_Destroyed)
				{
					continue;
				}
				Component copy = (Component)Activator.CreateInstance(component.GetType(), true);
				map[component] = copy;
				pairs.Add(new KeyValuePair<Component, Component>(component, copy));
				Engine.Attach(clone, copy);
			}
			foreach (Transform child in source.m_Transform.m_Children.ToArray())
			{
				if (!child.m_GameObject.m_Destroyed)
				{
					CloneTree(child.m_GameObject, clone, map, pairs);
				}
			}
			return clone;
		}

		// Copies the instance fields (public or private, inherited too) below the engine's own base classes.
		static void CopyFields(object source, object target, Dictionary<Object, Object> map, int depth, bool component)
		{
			for (Type type = source.GetType(); type != null && type != typeof(object); type = type.BaseType)
			{
				if (component && (type == typeof(MonoBehaviour) || type == typeof(Behaviour) || type == typeof(Component) || type == typeof(Object)))
				{
					break;
				}
				foreach (FieldInfo field in type.GetFields(InstanceFields))
				{
					if (field.IsDefined(typeof(NonSerializedAttribute), false) || field.IsInitOnly || typeof(Delegate).IsAssignableFrom(field.FieldType))
					{
						continue;
					}
					object value;
					if (CopyValue(field.GetValue(source), map, depth, out value))
					{
						field.SetValue(target, value);
					}
				}
			}
		}

		// The value for the clone: engine objects remapped into the clone, arrays and lists copied element by element,
		// the game's own serializable classes copied; other references are left as the clone's constructor made them.
		static bool CopyValue(object value, Dictionary<Object, Object> map, int depth, out object result)
		{
			result = value;
			if (value == null)
			{
				return true;
			}
			Type type = value.GetType();
			if (type.IsValueType || value is string)
			{
				return true;
			}
			Object obj = value as Object;
			if (obj != null)
			{
				Object mapped;
				if (map.TryGetValue(obj, out mapped))
				{
					result = mapped;
				}
				return true;
			}
			if (depth > 8)
			{
				return false;
			}
			Array array = value as Array;
			if (array != null)
			{
				if (array.Rank != 1)
				{
					return false;
				}
				Array copy = Array.CreateInstance(type.GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++)
				{
					object element;
					CopyValue(array.GetValue(i), map, depth + 1, out element);
					copy.SetValue(element, i);
				}
				result = copy;
				return true;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList copy = (IList)Activator.CreateInstance(type);
				foreach (object item in (IList)value)
				{
					object element;
					CopyValue(item, map, depth + 1, out element);
					copy.Add(element);
				}
				result = copy;
				return true;
			}
			if (type.IsDefined(typeof(SerializableAttribute), false) && type.Assembly != typeof(object).Assembly && !type.FullName.StartsWith("System"))
			{
				object copy = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
					? Activator.CreateInstance(type, true)
					: RuntimeHelpers.GetUninitializedObject(type);
				CopyFields(value, copy, map, depth + 1, false);
				result = copy;
				return true;
			}
			return false;
		}
	}
}

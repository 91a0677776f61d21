// The example's scene building helpers: what Unity's editor and deserializer do when a scene or prefab is loaded
// (objects, parents, components and their serialized fields), done in code.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public static class Build
{
	const BindingFlags FieldFlags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

	// A new GameObject, parented under parent (parent may be null).
	public static GameObject Obj(string name, GameObject parent)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
		{
			go.transform.parent = parent.transform;
			go.transform.localPosition = Vector3.zero;
		}
		return go;
	}

	// AddComponent<T>, then the serialized fields given as (name, value) pairs.
	public static T Add<T>(GameObject go, params object[] fields) where T : Component
	{
		T component = go.AddComponent<T>();
		SetAll(component, fields);
		return component;
	}

	// (name, value) pairs set on target.
	public static void SetAll(object target, params object[] fields)
	{
		if (fields == null)
		{
			return;
		}
		if (fields.Length % 2 != 0)
		{
			throw new ArgumentException("fields come in (name, value) pairs");
		}
		for (int i = 0; i < fields.Length; i += 2)
		{
			Set(target, (string)fields[i], fields[i + 1]);
		}
	}

	// A field by reflection: public or private, declared on the type or a base type.
	public static void Set(object target, string field, object value)
	{
		FieldInfo info = Field(target, field);
		object converted = Convert(value, info.FieldType);
		info.SetValue(info.IsStatic ? null : target, converted);
	}

	public static object Get(object target, string field)
	{
		FieldInfo info = Field(target, field);
		return info.GetValue(info.IsStatic ? null : target);
	}

	// A BoxCollider of that size (centred on the object).
	public static BoxCollider Box(GameObject go, Vector3 size, bool trigger)
	{
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.size = size;
		box.isTrigger = trigger;
		return box;
	}

	// A blank placeholder clip (no samples).
	public static AudioClip Clip(string name)
	{
		AudioClip clip = (AudioClip)Activator.CreateInstance(typeof(AudioClip), true);
		clip.name = name;
		return clip;
	}

	// The scripts on go (one of each kind), in no set order.
	public static List<MonoBehaviour> Scripts(GameObject go)
	{
		List<MonoBehaviour> scripts = new List<MonoBehaviour>();
		foreach (Type type in ScriptTypes())
		{
			Component c = Component(go, type);
			if (c != null && c.GetType() == type)
			{
				scripts.Add((MonoBehaviour)c);
			}
		}
		return scripts;
	}

	// The first T on go and on each of its descendants, parents first (inactive ones too).
	public static List<T> InChildren<T>(GameObject go) where T : Component
	{
		List<T> found = new List<T>();
		T own = go.GetComponent<T>();
		if (own != null)
		{
			found.Add(own);
		}
		foreach (Transform child in go.transform)
		{
			found.AddRange(InChildren<T>(child.gameObject));
		}
		return found;
	}

	static List<Type> scriptTypes;

	static List<Type> ScriptTypes()
	{
		if (scriptTypes == null)
		{
			scriptTypes = new List<Type>();
			Assembly[] assemblies = new Assembly[] { typeof(AppController).Assembly, typeof(SpriteText).Assembly, typeof(MonoBehaviour).Assembly };
			foreach (Assembly assembly in assemblies)
			{
				foreach (Type type in assembly.GetTypes())
				{
					if (typeof(MonoBehaviour).IsAssignableFrom(type) && !type.IsAbstract && !type.ContainsGenericParameters)
					{
						scriptTypes.Add(type);
					}
				}
			}
		}
		return scriptTypes;
	}

	// go.GetComponent<type>() for a type known only at run time.
	public static Component Component(GameObject go, Type type)
	{
		MethodInfo generic = null;
		foreach (MethodInfo m in typeof(GameObject).GetMethods())
		{
			if (m.Name == "GetComponent" && m.IsGenericMethodDefinition && m.GetParameters().Length == 0)
			{
				generic = m;
			}
		}
		return (Component)generic.MakeGenericMethod(type).Invoke(go, null);
	}

	static FieldInfo Field(object target, string field)
	{
		if (target == null)
		{
			throw new ArgumentNullException("target", "no object to set " + field + " on");
		}
		FieldInfo info = Find(target.GetType(), field);
		if (info == null)
		{
			throw new MissingFieldException(target.GetType().Name, field);
		}
		return info;
	}

	static FieldInfo Find(Type type, string field)
	{
		for (Type t = type; t != null; t = t.BaseType)
		{
			FieldInfo info = t.GetField(field, FieldFlags | BindingFlags.Static);
			if (info != null)
			{
				return info;
			}
		}
		return null;
	}

	// Arrays given as object[] or a List become the field's array type; numbers widen as the deserializer would.
	static object Convert(object value, Type type)
	{
		if (value == null || type.IsInstanceOfType(value))
		{
			return value;
		}
		if (type.IsArray && value is System.Collections.IEnumerable)
		{
			System.Collections.ArrayList items = new System.Collections.ArrayList();
			foreach (object item in (System.Collections.IEnumerable)value)
			{
				items.Add(item);
			}
			Type element = type.GetElementType();
			Array array = Array.CreateInstance(element, items.Count);
			for (int i = 0; i < items.Count; i++)
			{
				array.SetValue(Convert(items[i], element), i);
			}
			return array;
		}
		if (type.IsEnum)
		{
			if (value is string)
			{
				return Enum.Parse(type, (string)value);
			}
			return Enum.ToObject(type, value);
		}
		if (value is GameObject && typeof(Component).IsAssignableFrom(type))
		{
			Component c = Component((GameObject)value, type);
			if (c == null)
			{
				throw new ArgumentException(((GameObject)value).name + " has no " + type.Name);
			}
			return c;
		}
		if (value is Component && type == typeof(GameObject))
		{
			return ((Component)value).gameObject;
		}
		if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(type))
		{
			return System.Convert.ChangeType(value, type, System.Globalization.CultureInfo.InvariantCulture);
		}
		return value;
	}

	// Small UI parts: a panel, a text, a sprite and a sound with a blank clip under a parent.
	public static UIPanel Panel(GameObject parent, string name)
	{
		GameObject go = Build.Obj(name, parent);
		return Build.Add<UIPanel>(go);
	}

	public static SpriteText Text(GameObject parent, string name, string text)
	{
		GameObject go = Build.Obj(name, parent);
		SpriteText st = Build.Add<SpriteText>(go);
		st.Text = text;
		return st;
	}

	public static PackedSprite Sprite(GameObject parent, string name)
	{
		GameObject go = Build.Obj(name, parent);
		return Build.Add<PackedSprite>(go);
	}

	public static AudioSource Audio(GameObject parent, string name)
	{
		GameObject go = Build.Obj(name, parent);
		AudioSource source = Build.Add<AudioSource>(go);
		source.clip = Build.Clip(name);
		return source;
	}
}

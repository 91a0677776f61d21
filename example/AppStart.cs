// What a new start of the app's process gives the game and its plugins: their static state (singleton
// references, caches, flags, plugin events) as it was before any script ran. Host.Reset gives a fresh engine;
// AppStart.Check, called first by the scene builders, notices the fresh world and gives fresh statics too, so a
// second start in the same process (the tests) behaves like a new run of the app.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public static class AppStart
{
	const BindingFlags StaticFields = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

	// The first value of every settable static field of the game's and the plugins' types.
	static Dictionary<FieldInfo, object> initial;

	// Lives as long as one world: Host.Reset destroys it, so its absence means a new app start.
	static GameObject marker;

	// How many app starts this process has seen.
	public static int Starts { get; private set; }

	public static void Check()
	{
		if (marker != null)
		{
			return;
		}
		if (initial == null)
		{
			Snapshot();
		}
		else
		{
			Restore();
		}
		Starts++;
		marker = new GameObject("AppStart");
		UnityEngine.Object.DontDestroyOnLoad(marker);
	}

	static IEnumerable<Assembly> Assemblies()
	{
		yield return typeof(AppController).Assembly;	// Game (src)
		yield return typeof(EtceteraAndroid).Assembly;	// Plugins stand-ins
	}

	static IEnumerable<FieldInfo> Fields()
	{
		foreach (Assembly assembly in Assemblies())
		{
			foreach (Type type in assembly.GetTypes())
			{
				if (type.ContainsGenericParameters)
				{
					continue;
				}
				foreach (FieldInfo field in type.GetFields(StaticFields))
				{
					if (!field.IsLiteral && !field.IsInitOnly)
					{
						yield return field;
					}
				}
			}
		}
	}

	static void Snapshot()
	{
		initial = new Dictionary<FieldInfo, object>();
		foreach (FieldInfo field in Fields())
		{
			initial[field] = Copy(field.GetValue(null));
		}
	}

	static void Restore()
	{
		foreach (KeyValuePair<FieldInfo, object> pair in initial)
		{
			pair.Key.SetValue(null, Copy(pair.Value));
		}
		// Singletons built on DallaVo.SingletonBase<T> live in a read-only static: their constructor is run
		// again on the same object, which gives it the state a first use would give.
		foreach (Type type in typeof(AppController).Assembly.GetTypes())
		{
			if (type.IsAbstract || type.ContainsGenericParameters || !IsSingletonBase(type))
			{
				continue;
			}
			PropertyInfo property = typeof(DallaVo.SingletonBase<>).MakeGenericType(type).GetProperty("Instance");
			object instance = property.GetValue(null);
			ConstructorInfo ctor = type.GetConstructor(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public, null, Type.EmptyTypes, null);
			if (ctor != null)
			{
				Clear(instance);
				ctor.Invoke(instance, null);
			}
		}
	}

	// Every instance field back to its default, as in a newly allocated object (the constructor then sets its own).
	static void Clear(object instance)
	{
		for (Type t = instance.GetType(); t != null && t != typeof(object); t = t.BaseType)
		{
			foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				field.SetValue(instance, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
			}
		}
	}

	static bool IsSingletonBase(Type type)
	{
		for (Type t = type.BaseType; t != null; t = t.BaseType)
		{
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(DallaVo.SingletonBase<>) && t.GetGenericArguments()[0] == type)
			{
				return true;
			}
		}
		return false;
	}

	// Collections are copied so that the run does not change the kept first value.
	static object Copy(object value)
	{
		if (value is Array)
		{
			return ((Array)value).Clone();
		}
		if (value is ICollection && !(value is string))
		{
			Type type = value.GetType();
			ConstructorInfo copy = null;
			foreach (ConstructorInfo c in type.GetConstructors())
			{
				ParameterInfo[] p = c.GetParameters();
				if (p.Length == 1 && p[0].ParameterType.IsAssignableFrom(type))
				{
					copy = c;
					break;
				}
			}
			if (copy != null)
			{
				return copy.Invoke(new object[] { value });
			}
		}
		return value;
	}
}

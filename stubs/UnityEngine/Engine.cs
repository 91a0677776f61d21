// Stand-in for the Unity engine: the player loop behind Host (live objects, messages, Awake/Start, frames, coroutines, Invoke, destroys, level loads).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	internal static class Engine
	{
		/// <summary>
		/// Each frame moves the clocks on by this fixed 1/30 s times timeScale, so deltaTime is
		/// always that value; in Unity, deltaTime follows the real time between frames.
		/// </summary>
		internal const double FrameTime = 1.0 / 30.0;
		const double TimeEpsilon = 1e-6;

		// What the host registered.
		internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();

		// The live world, in creation order.
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Component> components = new List<Component>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();

		internal static int assetMode;
		static int deferDepth;
		static readonly List<Component> deferred = new List<Component>();
		static readonly List<Object> pendingDestroy = new List<Object>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<PendingInvoke> invokes = new List<PendingInvoke>();

		static string pendingLevel;
		static readonly List<AsyncOperation> pendingOperations = new List<AsyncOperation>();
		internal static string loadedLevelName = "";

		// Clocks.
		internal static int frameCount;
		internal static double time;
		internal static double timeSinceLevelLoad;
		internal static double fixedTime;
		internal static float deltaTime;
		internal static float timeScale = 1f;
		internal static float fixedDeltaTime = 0.02f;
		internal static bool inFixedStep;

		static readonly Dictionary<(Type, string, int), MethodInfo> methodCache = new Dictionary<(Type, string, int), MethodInfo>();
		static readonly Dictionary<string, Type> typeCache = new Dictionary<string, Type>();

		class PendingInvoke
		{
			public MonoBehaviour owner;
			public string method;
			public double due;
		}

		// ---- world ----

		internal static void RegisterObject(GameObject go)
		{
			if (!go.m_IsAsset)
			{
				objects.Add(go);
			}
		}

		internal static void Reset()
		{
			foreach (GameObject go in objects)
			{
				go.m_Destroyed = true;
				foreach (Component component in go.m_Components)
				{
					component.m_Destroyed = true;
				}
			}
			objects.Clear();
			components.Clear();
			behaviours.Clear();
			deferred.Clear();
			deferDepth = 0;
			assetMode = 0;
			pendingDestroy.Clear();
			coroutines.Clear();
			invokes.Clear();
			pendingLevel = null;
			pendingOperations.Clear();
			loadedLevelName = "";
			frameCount = 0;
			time = 0;
			timeSinceLevelLoad = 0;
			fixedTime = 0;
			deltaTime = 0f;
			timeScale = 1f;
			fixedDeltaTime = 0.02f;
			inFixedStep = false;
			AudioListener.volume = 1f;
			Input.Reset();
			Physics.Reset();
		}

		internal static Component AddComponent(GameObject go, Type type)
		{
			if (go == null)
			{
				Host.Log("[Engine] AddComponent on a destroyed GameObject");
				return null;
			}
			if (!typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
			{
				Host.Log("[Engine] AddComponent: " + type.Name + " is not a component type");
				return null;
			}
			if (type == typeof(Transform))
			{
				return go.m_Transform;
			}
			Component component;
			try
			{
				component = (Component)Activator.CreateInstance(type, true);
			}
			catch (TargetInvocationException e)
			{
				LogException(e.InnerException, type.Name + " constructor");
				return null;
			}
			Attach(go, component);
			return component;
		}

		// Puts the component on the GameObject; a live one is awoken now, or after the scene build or clone in progress.
		internal static void Attach(GameObject go, Component component)
		{
			component.m_GameObject = go;
			go.m_Components.Add(component);
			if (go.m_IsAsset)
			{
				return;
			}
			components.Add(component);
			MonoBehaviour script = component as MonoBehaviour;
			if (script != null)
			{
				behaviours.Add(script);
			}
			if (deferDepth > 0)
			{
				component.m_PendingAwake = true;
				deferred.Add(component);
			}
			else if (go.activeInHierarchy)
			{
				Awaken(component);
			}
		}

		static void Awaken(Component component)
		{
			component.m_PendingAwake = false;
			if (component.m_Awoken || !component.Alive)
			{
				return;
			}
			component.m_Awoken = true;
			component.EngineAwake();
			MonoBehaviour script = component as MonoBehaviour;
			if (script == null)
			{
				return;
			}
			Send(script, "Awake");
			if (script.Alive && script.m_Enabled && script.m_GameObject.activeInHierarchy)
			{
				Send(script, "OnEnable");
			}
		}

		internal static void BeginDefer()
		{
			deferDepth++;
		}

		// After the scene builder or the clone: Awake then OnEnable for each new active script, in creation order.
		internal static void EndDefer()
		{
			deferDepth--;
			if (deferDepth > 0)
			{
				return;
			}
			while (deferred.Count > 0)
			{
				Component[] batch = deferred.ToArray();
				deferred.Clear();
				foreach (Component component in batch)
				{
					component.m_PendingAwake = false;
					if (component.Alive && component.m_GameObject.activeInHierarchy)
					{
						Awaken(component);
					}
				}
			}
		}

		internal static bool[] ActiveStates(List<GameObject> subtree)
		{
			bool[] states = new bool[subtree.Count];
			for (int i = 0; i < subtree.Count; i++)
			{
				states[i] = subtree[i].activeInHierarchy;
			}
			return states;
		}

		// Sends Awake/OnEnable to what became active and OnDisable to what became inactive (whose coroutines stop).
		internal static void ActivationChanged(List<GameObject> subtree, bool[] before)
		{
			for (int i = 0; i < subtree.Count; i++)
			{
				GameObject go = subtree[i];
				if (go.m_IsAsset || go.m_Destroyed)
				{
					continue;
				}
				bool now = go.activeInHierarchy;
				if (now == before[i])
				{
					continue;
				}
				foreach (Component component in go.m_Components.ToArray())
				{
					MonoBehaviour script = component as MonoBehaviour;
					if (now)
					{
						if (!component.m_Awoken)
						{
							if (deferDepth > 0)
							{
								if (!component.m_PendingAwake)
								{
									component.m_PendingAwake = true;
									deferred.Add(component);
								}
							}
							else
							{
								Awaken(component);
							}
						}
						else if (script != null && script.m_Enabled)
						{
							Send(script, "OnEnable");
						}
					}
					else if (script != null && script.m_Awoken)
					{
						if (script.m_Enabled)
						{
							Send(script, "OnDisable");
						}
						StopCoroutines(script);
					}
				}
			}
		}

		internal static Type FindComponentType(string name)
		{
			Type found;
			if (typeCache.TryGetValue(name, out found))
			{
				return found;
			}
			Type byName = null;
			foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type[] types;
				try
				{
					types = assembly.GetTypes();
				}
				catch (ReflectionTypeLoadException e)
				{
					types = e.Types.Where(t => t != null).ToArray();
				}
				foreach (Type type in types)
				{
					if (!typeof(Component).IsAssignableFrom(type))
					{
						continue;
					}
					if (type.FullName == name)
					{
						found = type;
						break;
					}
					if (type.Name == name && byName == null)
					{
						byName = type;
					}
				}
				if (found != null)
				{
					break;
				}
			}
			if (found == null)
			{
				found = byName;
			}
			if (found != null)
			{
				typeCache[name] = found;
			}
			return found;
		}

		// ---- destroy ----

		internal static void Destroy(Object obj)
		{
			if (!obj)
			{
				return;
			}
			GameObject go = obj as GameObject;
			Component component = obj as Component;
			if ((go != null && go.m_IsAsset) || (component != null && component.m_GameObject.m_IsAsset))
			{
				Host.Log("[Engine] Destroying assets is not permitted: " + obj.name);
				return;
			}
			if (component is Transform)
			{
				Host.Log("[Engine] Can't destroy the Transform of " + obj.name + "; destroy the GameObject instead");
				return;
			}
			if (go != null)
			{
				if (go.m_PendingDestroy)
				{
					return;
				}
				go.m_PendingDestroy = true;
			}
			else if (component != null)
			{
				if (component.m_PendingDestroy)
				{
					return;
				}
				component.m_PendingDestroy = true;
			}
			else if (pendingDestroy.Contains(obj))
			{
				return;
			}
			pendingDestroy.Add(obj);
		}

		static void ProcessDestroys()
		{
			while (pendingDestroy.Count > 0)
			{
				Object[] batch = pendingDestroy.ToArray();
				pendingDestroy.Clear();
				foreach (Object obj in batch)
				{
					DestroyNow(obj);
				}
			}
		}

		static void DestroyNow(Object obj)
		{
			if (obj.m_Destroyed)
			{
				return;
			}
			GameObject go = obj as GameObject;
			Component component = obj as Component;
			if (go != null)
			{
				DestroyGameObject(go);
			}
			else if (component != null)
			{
				if (component.Alive)
				{
					Farewell(component);
					RemoveComponent(component);
					component.m_GameObject.m_Components.Remove(component);
				}
			}
			else
			{
				obj.m_Destroyed = true;
			}
		}

		// OnDisable and OnDestroy for every awoken script of the object and its children, then they are gone.
		static void DestroyGameObject(GameObject go)
		{
			List<GameObject> subtree = go.Subtree();
			foreach (GameObject g in subtree)
			{
				foreach (Component component in g.m_Components.ToArray())
				{
					Farewell(component);
				}
			}
			foreach (GameObject g in subtree)
			{
				g.m_Destroyed = true;
				foreach (Component component in g.m_Components)
				{
					RemoveComponent(component);
				}
				objects.Remove(g);
			}
			Transform parent = go.m_Transform.m_Parent;
			if (parent != null)
			{
				parent.m_Children.Remove(go.m_Transform);
			}
		}

		static void Farewell(Component component)
		{
			MonoBehaviour script = component as MonoBehaviour;
			if (script == null || !script.m_Awoken || script.m_Destroyed)
			{
				return;
			}
			if (script.m_Enabled && script.m_GameObject.activeInHierarchy)
			{
				Send(script, "OnDisable");
			}
			Send(script, "OnDestroy");
		}

		static void RemoveComponent(Component component)
		{
			component.m_Destroyed = true;
			components.Remove(component);
			MonoBehaviour script = component as MonoBehaviour;
			if (script != null)
			{
				behaviours.Remove(script);
			}
		}

		// ---- level loading ----

		internal static AsyncOperation LoadLevel(string name)
		{
			AsyncOperation operation = new AsyncOperation();
			if (name == null || !scenes.ContainsKey(name))
			{
				Host.Log("[Engine] Level '" + name + "' couldn't be loaded because it has not been registered");
				operation.m_Done = true;
				return operation;
			}
			pendingLevel = name;
			pendingOperations.Add(operation);
			return operation;
		}

		static void LoadPendingLevel()
		{
			string name = pendingLevel;
			pendingLevel = null;
			AsyncOperation[] operations = pendingOperations.ToArray();
			pendingOperations.Clear();
			foreach (GameObject go in objects.ToArray())
			{
				if (!go.m_Destroyed && go.m_Transform.m_Parent == null && !go.m_DontDestroyOnLoad)
				{
					DestroyGameObject(go);
				}
			}
			loadedLevelName = name;
			timeSinceLevelLoad = 0;
			// The builder is the host's code: an exception in it is the host's bug and is not caught.
			BeginDefer();
			try
			{
				scenes[name]();
			}
			finally
			{
				EndDefer();
			}
			foreach (AsyncOperation operation in operations)
			{
				operation.m_Done = true;
			}
		}

		// ---- frames ----

		internal static void Frame()
		{
			frameCount++;
			Input.BeginFrame();
			double scaled = FrameTime * timeScale;
			time += scaled;
			timeSinceLevelLoad += scaled;
			deltaTime = (float)scaled;
			if (pendingLevel != null)
			{
				LoadPendingLevel();
			}
			StartPhase();
			FixedPhase();
			UpdatePhase("Update");
			UpdatePhase("LateUpdate");
			// Coroutines resume here, after LateUpdate; Unity resumes a yield of null or
			// WaitForSeconds after Update and before LateUpdate.
			RunCoroutines();
			RunInvokes();
			ProcessDestroys();
		}

		// Start for each script that is awoken, enabled and active and has not started yet.
		static void StartPhase()
		{
			for (int pass = 0; pass < 10; pass++)
			{
				bool any = false;
				foreach (MonoBehaviour script in behaviours.ToArray())
				{
					if (!script.m_Started && script.m_Awoken && script.Alive && script.m_Enabled && script.m_GameObject.activeInHierarchy && !PendingDestroy(script))
					{
						script.m_Started = true;
						any = true;
						Send(script, "Start");
					}
				}
				if (!any)
				{
					break;
				}
			}
		}

		// Destroyed at the end of this frame (itself, its object or a parent): such a script gets no Start, as in Unity.
		static bool PendingDestroy(Component component)
		{
			if (component.m_PendingDestroy)
			{
				return true;
			}
			for (Transform t = component.m_GameObject.m_Transform; t != null; t = t.m_Parent)
			{
				if (t.m_GameObject.m_PendingDestroy)
				{
					return true;
				}
			}
			return false;
		}

		// Fixed steps of fixedDeltaTime covering the frame's scaled time: FixedUpdate, then physics.
		static void FixedPhase()
		{
			int steps = 0;
			while (fixedDeltaTime > 0f && fixedTime + fixedDeltaTime <= time + TimeEpsilon)
			{
				// After 100 steps in one frame, the fixed clock jumps to the frame's time and the
				// remaining steps are dropped; Unity limits this catch-up through
				// Time.maximumDeltaTime instead.
				if (steps == 100)
				{
					fixedTime = time;
					break;
				}
				fixedTime += fixedDeltaTime;
				steps++;
				inFixedStep = true;
				try
				{
					UpdatePhase("FixedUpdate");
					Physics.Step(fixedDeltaTime);
				}
				finally
				{
					inFixedStep = false;
				}
			}
		}

		static void UpdatePhase(string message)
		{
			foreach (MonoBehaviour script in behaviours.ToArray())
			{
				if (script.m_Started && script.Alive && script.m_Enabled && script.m_GameObject.activeInHierarchy)
				{
					Send(script, message);
				}
			}
		}

		// ---- messages ----

		// The method of that name and parameter count, public or not, declared by the script's class or a base of it.
		internal static MethodInfo FindMethod(Type type, string name, int parameterCount)
		{
			(Type, string, int) key = (type, name, parameterCount);
			MethodInfo found;
			if (methodCache.TryGetValue(key, out found))
			{
				return found;
			}
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
			{
				foreach (MethodInfo method in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (method.Name == name && method.GetParameters().Length == parameterCount && !method.ContainsGenericParameters)
					{
						found = method;
						break;
					}
				}
				if (found != null)
				{
					break;
				}
			}
			methodCache[key] = found;
			return found;
		}

		// Sends a Unity message by name; an exception is logged, as Unity does, and the frame goes on.
		internal static void Send(MonoBehaviour script, string message, params object[] args)
		{
			MethodInfo method = FindMethod(script.GetType(), message, args.Length);
			if (method == null && args.Length > 0)
			{
				method = FindMethod(script.GetType(), message, 0);
				args = new object[0];
			}
			if (method == null)
			{
				return;
			}
			Call(script, method, args);
		}

		static void Call(MonoBehaviour script, MethodInfo method, object[] args)
		{
			object result;
			try
			{
				result = method.Invoke(script, args);
			}
			catch (TargetInvocationException e)
			{
				LogException(e.InnerException, script.GetType().Name + "." + method.Name);
				return;
			}
			IEnumerator routine = result as IEnumerator;
			if (routine != null)
			{
				StartCoroutine(script, routine);
			}
		}

		internal static void LogException(Exception e, string where)
		{
			string line = "[Exception] " + e.GetType().Name + ": " + e.Message + " (in " + where;
			if (e.StackTrace != null)
			{
				string first = e.StackTrace.Split('\n')[0].Trim();
				line += "; " + first;
			}
			Host.Log(line + ")");
		}

		// ---- coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine == null || !owner.Alive)
			{
				return null;
			}
			if (owner.m_GameObject.m_IsAsset || !owner.m_GameObject.activeInHierarchy)
			{
				Host.Log("[Engine] Coroutine couldn't be started because the game object '" + owner.name + "' is inactive");
				return null;
			}
			Coroutine coroutine = new Coroutine(owner, routine);
			Step(coroutine);
			if (!coroutine.m_Done)
			{
				coroutines.Add(coroutine);
			}
			return coroutine;
		}

		// Runs the coroutine to its next wait; a yielded IEnumerator runs as a sub-coroutine.
		static void Step(Coroutine coroutine)
		{
			while (true)
			{
				IEnumerator top = coroutine.m_Stack.Peek();
				bool more;
				try
				{
					more = top.MoveNext();
				}
				catch (Exception e)
				{
					LogException(e, coroutine.m_Owner.GetType().Name + " coroutine");
					coroutine.m_Done = true;
					return;
				}
				if (!more)
				{
					coroutine.m_Stack.Pop();
					if (coroutine.m_Stack.Count == 0)
					{
						coroutine.m_Done = true;
						return;
					}
					continue;
				}
				object yielded = top.Current;
				coroutine.m_WaitFrame = frameCount + 1;
				coroutine.m_WaitUntil = double.NegativeInfinity;
				coroutine.m_WaitOperation = null;
				coroutine.m_WaitCoroutine = null;
				IEnumerator nested = yielded as IEnumerator;
				if (nested != null)
				{
					coroutine.m_Stack.Push(nested);
					continue;
				}
				if (yielded is WaitForSeconds)
				{
					coroutine.m_WaitUntil = time + ((WaitForSeconds)yielded).m_Seconds;
				}
				else if (yielded is AsyncOperation)
				{
					coroutine.m_WaitOperation = (AsyncOperation)yielded;
				}
				else if (yielded is Coroutine)
				{
					coroutine.m_WaitCoroutine = (Coroutine)yielded;
				}
				// Every other yielded value, null included, only waits for the next frame here;
				// Unity resumes WaitForEndOfFrame at the end of the current frame and
				// WaitForFixedUpdate at a fixed step.
				return;
			}
		}

		static bool Ready(Coroutine coroutine)
		{
			return frameCount >= coroutine.m_WaitFrame
				&& time + TimeEpsilon >= coroutine.m_WaitUntil
				&& (coroutine.m_WaitOperation == null || coroutine.m_WaitOperation.m_Done)
				&& (coroutine.m_WaitCoroutine == null || coroutine.m_WaitCoroutine.m_Done);
		}

		static void RunCoroutines()
		{
			foreach (Coroutine coroutine in coroutines.ToArray())
			{
				if (coroutine.m_Done)
				{
					continue;
				}
				if (!coroutine.m_Owner.Alive || !coroutine.m_Owner.m_GameObject.activeInHierarchy)
				{
					coroutine.m_Done = true;
					continue;
				}
				if (Ready(coroutine))
				{
					Step(coroutine);
				}
			}
			coroutines.RemoveAll(c => c.m_Done);
		}

		static void StopCoroutines(MonoBehaviour owner)
		{
			foreach (Coroutine coroutine in coroutines)
			{
				if (coroutine.m_Owner == (object)owner)
				{
					coroutine.m_Done = true;
				}
			}
		}

		// ---- Invoke ----

		internal static void AddInvoke(MonoBehaviour owner, string method, float delay)
		{
			PendingInvoke invoke = new PendingInvoke();
			invoke.owner = owner;
			invoke.method = method;
			invoke.due = time + delay;
			invokes.Add(invoke);
		}

		static void RunInvokes()
		{
			foreach (PendingInvoke invoke in invokes.OrderBy(i => i.due).ToArray())
			{
				if (!invoke.owner.Alive)
				{
					invokes.Remove(invoke);
					continue;
				}
				if (time + TimeEpsilon < invoke.due)
				{
					continue;
				}
				invokes.Remove(invoke);
				MethodInfo method = FindMethod(invoke.owner.GetType(), invoke.method, 0);
				if (method == null)
				{
					Host.Log("[Engine] Trying to Invoke method: " + invoke.owner.GetType().Name + "." + invoke.method + " couldn't be called.");
					continue;
				}
				Call(invoke.owner, method, new object[0]);
			}
		}
	}
}

// Stand-in for the Unity engine: the host's side of the player (scene and resource registration, frames, input, pause), used by the example and the tests only.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Host
	{
		public static Action<string> Print = Console.WriteLine;

		public static readonly List<string> Output = new List<string>();

		// Builder run when the level of that name loads.
		public static void RegisterScene(string name, Action build)
		{
			Engine.scenes[name] = build;
		}

		// What Resources.Load(path) returns.
		public static void RegisterResource(string path, Object asset)
		{
			Engine.resources[path] = asset;
		}

		// Runs build in asset mode: every GameObject created during it is an asset (a prefab).
		public static GameObject Asset(Func<GameObject> build)
		{
			Engine.assetMode++;
			try
			{
				return build();
			}
			finally
			{
				Engine.assetMode--;
			}
		}

		// A fresh world; scene and resource registrations are kept.
		public static void Reset(string prefsFile)
		{
			Engine.Reset();
			PlayerPrefs.Reset(prefsFile);
			Output.Clear();
		}

		public static void LoadLevel(string name)
		{
			Application.LoadLevel(name);
			Frame();
		}

		// One frame of 1/30 s.
		public static void Frame()
		{
			Engine.Frame();
		}

		// Frames covering that many seconds of real (unscaled) time.
		public static void Run(float seconds)
		{
			int frames = (int)Math.Ceiling(seconds / Engine.FrameTime - 0.0001);
			for (int i = 0; i < frames; i++)
			{
				Engine.Frame();
			}
		}

		// A tap at screen pixels: a Began touch next frame, an Ended touch the frame after.
		public static void Touch(Vector2 screenPos)
		{
			Input.QueueTap(screenPos);
		}

		// Input.GetKeyDown(key) is true during the next frame only.
		public static void Key(KeyCode key)
		{
			Input.QueueKey(key);
		}

		// OnApplicationPause(paused) to every live script.
		public static void Pause(bool paused)
		{
			foreach (MonoBehaviour behaviour in Engine.behaviours.ToArray())
			{
				if (behaviour.Alive)
				{
					Engine.Send(behaviour, "OnApplicationPause", paused);
				}
			}
		}

		public static void Log(string line)
		{
			Output.Add(line);
			if (Print != null)
			{
				Print(line);
			}
		}

		// Live (not destroyed) GameObjects, active or not.
		public static List<GameObject> Objects
		{
			get { return new List<GameObject>(Engine.objects); }
		}

		// First live GameObject with that name, active or not, else null.
		public static GameObject Find(string name)
		{
			foreach (GameObject go in Engine.objects)
			{
				if (go.name == name)
				{
					return go;
				}
			}
			return null;
		}
	}
}

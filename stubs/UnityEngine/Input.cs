// Stand-in for the Unity engine: Input, the touches, mouse and keys of this frame, fed by the host.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Input
	{
		// What the host queued for one coming frame.
		class FrameInput
		{
			public bool hasTouch;
			public TouchPhase phase;
			public Vector2 position;
			public readonly List<KeyCode> keys = new List<KeyCode>();
		}

		static readonly List<FrameInput> s_Queue = new List<FrameInput>();
		static Vector3 s_MousePosition;
		static Touch[] s_Touches = new Touch[0];
		static readonly HashSet<KeyCode> s_KeysDown = new HashSet<KeyCode>();
		static bool s_MouseDown;
		static bool s_MouseUp;

		public static Vector3 mousePosition
		{
			get { return s_MousePosition; }
		}

		public static Touch[] touches
		{
			get { return (Touch[])s_Touches.Clone(); }
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return s_KeysDown.Contains(key);
		}

		public static bool GetMouseButtonDown(int button)
		{
			return button == 0 && s_MouseDown;
		}

		public static bool GetMouseButtonUp(int button)
		{
			return button == 0 && s_MouseUp;
		}

		// A Began touch (mouse button 0 down) in the first free frame, an Ended touch (button up) in the frame after.
		internal static void QueueTap(Vector2 position)
		{
			int i = 0;
			while (Slot(i).hasTouch || Slot(i + 1).hasTouch)
			{
				i++;
			}
			FrameInput down = Slot(i);
			down.hasTouch = true;
			down.phase = TouchPhase.Began;
			down.position = position;
			FrameInput up = Slot(i + 1);
			up.hasTouch = true;
			up.phase = TouchPhase.Ended;
			up.position = position;
		}

		internal static void QueueKey(KeyCode key)
		{
			Slot(0).keys.Add(key);
		}

		static FrameInput Slot(int index)
		{
			while (s_Queue.Count <= index)
			{
				s_Queue.Add(new FrameInput());
			}
			return s_Queue[index];
		}

		// At the start of each frame: this frame's queued input replaces the last frame's.
		internal static void BeginFrame()
		{
			s_Touches = new Touch[0];
			s_KeysDown.Clear();
			s_MouseDown = false;
			s_MouseUp = false;
			if (s_Queue.Count == 0)
			{
				return;
			}
			FrameInput input = s_Queue[0];
			s_Queue.RemoveAt(0);
			foreach (KeyCode key in input.keys)
			{
				s_KeysDown.Add(key);
			}
			if (input.hasTouch)
			{
				s_Touches = new Touch[] { new Touch(0, input.position, input.phase, 1) };
				s_MousePosition = new Vector3(input.position.x, input.position.y, 0f);
				s_MouseDown = input.phase == TouchPhase.Began;
				s_MouseUp = input.phase == TouchPhase.Ended;
			}
		}

		internal static void Reset()
		{
			s_Queue.Clear();
			s_MousePosition = Vector3.zero;
			s_Touches = new Touch[0];
			s_KeysDown.Clear();
			s_MouseDown = false;
			s_MouseUp = false;
		}
	}
}

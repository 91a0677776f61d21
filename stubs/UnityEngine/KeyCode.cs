// Stand-in for the Unity engine: KeyCode (the keys a host can press; Escape is Android's back key).
using System;

namespace UnityEngine
{
	public enum KeyCode
	{
		None = 0,
		Backspace = 8,
		Tab = 9,
		Return = 13,
		Escape = 27,
		Space = 32,
		Menu = 319
	}
}

// Stand-in for the Unity engine: Application, level loading through the host's scene builders, URLs and the data folder.
using System;
using System.Diagnostics;
using System.IO;

namespace UnityEngine
{
	public sealed class Application
	{
		static string s_DataPath;

		public static string loadedLevelName
		{
			get { return Engine.loadedLevelName; }
		}

		// A folder of this process under the system temp folder, ending in "/Data" as on a device.
		public static string dataPath
		{
			get
			{
				if (s_DataPath == null)
				{
					string root = Path.Combine(Path.GetTempPath(), "unity-standin-" + Process.GetCurrentProcess().Id);
					s_DataPath = Path.Combine(root, "Data").Replace('\\', '/');
					Directory.CreateDirectory(s_DataPath);
				}
				return s_DataPath;
			}
		}

		// The level loads at the start of the next frame.
		public static void LoadLevel(string name)
		{
			Engine.LoadLevel(name);
		}

		// The same; the operation is done once the level has loaded.
		public static AsyncOperation LoadLevelAsync(string name)
		{
			return Engine.LoadLevel(name);
		}

		public static void OpenURL(string url)
		{
			Host.Log("[URL] " + url);
		}
	}
}

// Test helper: each test runs in a fresh load of the game's assemblies, as a fresh start of the app would:
// the game keeps state in statics (singletons, MissionData, CurrencyManager) that no scene load clears.
using System;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.Loader;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class World
{
	static readonly string[] Fresh = { "Game", "UnityEngine", "Plugins", "Example", "Tests" };

	class Context : AssemblyLoadContext
	{
		public Context() : base(true) { }

		protected override Assembly Load(AssemblyName name)
		{
			if (Array.IndexOf(Fresh, name.Name) < 0)
			{
				return null;
			}
			return LoadFromAssemblyPath(Path.Combine(AppContext.BaseDirectory, name.Name + ".dll"));
		}
	}

	// Call first in a test (a [Theory] passes its arguments): outside a fresh load it runs the same test there and
	// returns true (the caller returns); inside, it starts the app (from scene, prefs from this test's file, empty at
	// the first start) and returns false, and the test goes on. After Restart the test runs again from its top in
	// another fresh load, with Starts one higher.
	public static bool Isolate(object test, object[] args = null, string scene = "Menu_Traditional", [CallerMemberName] string method = null)
	{
		if (AssemblyLoadContext.GetLoadContext(typeof(World).Assembly) == AssemblyLoadContext.Default)
		{
			string prefs = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".txt");
			try
			{
				for (int start = 1; start < 10; start++)
				{
					Context context = new Context();
					try
					{
						Assembly tests = context.LoadFromAssemblyPath(typeof(World).Assembly.Location);
						tests.GetType("World").GetField("prefsFile", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, prefs);
						tests.GetType("World").GetField("Starts").SetValue(null, start);
						Type type = tests.GetType(test.GetType().FullName);
						type.GetMethod(method).Invoke(Activator.CreateInstance(type), args);
						return true;
					}
					catch (TargetInvocationException e)
					{
						if (e.InnerException.GetType().Name != "RestartException")
						{
							System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
						}
					}
					finally
					{
						context.Unload();
					}
				}
				throw new InvalidOperationException(method + " restarted the app 9 times");
			}
			finally
			{
				File.Delete(prefs);
			}
		}
		Host.Print = line => { };
		Commands.Start(prefsFile, scene);
		return false;
	}

	// The app's starts in this test so far: 1, then 2 after a Restart, ...
	public static int Starts;
	static string prefsFile = null;

	class RestartException : Exception { }

	// Quits as the example's "quit" does (the prefs saved to the file) and starts the app again in a fresh load:
	// the test runs again from its top, with Starts one higher.
	public static void Restart()
	{
		Do("quit");
		throw new RestartException();
	}

	// Runs a command as typed in the example and fails on any script exception it raised.
	public static void Do(string line)
	{
		Commands.Run(line);
		Assert.Null(Commands.LastError);
		Assert.DoesNotContain(Host.Output, l => l.StartsWith("[Exception]"));
	}

	// The panel the scene's panel manager shows, or "-".
	public static string Panel()
	{
		UIPanelBase panel = Host.Find("PanelManager").GetComponent<UIPanelManager>().CurrentPanel;
		return panel == null ? "-" : panel.name;
	}
}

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

	// Call first in a test: outside a fresh load it runs the same test there and returns true (the caller
	// returns); inside, it starts the app (menu scene, empty prefs) and returns false, and the test goes on.
	public static bool Isolate(object test, [CallerMemberName] string method = null)
	{
		if (AssemblyLoadContext.GetLoadContext(typeof(World).Assembly) == AssemblyLoadContext.Default)
		{
			Context context = new Context();
			try
			{
				Type type = context.LoadFromAssemblyPath(typeof(World).Assembly.Location).GetType(test.GetType().FullName);
				type.GetMethod(method).Invoke(Activator.CreateInstance(type), null);
			}
			catch (TargetInvocationException e)
			{
				System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			}
			finally
			{
				context.Unload();
			}
			return true;
		}
		Host.Print = line => { };
		Commands.Start(null);
		return false;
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

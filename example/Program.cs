// The example's start: what the phone does when the app is opened. Loads the Loading scene (which loads a menu
// scene), then reads commands, one a line, from standard input (typed, or a file of commands) until its end or "quit".
using System;

public static class Program
{
	public static int Main(string[] args)
	{
		string prefs = Environment.GetEnvironmentVariable("PREFS_FILE");
		if (string.IsNullOrEmpty(prefs))
		{
			prefs = "playerprefs.txt";
		}
		bool echo = Console.IsInputRedirected;
		Commands.Start(prefs, "Loading");
		string line;
		while (!Commands.Quit && (line = Console.ReadLine()) != null)
		{
			if (echo && line.Trim().Length > 0)
			{
				Console.WriteLine("> " + line.Trim());
			}
			Commands.Run(line);
		}
		if (!Commands.Quit)
		{
			Commands.Run("quit");
		}
		return 0;
	}
}

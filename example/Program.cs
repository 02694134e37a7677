// The start: loads the loading scene and plays from typed commands, one a line (see README.md).
using System;
using System.Globalization;
using UnityEngine;

public static class Program
{
	public static void Main(string[] args)
	{
		Host.Echo = false;
		// args: [seed] [system language, e.g. Chinese]
		Host.Seed(args.Length > 0 ? int.Parse(args[0]) : 1);
		if (args.Length > 1) Application.systemLanguage = (SystemLanguage)Enum.Parse(typeof(SystemLanguage), args[1], true);
		Scenes.Register();
		// Level 0 is the loading scene, whose first screen is printed before any command is read.
		Application.LoadLevel(0);
		Console.Write(Scenes.Screen());
		string line;
		// The loop ends on end of input or once the game itself asks to quit.
		while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
		{
			line = line.Trim();
			if (line.Length == 0 || line.StartsWith("#")) continue;
			// At most four parts, so the last argument of send keeps its spaces: "send Cat Say hi
			// there" gives method "Say" and argument "hi there".
			var p = line.Split(new[] { ' ' }, 4, StringSplitOptions.RemoveEmptyEntries);
			Console.WriteLine("> " + line);
			// Seconds of simulated time run after each command unless the command picks another
			// amount.
			float run = 0.5f;
			try
			{
				switch (p[0])
				{
					case "quit": return;
					case "click": if (!Scenes.Click(p[1])) Console.WriteLine("no button " + p[1]); break;
					case "tap": Scenes.Tap(); break;
					// jump / coin / miss / spike: wait (at most 10 s) until a jump would do that, tap, watch it
					case "jump": case "coin": case "miss": case "spike":
						if (!Scenes.TapWhen(10, p[0] == "jump" ? new[] { "land", "coin" } : new[] { p[0] })) Console.WriteLine("no chance to " + p[0]);
						run = 0.25f; break;
					case "drag": if (!Scenes.Drag(F(p[1]))) Console.WriteLine("no scroll"); break;
					case "key": Host.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), p[1], true)); break;
					case "wait": run = F(p[1]); break;
					case "send":
						var g = GameObject.Find(p[1]);
						if (!g) Console.WriteLine("no object " + p[1]);
						else if (p.Length > 3) g.SendMessage(p[2], p[3]);
						else g.SendMessage(p[2]);
						break;
					// Unknown commands print the help and run zero seconds, so the screen is
					// reprinted without time passing.
					default: Console.WriteLine("commands: click NAME | tap | jump | coin | miss | spike | drag DX | key CODE | send OBJECT METHOD [ARG] | wait SECONDS | quit"); run = 0; break;
				}
			}
			catch (Exception e) { Console.WriteLine("error: " + e.Message); }
			// Errors while running frames print the whole exception, trace included, and the loop
			// goes on.
			try { Host.Run(run); } catch (Exception e) { Console.WriteLine("error: " + e); }
			Console.Write(Scenes.Screen());
		}
		if (Host.QuitRequested) Console.WriteLine("(quit)");
	}

	/// <summary>
	/// Invariant culture, so "0.5" parses the same whatever the machine's locale.
	/// </summary>
	static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }
}

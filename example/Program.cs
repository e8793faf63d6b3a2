using System;
using Example;
using UnityEngine;

// Usage: dotnet run --project example -- [scene] [prefs file (default: $PLAYERPREFS_FILE, else playerprefs.prefs)]
string scene = args.Length > 0 ? args[0] : "map_ce";
string prefs = args.Length > 1 ? args[1] : null;
Engine.Recorded += Console.WriteLine;
Host.Boot(prefs, scene);
string line;
while ((line = Console.ReadLine()) != null)
{
	try
	{
		string answer = Host.Run(line);
		if (answer != null) Console.WriteLine(answer);
	}
	catch (Exception e) { Console.WriteLine("error: " + e.Message); }
}
// The engine saves player prefs on quit.
PlayerPrefs.Save();

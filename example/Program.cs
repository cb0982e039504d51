using System;
using UnityEngine;

// The start: does the engine's part. It loads scene 0, then plays the player's input lines from
// standard input, one a line, until the input ends or the game quits. PlayerPrefs are kept in
// playerprefs.txt in the folder where it is started.
Host.SavePrefsIn("playerprefs.txt");
Scenes.Register();
Host.LoadFirst();
string line;
while (!Host.HasQuit && (line = Console.ReadLine()) != null)
{
	Console.WriteLine("> " + line);
	try { Player.Play(line); }
	catch (Exception e) { Console.WriteLine("error: " + e.Message); }
}

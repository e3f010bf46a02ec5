// The start of the host example: builds the game, then takes the player's commands, one a line,
// on standard input, until the input ends or the game quits.
using System;
using UnityEngine;

PlayerPrefs.Folder = Environment.GetEnvironmentVariable("GAME_PREFS_DIR") ?? AppContext.BaseDirectory;
GameHost host = new GameHost();
string line;
while (!Application.QuitRequested && (line = Console.ReadLine()) != null)
{
	Console.Write(host.Run(line));
}
if (Application.QuitRequested)
{
	Console.WriteLine("quit");
}

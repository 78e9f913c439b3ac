// The host program: starts the game server stand-in, loads Title (or the scene named on the command
// line), then takes one command a line and prints the screen after each.
using System;
using UnityEngine;

Host.Start();
Console.WriteLine(Host.Execute("load " + (args.Length > 0 ? args[0] : "Title")));
string line;
while (!SceneRunner.quit && (line = Console.ReadLine()) != null && line.Trim() != "quit") {
	Console.WriteLine(Host.Execute(line));
}

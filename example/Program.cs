using System;
using UnityEngine;

// Starts the game on the garage menu and reads one command a line; at the end of input the game
// quits, so its prefs are saved for the next run.
Host.Start();
for (string line; (line = Console.ReadLine()) != null;)
{
    Console.WriteLine("> " + line);
    try { Host.Execute(line); }
    catch (Exception e) { Console.WriteLine("error: " + e.Message); }
}
Engine.Quit();

using System;
using System.IO;
using UnityEngine;

// The start: does the Unity player's part, reading a command a line from standard input.
Player.Start(Path.Combine(AppContext.BaseDirectory, "Data"));
string line;
while (!Application.quitRequested && (line = Console.ReadLine()) != null)
{
    Player.Run(line);
}

using System;
using UnityEngine;

// The start: does the engine's part with the stand-in of stubs/. It starts in the menu and runs a
// frame of 1/50 s for each line of standard input, printing what changed on screen.
var host = new Host();
host.Changes().ForEach(Console.WriteLine);
string line;
while (!Engine.quit && (line = Console.ReadLine()) != null)
{
    host.Run(line).ForEach(Console.WriteLine);
}

// The start: loads the first scene, as the engine does, then reads one command a line until quit
// or the end of input, and prints the scene after each.
using System;

Host.Start();
Host.Print();
string line;
while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
{
    if (line.Trim().Length == 0)
        continue;
    Console.WriteLine("> " + line.Trim());
    try
    {
        if (!Host.Do(line))
            Console.WriteLine("Commands: wait S, click NAME, tap L C, drag L C L2 C2, flick L C up|down|left|right, key escape, scroll DX DY, answer primary|secondary, quit");
    }
    catch (Exception e)
    {
        Console.WriteLine("Error: " + e.Message);
    }
    Host.Print();
}

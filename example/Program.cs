// The start: loads the first scene, then reads commands one a line and prints the
// screen after each. Ends at `quit`, at the end of input, or when the game quits.
using System;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        Commands.Start();
        Console.WriteLine(Screen.Render());
        Console.WriteLine(Commands.Help);
        string line;
        while (!EngineHost.HasQuit && (line = Console.ReadLine()) != null)
        {
            Console.WriteLine();
            Console.WriteLine("> " + line.Trim());
            if (line.Trim().ToLowerInvariant() == "quit")
            {
                break;
            }
            Console.WriteLine(Commands.Run(line));
        }
        if (EngineHost.HasQuit)
        {
            Console.WriteLine("(the game quit)");
        }
    }
}

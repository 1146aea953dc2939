// The start: loads the game and reads commands from standard input, one a line, until quit,
// the end of input or the game's own exit.
using System;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        Host.OnLog += line => Console.WriteLine("log: " + line);
        GameHost host = new GameHost();
        string line;
        while (!host.Quit && (line = Console.ReadLine()) != null)
        {
            if (line.Trim() == "quit")
            {
                break;
            }
            string output = host.Execute(line);
            if (output != null)
            {
                Console.WriteLine(output);
            }
        }
        if (host.Quit)
        {
            Console.WriteLine("the game has exited");
        }
    }
}

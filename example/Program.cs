// Starts the drone controller: builds and starts the scene, then runs commands, one a line,
// from the file given as the argument, else from standard input.
using System;
using System.IO;
using UnityEngine;

public static class Program
{
    [STAThread]
    public static void Main(string[] args)
    {
        Host host = new Host();
        Console.WriteLine("Drone controller started (" + Screen.width + "x" + Screen.height + "); ready for commands, 'help' lists them.");
        if (args.Length > 0)
        {
            using (StreamReader file = File.OpenText(args[0]))
            {
                host.Run(file);
            }
        }
        else
        {
            host.Run(Console.In);
        }
        host.Stop();
    }
}

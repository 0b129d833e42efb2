// The host program standing in for the engine's player on a device: loads the scene Init, runs
// the frame loop and reads commands from standard input, one a line (see README.md).
using System;
using UnityEngine;

static class Program
{
    static void Main()
    {
        Engine.Start("Init");
        string line;
        while (!Engine.Quitting && (line = Console.ReadLine()) != null)
        {
            string said = Host.Run(line);
            if (said != "") Console.WriteLine("> " + said);
        }
    }
}

// The start: does the part of Unity's player that is not here. It gives the engine stand-in the table of what
// each scene and each Resources prefab holds, plays the first scene (Preloader, or the one named on the command
// line) and runs the frame loop until Application.Quit or the process is stopped.
using System;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        SceneTable.Register();
        Console.CancelKeyPress += (s, e) => { e.Cancel = true; Application.Quit(); };
        AppDomain.CurrentDomain.ProcessExit += (s, e) => Application.Quit();
        Engine.Run(args.Length > 0 ? args[0] : "Preloader");
        return 0;
    }
}

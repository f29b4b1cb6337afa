// The start: does the part of Unity's player that is not here. It gives the engine stand-in the table of what
// each scene and each Resources prefab holds, plays the first scene (Preloader, or the one named on the command
// line) and runs the frame loop until Application.Quit or the process is stopped (Ctrl-C or SIGTERM, which quit
// the game as closing the app does). Between frames it delivers the player's touches typed on its input.
using System.Runtime.InteropServices;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        SceneTable.Register();
        using var interrupt = PosixSignalRegistration.Create(PosixSignal.SIGINT, Stop);
        using var terminate = PosixSignalRegistration.Create(PosixSignal.SIGTERM, Stop);
        Touches.Listen();
        Engine.Run(args.Length > 0 ? args[0] : "Preloader", 30f, Touches.Next);
        return 0;
    }

    static void Stop(PosixSignalContext context)
    {
        context.Cancel = true;
        Engine.RequestQuit();
    }
}

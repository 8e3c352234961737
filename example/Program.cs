// The start: does the host's part of the engine. It builds the first scene (SplashScene, or the
// one named on the command line), then runs the commands read from standard input.
using System;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        Host.Output = Console.WriteLine;
        Scenes.Register();
        Host.LoadScene(args.Length > 0 ? args[0] : "SplashScene");
        Host.Frame();
        string line;
        while (!Host.quitRequested && (line = Console.ReadLine()) != null)
        {
            if (!Commands.Run(line)) break;
        }
    }
}

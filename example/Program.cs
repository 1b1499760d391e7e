// The host's part: starts the engine stand-in, makes the first scene's one object holding the game's start
// component, and feeds standard input to the console device.
using System;
using UnityEngine;

public static class Program
{
    public static int Main()
    {
        new GameObject("GameStart").AddComponent<GameStart>();
        Engine.Tick(1f / 30f);
        return ConsoleDevice.Run(Console.In, Console.Out);
    }
}

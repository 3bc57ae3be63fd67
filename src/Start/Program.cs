using System;
using UnityEngine;

/// <summary>
/// The start: it does the host's part that Unity plays. It builds the scene, runs Awake and
/// Start, then plays it from the console's commands on standard input.
/// </summary>
class Program
{
    static void Main()
    {
        SceneBuilder.Load();
        new GameConsole(Console.Out).Run(Console.In);
    }
}

/*
 * Start clears the engine, seeds Random with 1, wipes saved prefs unless asked to keep them, and
 * nulls the Game statics before Program.Start, so each run begins alike. Run then feeds the
 * commands in order, and Capture returns all they wrote to Console.Out. Console.Out belongs to the
 * whole process and the Game fields are shared statics, which is why test parallelization is
 * turned off for the assembly.
 */
using System;
using System.IO;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game the way the host does, from an empty world, and runs host commands while
/// catching what the game prints.
/// </summary>
static class GameRun
{
    public static string Start(params string[] commands)
    {
        return Start(false, commands);
    }

    public static string Start(bool keepPrefs, params string[] commands)
    {
        EngineHost.Reset();
        UnityEngine.Random.InitState(1);
        if (!keepPrefs)
            PlayerPrefs.DeleteAll();
        Game.Current = null;
        Game.currentLevel = null;
        Game.isGameLoaded = false;
        Game.isLevelLoaded = false;
        Game.loadInactive = false;
        Program.Start();
        // Only the commands' output is returned; whatever Program.Start prints goes to the real
        // console.
        return Run(commands);
    }

    public static string Run(params string[] commands)
    {
        return Capture(() =>
        {
            foreach (string command in commands)
                Program.Run(command);
        });
    }

    public static string Capture(Action action)
    {
        var output = new StringWriter();
        TextWriter console = Console.Out;
        Console.SetOut(output);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(console);
        }
        return output.ToString();
    }
}

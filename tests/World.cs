// Shared by the tests: builds scene 0 through the host's builder, as the start does, in a fresh data folder.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class World
{
    /// <summary>A fresh engine and scene 0; the data folder is kept when given (to continue a save).</summary>
    public static string Build(string data = null)
    {
        Engine.Reset();
        data = data ?? Path.Combine(Path.GetTempPath(), "stall-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(Path.Combine(data, "Resources"));
        Engine.DataPath = data;
        Engine.PersistentDataPath = data;
        UnityEngine.Random.InitState(7);
        Scene.Build();
        Engine.Run(0.5f, 0.1f);
        return data;
    }

    /// <summary>Menu: picks the mode, then a new game (or continue) and waits out the loading fade.</summary>
    public static string Start(int mode = 0, bool cont = false, string data = null)
    {
        data = Build(data);
        Do("Game Moshi " + mode);
        Do(cont ? "Game Jixu" : "Game Xinyouxi");
        Wait(5);
        return data;
    }

    /// <summary>A typed command, as the start reads it.</summary>
    public static object Do(string line) => Program.Command(line);
    public static void Wait(float seconds) => Engine.Run(seconds, 0.1f);
    public static string Text(string path) => Program.Find(path, out _).GetComponent<Text>().text;
}

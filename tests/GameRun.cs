// Starts the example's scene in a temporary data folder of its own, as `dotnet run --project example` does.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public sealed class GameRun : IDisposable
{
    public readonly string Data;
    public readonly List<string> Log = new List<string>();

    public GameRun(string data = null)
    {
        Data = data ?? Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
        Start();
    }

    /// <summary>Loads the scene again on the same data folder (a second run of the game).</summary>
    public void Start()
    {
        GameScene.WithSteam = true;
        Program.Start(Data);
        Application.logMessageReceived += (message, stack, type) => Log.Add(type + ": " + message);
    }

    public void Run(params string[] commands)
    {
        foreach (string command in commands) Program.Run(command);
    }

    public string Screen => Program.Show();

    public static T Get<T>() where T : UnityEngine.Object => GameScene.Get<T>();

    public void Dispose()
    {
        Host.Quit();
        try { Directory.Delete(Data, true); } catch (IOException) { }
    }
}

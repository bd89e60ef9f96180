using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// Base of the tests: a fresh engine and an empty save folder for each test; the game is started
/// through the example's scene builder, as the program joins it.
/// </summary>
[Collection("engine")]
public abstract class GameTest : IDisposable
{
    static readonly string DataRoot = Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId);

    protected static string PersistentPath => Path.Combine(DataRoot, "persistent");

    protected GameTest()
    {
        if (Directory.Exists(DataRoot))
        {
            Directory.Delete(DataRoot, true);
        }
        Directory.CreateDirectory(PersistentPath);
        Environment.SetEnvironmentVariable("GAME_CLOUD_PATH", Path.Combine(DataRoot, "cloud"));
        Engine.PersistentDataPath = PersistentPath;
        Engine.Reset();
    }

    public void Dispose()
    {
        Engine.Reset();
    }

    protected static Game StartGame()
    {
        Program.Start();
        return Game.Instance;
    }

    /// <summary>
    /// Starts the game with a finished rookie tutorial saved, so the start goes to the main menu.
    /// </summary>
    protected static Game StartAtMainMenu()
    {
        StartGame();
        Game.Instance.SaveImmediately();
        Engine.Reset();
        StartGame();
        Wait(() => Game.Instance.gameState == Game.GameState.GS_MainMenu, 10f);
        return Game.Instance;
    }

    /// <summary>
    /// Runs a host command (tap NAME, touch, swipe DIR, key NAME, wait SECONDS) and its frames.
    /// </summary>
    protected static void Do(string command)
    {
        Assert.True(Program.Command(command), "command not run: " + command);
    }

    /// <summary>
    /// Runs frames until the condition holds; fails after the given seconds.
    /// </summary>
    protected static void Wait(Func<bool> condition, float seconds)
    {
        for (int i = 0; i < seconds * 60f; i++)
        {
            if (condition())
            {
                return;
            }
            Engine.Frame();
        }
        Assert.True(condition(), "condition not reached in " + seconds + " s");
    }
}

[CollectionDefinition("engine", DisableParallelization = true)]
public class EngineCollection
{
}

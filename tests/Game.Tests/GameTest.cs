using System;
using System.IO;
using UnityEngine;

/// <summary>
/// The base of the tests: each test starts on a fresh player with its own settings file.
/// </summary>
public abstract class GameTest : IDisposable
{
    readonly string prefsFile = Path.Combine(Path.GetTempPath(), "game-prefs-" + Guid.NewGuid().ToString("N") + ".txt");

    protected GameTest()
    {
        Environment.SetEnvironmentVariable("GAME_PREFS", prefsFile);
        Player.Reset();
    }

    /// <summary>
    /// Starts the game on a scene, as the start command does.
    /// </summary>
    protected static void Boot(string scene = "Login")
    {
        Player.Reset();
        GameMain.Boot(scene);
    }

    protected static string Run(string command)
    {
        return Player.Command(command);
    }

    public virtual void Dispose()
    {
        Player.Reset();
        File.Delete(prefsFile);
    }
}

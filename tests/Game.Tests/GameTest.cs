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
        // No web server unless a test starts one, and what a fresh start of the program has.
        Environment.SetEnvironmentVariable("GAME_WEB_URL", "http://127.0.0.1:9/");
        ServerSetProcess.bChecked = false;
        gPTBuffer.countryCode = string.Empty;
        gPTBuffer.GameStartInfo = null;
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

    /// <summary>
    /// Runs frames until the condition holds, for at most that long; whether it holds.
    /// </summary>
    protected static bool WaitFor(Func<bool> cond, float seconds)
    {
        for (int i = 0; i < seconds * 30 && !cond(); i++)
        {
            Player.Frame();
        }
        return cond();
    }

    protected static int Count(string text, string part)
    {
        return text.Split(part).Length - 1;
    }

    public virtual void Dispose()
    {
        Player.Reset();
        File.Delete(prefsFile);
    }
}

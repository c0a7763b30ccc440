extern alias server;
using System;
using System.IO;
using UnityEngine;
using Xunit;
using StubServer = server::GameServer.Server;

/// <summary>
/// The portal screens' tests: the stand-in servers started here, a login through the login window, and
/// what the game printed (OpenURL, the phone's calls).
/// </summary>
public abstract class PortalTest : GameTest
{
    protected readonly StubServer server = StubServer.Start(0, 0);
    protected readonly StringWriter log = new StringWriter();

    protected PortalTest()
    {
        Environment.SetEnvironmentVariable("GAME_WEB_URL", "http://127.0.0.1:" + server.WebPort + "/");
        ServerSetProcess.bChecked = false;
    }

    public override void Dispose()
    {
        base.Dispose();
        server.Stop();
    }

    /// <summary>
    /// Logged in as id through the login window: the main home.
    /// </summary>
    protected void LogIn(string id = "tester", string password = "1234")
    {
        Boot();
        Player.Out = log;
        Run("click LoginInterface OnLogin");
        Run("wait 0.5");
        Run("click LoginInterface OnLogin");
        Run("type PANLogin.uiID " + id);
        Run("type PANLogin.uiPW " + password);
        Run("click PANLogin OnOK");
        Run("wait 1.5");
        Assert.Equal("MainHome", Application.loadedLevelName);
    }

    /// <summary>
    /// Logged in, then that button of the bottom bar: its scene.
    /// </summary>
    protected void Open(string button, string scene, string id = "tester", string password = "1234")
    {
        LogIn(id, password);
        Run("click PANEL_LayerBottom " + button);
        Run("wait 1");
        Assert.Equal(scene, Application.loadedLevelName);
    }

    protected static int Count(string text, string part)
    {
        return text.Split(part).Length - 1;
    }
}

/*
 * Logs in, opens the new-account and find-password windows, and recovers from a stopped web
 * server, all through typed commands against servers started for the test. Every case checks
 * printed screen lines or the loaded scene name. Expected texts are often built from the game's
 * own text tables, so those checks follow whichever language is active.
 */
extern alias server;
using System;
using UnityEngine;
using Xunit;
using StubServer = server::GameServer.Server;

/// <summary>
/// Logging in from the login screen, against the stand-in servers started here.
/// </summary>
public class LoginTests : ServerTest
{
    [Fact]
    public void AWrongPasswordShowsTheServersMessageAndTheRightOneLeadsToTheMainHome()
    {
        Boot();
        Run("click LoginInterface OnLogin");
        Run("type PANLogin.uiID tester");
        Run("type PANLogin.uiPW wrong");
        Run("click PANLogin OnOK");
        // The login reply comes over the network, so frames run for half a second before the
        // screen is read.
        Run("wait 0.5");
        string shown = Run("show");
        Assert.Contains("PANMsgBox/ulMsg (0,0): Wrong ID or password.", shown);
        Assert.Contains("PANLogin/ulTitle", shown);
        // A refused login keeps the Login scene with the login window still open behind the
        // message box.
        Assert.Equal("Login", Application.loadedLevelName);

        Run("click PANMsgBox OnOk");
        // Only the password is typed again, so the ID typed earlier must still be in its field for
        // this login to succeed.
        Run("type PANLogin.uiPW 1234");
        Run("click PANLogin OnOK");
        Run("wait 0.5");
        Assert.Equal("MainHome", Application.loadedLevelName);
    }

    [Fact]
    public void TheNewAccountWindowShowsItsTitleInTheChosenLanguageAndCloses()
    {
        Boot();
        Run("click LoginInterface OnToggleLang");
        Run("click LoginInterface OnJoin");
        string shown = Run("show");
        Assert.Contains("PANRegister/ulTitle (0,0): Tạo tài khoản", shown);
        Assert.Contains("PANRegister/ulClose (0,0): Hủy", shown);

        Run("click PANRegister OnClose");
        Assert.DoesNotContain("PANRegister/", Run("show"));
    }

    [Fact]
    public void WithTheWebServerStoppedTheLoginAsksAndTryingAgainGoesOn()
    {
        // The port is saved before stopping so the replacement server can listen where the game
        // already points.
        int webPort = server.WebPort;
        server.Stop();
        Boot();
        Run("click LoginInterface OnLogin");
        Run("wait 0.1");
        string shown = Run("show");
        Assert.Contains("PANEL_ScrollMessage/ulMessage (0,0): " + LTEXTMSG.get(LTEXTMSGIDX.LOGIN_RELOAD_SERVERSET), shown);
        Assert.Contains("PANEL_QAReconnect/ulMessage (0,0): " + LTEXTMSG.get(LTEXTMSGIDX.LOGIN_SVRFAIL_GUESTPLAY), shown);
        Assert.Contains("PANEL_QAReconnect/ulBtnGuestPlay (0,0): " + LTEXTUI.get(LTEXTUIIDX.LOGIN_B_GUEST_START), shown);
        Assert.Contains("PANEL_QAReconnect/ulBtnTry (0,0): " + LTEXTUI.get(LTEXTUIIDX.LOGIN_B_TRY), shown);

        // The server is back before OnTry, so the retry succeeds, closes the reconnect panel, and
        // a normal login then works.
        server = StubServer.Start(webPort, 0);
        Run("click PANEL_QAReconnect OnTry");
        Run("wait 0.1");
        Assert.DoesNotContain("PANEL_QAReconnect/", Run("show"));
        Run("click LoginInterface OnLogin");
        Run("type PANLogin.uiID alice");
        Run("type PANLogin.uiPW alice1");
        Run("click PANLogin OnOK");
        Run("wait 0.5");
        Assert.Equal("MainHome", Application.loadedLevelName);
    }

    [Fact]
    public void FindPasswordChecksTheIdAndPutsAKnownOneIntoTheLoginWindow()
    {
        Boot();
        Run("click LoginInterface OnLogin");
        Run("click PANLogin OnFindPwd");
        Run("type PANFindPwd._scEditID test");
        // No frames run after this click, so the input error must show at once, without waiting
        // for any reply.
        Run("click PANFindPwd OnOk");
        Assert.Contains("PANMsgBox/ulMsg (0,0): " + LTEXTMSG.get(LTEXTMSGIDX.REGISTER_ERR_INPUT_ID), Run("show"));

        Run("click PANMsgBox OnOk");
        Run("type PANFindPwd._scEditID tester");
        Run("click PANFindPwd OnOk");
        Run("wait 0.1");
        string shown = Run("show");
        Assert.Contains("PANMsgBox/ulMsg (0,0): " + LTEXTMSG.get(LTEXTMSGIDX.SEND_PW_TO_EMAIL), shown);
        // On success the find window closes and the ID it checked is copied into the login
        // window's ID field.
        Assert.Contains("PANLogin/uiID/label (0,0): tester", shown);
        Assert.DoesNotContain("PANFindPwd/", shown);
    }
}

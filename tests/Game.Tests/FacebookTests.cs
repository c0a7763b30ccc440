extern alias server;
using System;
using System.IO;
using UnityEngine;
using Xunit;
using StubServer = server::GameServer.Server;

/// <summary>
/// The Facebook test screen (scene Facebook) with the plug-in and phone stand-ins' data files.
/// </summary>
public class FacebookTests : GameTest
{
    static void Open()
    {
        Boot("Facebook");
        // The half-second wait gives the scene frames to fill its lists before any test reads
        // them.
        Run("wait 0.5");
    }

    [Fact]
    public void SignInShowsMyNameAndTheFriendsWithTheirPictures()
    {
        StubServer web = StubServer.Start(0, 0);
        // The finally block stops the server even when an assert fails.
        try
        {
            // This is set before Open so the booted scene sees the server's port. Environment
            // variables are process-wide, so it is still set for later tests.
            Environment.SetEnvironmentVariable("GAME_WEB_URL", "http://127.0.0.1:" + web.WebPort + "/");
            Open();
            string shown = Run("show");
            Assert.Contains("FacebookMain/ulMyName (-170,420): Minh Tester", shown);
            // The friend rows are 90 apart, with TEL 30 under NAME: Alice's NAME is at 300, her
            // TEL at 270, Bob's NAME at 210 and Chi's NAME at 120.
            Assert.Contains("FacebookMain/upFriends/pfFriendItem(Clone)/NAME (-150,300): Alice Tran", shown);
            Assert.Contains("FacebookMain/upFriends/pfFriendItem(Clone)/TEL (-150,270): id : 100002", shown);
            Assert.Contains("FacebookMain/upFriends/pfFriendItem(Clone)/NAME (-150,120): Chi Pham", shown);

            // Alice's picture (40 x 40) is on the web server, Chi's is not: a blank one of the asked 50 x 50.
            // The contact of Alice's name gets her picture too.
            UITexture[] friends = FacebookMain.Instance.upFriends.GetComponentsInChildren<UITexture>();
            // The textures come in row order: index 0 is Alice, 1 is Bob and 2 is Chi.
            Assert.Equal(40, friends[0].mainTexture.width);
            Assert.Equal(50, friends[2].mainTexture.width);
            Assert.Equal(40, FacebookMain.Instance.upPhoneBooks.GetComponentsInChildren<UITexture>()[0].mainTexture.width);
        }
        finally
        {
            web.Stop();
        }
    }

    [Fact]
    public void PostsGoToMyWallAndInvitesToTheChosenFriend()
    {
        Open();
        StringWriter log = new StringWriter();
        Player.Out = log;
        // The type command keeps everything after the target, spaces included, so the field's text
        // becomes "Join me".
        Run("type FacebookMain.uiInviteMsg Join me");
        Run("click FacebookMain OnInviteMsg");
        // Nothing has been pressed yet, so the invite goes to the first row's id, 100002.
        Assert.Contains("Facebook: POST 100002/feed message=Join me", log.ToString());

        Run("type FacebookMain.uiPostMsg Hello wall");
        Run("click FacebookMain OnPostMsg");
        Assert.Contains("Facebook: POST me/feed message=Hello wall", log.ToString());

        // Bob's row.
        Run("press -150 210");
        Run("click FacebookMain OnInviteMsg");
        Assert.Contains("Facebook: POST 100003/feed message=Join me", log.ToString());
        Assert.Contains("FacebookMain/ulDebug (0,-430): postMessageHandler : OK", Run("show"));
    }

    [Fact]
    public void ThePhoneBookListsTheContacts()
    {
        Open();
        string shown = Run("show");
        // The phone book lists its rows at x 170, with the same 90 spacing as the friends list.
        Assert.Contains("FacebookMain/upPhoneBooks/pfFriendItem(Clone)/NAME (170,210): Mom", shown);
        Assert.Contains("FacebookMain/upPhoneBooks/pfFriendItem(Clone)/TEL (170,180): 0912 000 111", shown);
        Assert.Contains("FacebookMain/upPhoneBooks/pfFriendItem(Clone)/NAME (170,120): Pizza Corner", shown);
    }
}

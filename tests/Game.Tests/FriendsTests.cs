using System;
using UnityEngine;
using Xunit;

/// <summary>
/// The friends screen after a login through the login window, against the stand-in servers started
/// here (data.txt: tester's friends are bob, offline, and alice, online; bob has none; tester has six
/// messages).
/// </summary>
public class FriendsTests : ServerTest
{
    /// <summary>
    /// Logged in as id, then the bottom bar's friends button: the friends screen with its list.
    /// </summary>
    void Friends(string id, string password)
    {
        // A test calls this again partway through to switch accounts or to reload the list from
        // the server.
        Open("OnFriends", "Friends", id, password);
    }


    [Fact]
    public void FriendListPutsOnlineFriendsFirstAndShowsTheNoticeWithoutFriends()
    {
        Friends("tester", "1234");
        string screen = Run("show");
        // The online friend comes first at y 0, and the offline one follows a row lower at -80.
        Assert.Contains("FriendsCatalogOfFriends/ugRoot/alice/ulNick (0,0): Alice", screen);
        Assert.Contains("FriendsCatalogOfFriends/ugRoot/alice/ulData (0,0): ON", screen);
        Assert.Contains("FriendsCatalogOfFriends/ugRoot/bob/ulNick (0,-80): Bob", screen);
        Assert.DoesNotContain("[img_nofriend]", screen);

        // bob has no friends, so his list is empty and the no-friend notice shows in its place.
        Friends("bob", "bob1");
        Assert.Contains("FriendsInterface/usNoFriend (0,0): [img_nofriend]", Run("show"));
    }

    [Fact]
    public void MessagesListEveryPageAndAnAnswerReachesTheOtherAccount()
    {
        Friends("tester", "1234");
        Run("click FriendsInterface OnTabMessage");
        Run("wait 0.5");
        string screen = Run("show");
        Assert.Contains("FriendsInterface/ulMessageCount (0,0): 6", screen);
        // Six messages at 80 a row put the sixth at y -400, five rows under the first.
        Assert.Contains("FriendsCatalogOfMessage/ugRoot/MSG6/ulData (0,-400): See you on the ranking.", screen);

        // The argument MSG1 is turned into the GameObject of that name, with active objects
        // preferred, before it is sent to OnSelectItem.
        Run("click FriendsCatalogOfMessage OnSelectItem MSG1");
        Assert.Contains("PANEL_MessageView/ulMessage (0,0): Hi! Welcome to the game.", Run("show"));
        Run("click PANEL_MessageView OnReply");
        Run("type PANEL_MessageReply.uiMessage Welcome back!");
        Run("click PANEL_MessageReply OnSend");
        Run("wait 0.5");
        screen = Run("show");
        Assert.Contains("PANEL_ScrollMessage/ulMessage (0,0): Your message was sent to Alice.", screen);
        // Sending closes the message view, so none of its labels are listed.
        Assert.DoesNotContain("PANEL_MessageView/", screen);

        // Logging in as alice checks that the server stored the reply. It appears in her list as
        // MSG7, from Tester.
        Friends("alice", "alice1");
        Run("click FriendsInterface OnTabMessage");
        Run("wait 0.5");
        screen = Run("show");
        Assert.Contains("FriendsCatalogOfMessage/ugRoot/MSG7/ulNick (0,0): Tester", screen);
        Assert.Contains("FriendsCatalogOfMessage/ugRoot/MSG7/ulData (0,0): Welcome back!", screen);
    }

    [Fact]
    public void AFriendsProfileHidesAddFriendAndALikeRaisesItsCount()
    {
        Friends("tester", "1234");
        Run("click FriendsCatalogOfFriends OnSelectItem alice");
        Run("wait 0.5");
        string screen = Run("show");
        Assert.Contains("PANEL_UserProfile/ulNick (0,0): Alice", screen);
        Assert.Contains("PANEL_UserProfile/ulLikeCount (0,0): 1", screen);
        // Alice is already tester's friend, so her profile shows no add-friend button.
        Assert.DoesNotContain("[b_addfriend]", screen);

        Run("click PANEL_UserProfile OnLike");
        Run("wait 0.5");
        Assert.Contains("PANEL_UserProfile/ulLikeCount (0,0): 2", Run("show"));
    }

    [Fact]
    public void FindingANicknameOpensThatUsersProfileWhoseAddFriendAddsTheUserOnce()
    {
        Friends("alice", "alice1");
        // The search text is upper case, yet the profile found below is bob's.
        Run("type FriendsInterface.uiFindNick BOB");
        Run("click FriendsInterface OnFindFriend");
        Run("wait 1");
        string screen = Run("show");
        Assert.Contains("PANEL_UserProfile/ulID (0,0): bob", screen);
        Assert.Contains("PANEL_UserProfile/ubAddFriend (0,0): [b_addfriend]", screen);

        Run("click PANEL_UserProfile OnAddFriend");
        Run("wait 0.5");
        screen = Run("show");
        Assert.Contains("FriendsCatalogOfFriends/ugRoot/bob/ulNick (0,-80): Bob", screen);
        // The loading window must be closed again after the add.
        Assert.DoesNotContain("PANLoading/", screen);
        // Adding the same user a second time only brings up the message box and does not add a
        // second entry.
        Run("click PANEL_UserProfile OnAddFriend");
        Run("wait 0.5");
        Assert.Contains("PANMsgBox/ulMsg (0,0): Bob is your friend already.", Run("show"));

        // A fresh login shows that the server kept the new friend.
        Friends("alice", "alice1");
        Assert.Contains("FriendsCatalogOfFriends/ugRoot/bob/ulNick (0,-80): Bob", Run("show"));
    }

    [Fact]
    public void BlockingMovesAFriendToTheBlockListAndUnblockingTakesItOut()
    {
        Friends("tester", "1234");
        Run("click FriendsCatalogOfFriends OnSelectItem bob");
        Run("wait 0.5");
        Run("click PANEL_UserProfile OnBlock");
        Run("wait 0.5");
        string screen = Run("show");
        Assert.Contains("PANEL_ScrollMessage/ulMessage (0,0): Bob is blocked.", screen);
        // The check matches "ugRoot/bob/" under any list, so bob must be gone from every list
        // shown.
        Assert.DoesNotContain("ugRoot/bob/", screen);

        Run("click FriendsInterface OnTabBlock");
        Run("wait 0.5");
        Assert.Contains("FriendsCatalogOfBlock/ugRoot/bob/ulNick (0,0): Bob", Run("show"));
        Run("click FriendsCatalogOfBlock OnSelectItem bob");
        Run("wait 0.5");
        screen = Run("show");
        Assert.DoesNotContain("ugRoot/bob/", screen);
        // Unblocking empties the block list, which brings up its empty-list notice.
        Assert.Contains("FriendsInterface/usNoBlock (0,0): [img_noblock]", screen);
    }

    [Fact]
    public void AChannelCheckInClosesTheConnectingWindowAndSendsTheNextRequestToTheChannelsServer()
    {
        Friends("tester", "1234");
        Run("type FriendsInterface.uiChannelNo 2");
        Run("click FriendsInterface OnChannelCheckIn");
        Run("wait 0.5");
        // gPTBuffer.serverPort is static, so a port other than the game server's shows that
        // requests now go to the channels server.
        Assert.NotEqual(server.GamePort, gPTBuffer.serverPort);
        Assert.False(PANLoading.Instance.gameObject.activeSelf);

        Run("click FriendsInterface OnTabFriends");
        Run("wait 0.5");
        // A tab opened after the check-in still fills its list, this time from the channels
        // server.
        Assert.Contains("FriendsCatalogOfFriends/ugRoot/alice/ulNick (0,0): Alice", Run("show"));
    }

    [Fact]
    public void AFailedConnectionAsksToTryAgain()
    {
        Friends("tester", "1234");
        gPTBuffer.serverPort = 1;
        Run("click FriendsInterface OnTabMessage");
        // The expected prompt is read from the localisation table, so the test does not depend on
        // the wording.
        string asked = LTEXTMSG.get(LTEXTMSGIDX.T_FAILED_SVR_RECONNECT);
        Assert.Contains("PANEL_NetReconnector/ulMessage (0,0): " + asked, Run("show"));
    }

    [Fact]
    public void EscapeGoesBackToTheMainHome()
    {
        Friends("tester", "1234");
        // The key command queues Escape as released and then runs one frame.
        Run("key Escape");
        Assert.Equal("MainHome", Application.loadedLevelName);
    }
}

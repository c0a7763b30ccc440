/*
 * Logs in through the login window, then checks the main home: the heart count and refill
 * countdown, ranking rows, the item picker and its gold total, a whole mission round whose score,
 * rank and level changes reach the server, receiving gifts with and without phone confirmation,
 * the shop's country lookup, and the exit dialog. When a case needs another starting state, the
 * server data is changed before LogIn.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// The main home after a login through the login window, against the stand-in servers started here.
/// </summary>
public class MainHomeTests : ServerTest
{
    [Fact]
    public void HeartsShowTheServersCountAndTheCountdownAddsOneAtZero()
    {
        LogIn("bob", "bob1");
        string shown = Run("show");
        // Bob starts with three hearts and a countdown under five seconds, so after a five-second
        // wait a fourth heart is added and the timer restarts at 8:00.
        Assert.Equal(3, Count(shown, "[heart]"));
        Assert.Matches(@"ulHeartMax \(0,0\): 0:0[1-4]", shown);

        Run("wait 5");
        shown = Run("show");
        Assert.Equal(4, Count(shown, "[heart]"));
        Assert.Contains("ulHeartMax (0,0): 8:00", shown);
    }

    [Fact]
    public void RankingRowsShowRankNickScoreAndMarkTheOwnRow()
    {
        LogIn();
        string shown = Run("show");
        // LogIn with no arguments signs in as Tester, who has full hearts, so MAX replaces the
        // countdown; Tester's row is the second one.
        Assert.Contains("ulHeartMax (0,0): MAX", shown);
        Assert.Contains("RankItem0/usNum_0 (-222,200): [no1_p]", shown);
        Assert.Contains("RankItem0/ulRankID (0,200): Alice", shown);
        Assert.Contains("RankItem1/ulRankID (0,100): Tester", shown);
        Assert.Contains("RankItem1/usFocus (0,100): [img_InnerPadMy]", shown);
        Assert.Contains("RankItem2/usFocus (0,0): [img_InnerPad]", shown);
        Assert.Contains("RankItem1/ausScore1 (0,100): [nrs_1]", shown);
        Assert.Contains("RankItem1/ausScore4 (0,100): [nrs_5]", shown);
        // Exactly one row, the player's own, carries the highlighted pad.
        Assert.Equal(1, Count(shown, "[img_InnerPadMy]"));
    }

    [Fact]
    public void ItemPickerPutsItemsInSlotsWithTheirCostAndTakesThemOut()
    {
        LogIn();
        Run("click MainHomeInterface OnGameStart");
        Run("wait 0.5");
        string shown = Run("show");
        Assert.Contains("usGameItems0 (0,0): [item_time]", shown);
        Assert.Contains("ulGameItemCost2 (0,0): 2000", shown);

        Run("click MainHomeSelectItem OnSelItem_0");
        // Slots fill in click order. The 3,500 total is item 2's 2,000 plus item 0's cost, so item
        // 0 costs 1,500.
        Run("click MainHomeSelectItem OnSelItem_2");
        shown = Run("show");
        Assert.Contains("usSlotItems0 (0,0): [item_time]", shown);
        Assert.Contains("usSlotItems1 (0,0): [item_fever]", shown);
        Assert.Contains("ulTotalGold (0,0): 3,500", shown);

        // Clicking slot 1 takes the fever item out: the slot shows the empty image and the total
        // drops by 2,000 to 1,500.
        Run("click MainHomeSelectItem OnSlot_1");
        shown = Run("show");
        Assert.Contains("usSlotItems1 (0,0): [item_back]", shown);
        Assert.Contains("ulTotalGold (0,0): 1,500", shown);

        // Item 3 is only inspected here; its description appears in the info label.
        Run("click MainHomeSelectItem OnSelItem_3");
        Assert.Contains("ulItemInfo (0,0): Shows hints sooner for the first 20 seconds.", Run("show"));
    }


    [Fact]
    public void MissionRoundSpendsAHeartPlaysWithTheItemAndItsResultGoesToTheServer()
    {
        // Tester last with no points and Bob just above; Tester one point short of the next level.
        server.Data("ranking").Find(r => r.Str("id") == "tester").Set("points", 0);
        server.Data("ranking").Find(r => r.Str("id") == "bob").Set("points", 100);
        // With this exp, the round's score is enough to bring up the level-up window checked at
        // the end.
        Account("tester").Set("exp", 299999);
        LogIn();
        Run("click MainHomeInterface OnGameStart");
        Run("wait 0.5");
        Run("click MainHomeSelectItem OnSelItem_0");
        // The first OnGameStart opened the picker; this second one starts the round, leaving 4
        // hearts and taking item 0's 1,500 coins.
        Run("click MainHomeInterface OnGameStart");
        Run("wait 0.5");
        Assert.Equal(4, Account("tester").Int("hearts"));
        Assert.Equal(50000 - 1500, Account("tester").Int("coins"));
        Assert.True(WaitFor(() => SceneMain.Instance && SceneMain.Instance.GameStatus == GAME_STATUS.PLAYING, 5f));
        Assert.Contains("ITEM 5 SEC !", log.ToString());

        // One line of three: 300 points.
        BlockScrollManager board = BlockScrollManager.Instance;
        // The fill (x + 2y) mod 7 makes horizontal neighbours differ by 1 and vertical neighbours
        // by 2 mod 7, so no two touching cells match and the board starts without a line.
        for (int x = 0; x < 7; x++)
            for (int y = 0; y < 7; y++)
                board.SetBlockFaceInMatrix(x, y, (x + 2 * y) % 7, 1);
        // Three cells get face 5: two side by side at y = 0, and one at (2,1) next to (2,0), whose
        // fill value is 2, so one move there completes a line of three.
        board.SetBlockFaceInMatrix(0, 0, 5, 1);
        board.SetBlockFaceInMatrix(1, 0, 5, 1);
        board.SetBlockFaceInMatrix(2, 1, 5, 1);
        Run("press -90 -180");
        Run("move -90 -270");
        Run("release");
        Assert.True(WaitFor(() => SceneMain.Instance.GetGameScore() == 300, 2f));

        // The round is left to end on its own, with up to 90 seconds for the result panel.
        Assert.True(WaitFor(() => PANEL_GameResultScore.Instance.gameObject.activeSelf, 90f));
        int score = SceneMain.Instance.GetGameScore();
        Assert.Equal(score, gPTBuffer.GameResultInfo.nGAMESCORE);
        // The final score must reach the server ranking as Tester's new points.
        Assert.Equal(score, server.Data("ranking").Find(r => r.Str("id") == "tester").Long("points"));
        Run("click PANEL_GameResultScore OnOk");
        // The 300 points lift Tester from last with 0 above Bob's 100, so the rank-up panel opens
        // and its first digit sprite is the 2.
        Assert.Contains("PANEL_GameRankUp/ausUpRank0", Run("show"));
        Assert.Equal("num_rankup_2", PANEL_GameRankUp.Instance.ausUpRank[0].spriteName);
        Run("click PANEL_GameRankUp OnOk");
        Assert.True(PANEL_GameLevelUp.Instance.gameObject.activeSelf);
        Run("click PANEL_GameLevelUp OnOk");
        Run("wait 1");

        Assert.Equal("MainHome", Application.loadedLevelName);
        string shown = Run("show");
        // After the round the home shows the 4 hearts that remain, with Tester's row still second.
        Assert.Equal(4, Count(shown, "[heart]"));
        Assert.Contains("RankItem1/ulRankID (0,100): Tester", shown);

        Run("scene TestGame");
        // The TestGame scene logs the start info kept from this round: the game count, index 1,
        // the chosen item's code and NONE for the unused slot.
        Assert.Contains("GameCount = 4\nGame index = 1\nGame item = CID0007\nGame item = NONE", log.ToString());
    }

    [Fact]
    public void WithoutHeartsTheServerRefusesTheRound()
    {
        // Set before login, so Bob has no hearts: the round start fails with the server's message,
        // the scene stays MainHome, and no start info is kept.
        Account("bob").Set("hearts", 0);
        LogIn("bob", "bob1");
        Run("click MainHomeInterface OnGameStart");
        Run("wait 0.5");
        Run("click MainHomeInterface OnGameStart");
        Run("wait 2");
        Assert.Contains("PANMsgBox/ulMsg (0,0): No hearts left.", Run("show"));
        Assert.Equal("MainHome", Application.loadedLevelName);
        Assert.Null(gPTBuffer.GameStartInfo);
    }

    [Fact]
    public void GiftBoxReceivesAllWhenThePhoneIsConfirmed()
    {
        LogIn();
        // Tester has two gifts waiting, listed in order with each row 100 lower.
        Assert.Contains("ulGiftBoxCnt (0,0): 2", Run("show"));
        Run("click MainHomeInterface OnGiftBox");
        Run("wait 0.5");
        string shown = Run("show");
        Assert.Contains("ulRankID (-40,0): Alice sent you a heart.", shown);
        Assert.Contains("ulRankID (-40,-100): Welcome to the weekly ranking!", shown);

        // Receive-all takes both gifts at once for Tester. The list and the count label disappear,
        // and the heart gift shows as +1 by the hearts.
        Run("click MainHomeInterface OnGoldBoxAllReceive");
        Run("wait 0.5");
        shown = Run("show");
        Assert.DoesNotContain("GiftItem", shown);
        Assert.DoesNotContain("ulGiftBoxCnt", shown);
        Assert.Contains("ulHeartMax (0,0): +1", shown);
    }

    [Fact]
    public void GiftBoxAsksForThePhoneFirstAndReceivesOnConfirm()
    {
        LogIn("bob", "bob1");
        Run("click MainHomeInterface OnGiftBox");
        Run("wait 0.5");
        Run("click MainHomeInterface OnGoldBoxAllReceive");
        // Bob is first asked to confirm the phone; until OnOk both gifts stay on the server.
        Assert.Contains("PANEL_PhoneConfirm/ulMessage", Run("show"));
        Assert.Equal(2, server.Data("giftbox").FindAll(g => g.Str("id") == "bob").Count);

        Run("click PANEL_PhoneConfirm OnOk");
        Run("wait 0.5");
        string shown = Run("show");
        Assert.DoesNotContain("PANEL_PhoneConfirm", shown);
        Assert.DoesNotContain("GiftItem", shown);
        // After confirming, the gifts are received and five hearts are shown.
        Assert.Equal(5, Count(shown, "[heart]"));
    }

    [Fact]
    public void ShopAsksTheStoreSceneOnceTheCountryCodeIsKnown()
    {
        LogIn();
        // An empty Store scene is registered so the scene change can happen and be checked by
        // name.
        Player.RegisterScene("Store", () => { });
        Run("click MainHomeInterface OnHeartPlus");
        Run("wait 0.5");
        // The heart button first fetches the country code, which each test starts empty, then
        // opens the store in heart mode.
        Assert.Equal("VN", gPTBuffer.countryCode);
        Assert.Equal(SHOP_ITEM.eHEART, PANEL_LayerTop.StoreOpenMode);
        Assert.Equal("Store", Application.loadedLevelName);
    }

    [Fact]
    public void ShopShowsTheStoreFailedMessageWithoutACountryCode()
    {
        // With no country entries no code is found, the store fails to load, and the player stays
        // on MainHome.
        server.Data("countries").Clear();
        LogIn();
        Run("click MainHomeInterface OnChangeShopScene");
        Run("wait 0.5");
        Assert.Contains("PANMsgBox/ulMsg (0,0): " + LTEXTMSG.get(LTEXTMSGIDX.IAP_FAILED_LOAD_STORE), Run("show"));
        Assert.Equal("MainHome", Application.loadedLevelName);
    }

    [Fact]
    public void TestGameLogsTheGuestNoticeWithoutAMissionRound()
    {
        Boot();
        // Output goes to the log before the scene loads. The constructor clears the start info, so
        // without a mission round the scene runs as a guest game.
        Player.Out = log;
        Run("scene TestGame");
        Assert.Contains("GUEST GAME...", log.ToString());
    }

    [Fact]
    public void EscapeOpensTheExitDialog()
    {
        LogIn();
        Run("key Escape");
        Assert.Contains("PANExit/lMsg (0,0): " + LTEXTUI.get(LTEXTUIIDX.EXIT_T_EXITCONFIRM), Run("show"));
    }
}

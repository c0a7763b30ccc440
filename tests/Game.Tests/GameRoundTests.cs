/*
 * These tests play guest rounds of the 7 x 7 block game through typed press, move and release
 * commands. Cell (x, y) sits at local position ((x-3)*90, (y-3)*90), so cell (3, 3) is the centre.
 * Lay writes a board with no line and no move, then sets a few cells to make exactly the match a
 * test needs. Swipe drags one cell onto its neighbour. WaitFor and WaitSettled run frames until
 * the board or scene reaches the expected state. Some tests also call the scene's score, combo and
 * gauge methods directly and check the resulting numbers.
 */
using System;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// The block game: a guest round started from the login screen, played through typed commands.
/// Boards are laid out with the board's own setters so each move is known.
/// </summary>
public class GameRoundTests : GameTest
{
    /// <summary>
    /// The singletons are read on each use because every boot makes a new scene with new instances.
    /// </summary>
    static BlockScrollManager Board { get { return BlockScrollManager.Instance; } }
    static SceneMain Scene { get { return SceneMain.Instance; } }

    static void StartRound()
    {
        Boot("Login");
        Run("click LoginInterface OnGuestStart");
        // A guest start loads the Game scene, which plays READY before PLAYING, so the test waits
        // up to four seconds.
        Assert.True(WaitFor(() => SceneMain.Instance != null && SceneMain.Instance.GameStatus == GAME_STATUS.PLAYING, 4f));
    }


    /// <summary>Colours (x + 2y) % 7 hold no line and no move; the cells given then make one.</summary>
    static void Lay(params int[] xyc)
    {
        // Row neighbours differ in colour by 1 and column neighbours by 2 (mod 7), so no two
        // adjacent cells share a colour. For example, row 0 reads 0,1,2,3,4,5,6 and row 1 reads
        // 2,3,4,5,6,0,1.
        for (int x = 0; x < 7; x++)
            for (int y = 0; y < 7; y++)
                Board.SetBlockFaceInMatrix(x, y, (x + 2 * y) % 7, 1);
        // The arguments come in threes, x, y and colour, and are written after the base so they
        // override it.
        for (int i = 0; i < xyc.Length; i += 3)
            Board.SetBlockFaceInMatrix(xyc[i], xyc[i + 1], xyc[i + 2], 1);
    }

    static void Swipe(int x, int y, int dx, int dy)
    {
        // Cell (4,4) gives a press at (90,90). The player command adds half the screen size, so
        // these coordinates are measured from the screen centre, and one cell of drag is 90.
        int px = (x - 3) * 90, py = (y - 3) * 90;
        Player.Command("press " + px + " " + py);
        Player.Command("move " + (px + dx * 90) + " " + (py + dy * 90));
        Player.Command("release");
    }

    /// <summary>The board still, every piece home and touchable, over a few frames (a match waits a tick).</summary>
    static bool WaitSettled()
    {
        int still = 0;
        // The count goes back to 0 on any unsettled frame, so only four settled frames in a row,
        // within 150 frames, count as settled.
        for (int i = 0; i < 150 && still < 4; i++)
        {
            still = Settled() ? still + 1 : 0;
            Player.Frame();
        }
        return still == 4;
    }

    static bool Settled()
    {
        if (Board.isUpdateScrollMove())
            return false;
        for (int p = 0; p < BlockScrollManager.ciMatrixCount; p++)
        {
            GameBlockItem item = Board.GetMatrixBlockItem(p);
            Vector3 pos = item.transform.localPosition;
            // Piece p is at x = p / 7 and y = p % 7. For example, p = 10 is cell (1,3), which
            // should be at (-180, 0).
            if (!item.bEnableTouch || item.bDestroyed || pos.x != (p / 7 - 3) * 90 || pos.y != (p % 7 - 3) * 90)
                return false;
        }
        return true;
    }

    static object Call(string method, params object[] args)
    {
        // A misspelt name makes GetMethod return null, and Invoke then throws
        // NullReferenceException.
        return typeof(BlockScrollManager).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Board, args);
    }

    [Fact]
    public void GuestStartLoadsTheGameWithReadyGoFullBoardAndRunningClock()
    {
        Boot("Login");
        Run("click LoginInterface OnGuestStart");
        // The click loads the Game scene at once, before any frame is run.
        Assert.Equal("Game", Application.loadedLevelName);
        Player.Wait(0.5f);
        string shown = Player.Command("show");
        Assert.Contains("[text_ready]", shown);
        Assert.DoesNotContain("[text_go]", shown);
        // "ready" shows at 0.5 s, "go" by 1.5 s while the status is still READY, and PLAYING
        // follows within another 1.5 s.
        Player.Wait(1f);
        Assert.Contains("[text_go]", Player.Command("show"));
        Assert.Equal(GAME_STATUS.READY, Scene.GameStatus);
        Assert.True(WaitFor(() => Scene.GameStatus == GAME_STATUS.PLAYING, 1.5f));
        Assert.Equal(BlockScrollManager.ciMatrixCount, Board.upRoot.GetComponentsInChildren<GameBlockItem>().Length);
        Assert.True(Settled());
        // The two clock sprites read 6 and 0 when play starts, and 5 and 9 half a second later.
        Assert.Equal("timeNumber_6", Scene.usTimerMin.spriteName);
        Assert.Equal("timeNumber_0", Scene.usTimerSec.spriteName);
        Player.Wait(0.5f);
        Assert.Equal("timeNumber_5", Scene.usTimerMin.spriteName);
        Assert.Equal("timeNumber_9", Scene.usTimerSec.spriteName);
    }

    [Fact]
    public void SwapWithoutLineSwapsBackAndSwapWithLineClearsAndRefills()
    {
        StartRound();
        // Cells (0,0) and (1,0) get colour 5, and (2,1) gets colour 5 above (2,0), which holds
        // colour 2. Swiping (2,1) down then completes a row of three.
        Lay(0, 0, 5, 1, 0, 5, 2, 1, 5);
        GameBlockItem a = Board.GetMatrixBlockItem(4, 4);
        // (4,4) holds colour 5 and (5,4) holds colour 6, so the swap makes no line. The piece is
        // first seen moved, and then swapped back once the board settles.
        Swipe(4, 4, 1, 0);
        Assert.Same(a, Board.GetMatrixBlockItem(5, 4));
        Assert.True(WaitSettled());
        Assert.Same(a, Board.GetMatrixBlockItem(4, 4));
        Assert.Equal(0, Scene.GetGameScore());

        Swipe(2, 1, 0, -1);
        Assert.True(WaitFor(() => Scene.GetGameScore() > 0, 2f));
        // Three pieces at 100 each make 300, with no combo yet.
        Assert.Equal(300, Scene.GetGameScore());
        Assert.True(Scene.usGageBar.enabled);
        Assert.Equal(6f, Scene.usGageBar.transform.localScale.x, 3);
        string shown = Player.Command("show");
        Assert.Contains("[num_blockscore_3]", shown);
        Assert.Contains("[score_3]", shown);
        Assert.Contains("SceneMain/usGageBar (0,-360): [gauge_bar]", shown);
        // The refill drops a new piece into the top cell from above its home y of 270, (6-3)*90.
        Assert.True(WaitFor(() => Board.GetMatrixBlockItem(0, 6).transform.localPosition.y > 270f, 1f));
        Assert.True(WaitSettled());
    }

    [Fact]
    public void QuickMatchesRaiseTheComboAndFiveStartFever()
    {
        StartRound();
        // Each match is laid and made within two seconds of the last, so the combo keeps growing.
        for (int n = 1; n <= 5; n++)
        {
            Lay(0, 0, 5, 1, 0, 5, 2, 1, 5);
            Swipe(2, 1, 0, -1);
            Assert.True(WaitFor(() => Scene.GetComboCount() >= n, 2f));
            // Fever must be off until the combo reaches five, and on from then.
            Assert.Equal(Scene.GetComboCount() >= 5, Scene.isFeverMode());
            if (Scene.GetComboCount() >= 5)
                break;
            Assert.True(WaitSettled());
        }
        Assert.True(Scene.isFeverMode());
        Assert.True(Scene.usFeverFireUp.enabled);
        // The combo sprite shows only the last digit of the count.
        Assert.Contains("[num_combo_" + Scene.GetComboCount() % 10 + "]", Player.Command("show"));
    }

    [Fact]
    public void HintBlinksOnAPieceThatHasAMoveAfterTwoIdleSeconds()
    {
        StartRound();
        Player.Wait(1.5f);
        Assert.False(Scene.usHintMark.enabled);
        // The hint must not show by 1.5 s but must show by 3 s, which brackets the two idle
        // seconds.
        Assert.True(WaitFor(() => Scene.usHintMark.enabled, 1.5f));
        Vector3 pos = Scene.usHintMark.transform.localPosition;
        // The hint's position is turned back into a cell with pos/90 + 3.
        Assert.True(HasMove((int)pos.x / 90 + 3, (int)pos.y / 90 + 3));
        Player.Wait(0.3f);
        Assert.True(Scene.usHintMark.color.a < 1f);
    }

    static bool HasMove(int x, int y)
    {
        // HasMove copies the colours, tries all four swaps, checks for a line at both swapped
        // cells, and undoes each swap before moving on.
        int[,] c = new int[7, 7];
        for (int i = 0; i < 7; i++)
            for (int j = 0; j < 7; j++)
                c[i, j] = Board.GetBlockIndexInMatrix(i, j);
        int[] dx = { 1, -1, 0, 0 }, dy = { 0, 0, 1, -1 };
        for (int d = 0; d < 4; d++)
        {
            int nx = x + dx[d], ny = y + dy[d];
            if (nx < 0 || nx > 6 || ny < 0 || ny > 6)
                continue;
            int t = c[x, y]; c[x, y] = c[nx, ny]; c[nx, ny] = t;
            bool line = Line(c, x, y) || Line(c, nx, ny);
            c[nx, ny] = c[x, y]; c[x, y] = t;
            if (line)
                return true;
        }
        return false;
    }

    static bool Line(int[,] c, int x, int y)
    {
        int h = 1, v = 1;
        for (int i = x + 1; i < 7 && c[i, y] == c[x, y]; i++) h++;
        for (int i = x - 1; i >= 0 && c[i, y] == c[x, y]; i--) h++;
        for (int j = y + 1; j < 7 && c[x, j] == c[x, y]; j++) v++;
        for (int j = y - 1; j >= 0 && c[x, j] == c[x, y]; j--) v++;
        // A cell holding index 7 or more never counts toward a line.
        return c[x, y] < 7 && (h >= 3 || v >= 3);
    }

    [Fact]
    public void FullGaugeMakesABubbleThatClearsItsColourAndFourAndFiveMakePowerAndMega()
    {
        StartRound();
        // With no arguments, Lay leaves a board with no line and no move.
        Lay();
        Scene.AddGage(100);
        GameBlockItem bubble = null;
        Assert.True(WaitFor(() => (bubble = Find(BLOCK_MODE.BUBBLE)) != null, 0.5f));
        int colour = bubble.iBubbleIndex;
        int count = 0;
        for (int p = 0; p < BlockScrollManager.ciMatrixCount; p++)
            if (Board.GetMatrixBlockItem(p).iIndex == colour)
                count++;
        // Pressing the bubble clears every piece of its colour at 100 each, so the score must
        // equal 100 times the count taken before the press.
        Player.Command("press " + (bubble.iMatrixX - 3) * 90 + " " + (bubble.iMatrixY - 3) * 90);
        Assert.Equal(100 * count, Scene.GetGameScore());
        Assert.True(WaitSettled());

        // The same swipe now completes four in a row, (0,0) to (3,0). The special piece appears at
        // (2,0), the cell the moved piece lands on.
        Lay(0, 0, 5, 1, 0, 5, 2, 1, 5, 3, 0, 5);
        Swipe(2, 1, 0, -1);
        Assert.True(WaitSettled());
        Assert.Equal(BLOCK_MODE.POWER, Board.GetMatrixBlockItem(2, 0).STATUS);

        Lay(0, 0, 5, 1, 0, 5, 2, 1, 5, 3, 0, 5, 4, 0, 5);
        Swipe(2, 1, 0, -1);
        Assert.True(WaitSettled());
        Assert.Equal(BLOCK_MODE.MEGA, Board.GetMatrixBlockItem(2, 0).STATUS);
    }

    static GameBlockItem Find(BLOCK_MODE mode)
    {
        for (int p = 0; p < BlockScrollManager.ciMatrixCount; p++)
            if (Board.GetMatrixBlockItem(p).STATUS == mode)
                return Board.GetMatrixBlockItem(p);
        return null;
    }

    [Fact]
    public void PauseStopsTheClockAndContinueResumesIt()
    {
        StartRound();
        Player.Wait(5.5f);
        string clock = Scene.usTimerMin.spriteName + Scene.usTimerSec.spriteName;
        Player.Command("click SceneMain OnPause");
        Assert.Equal(GAME_STATUS.PAUSE, Scene.GameStatus);
        Assert.True(PANEL_GamePause.Instance.gameObject.activeSelf);
        Player.Wait(3f);
        Assert.Equal(clock, Scene.usTimerMin.spriteName + Scene.usTimerSec.spriteName);

        Assert.Contains("PANEL_GamePause/ulBtnContinue (0,-400): OK", Player.Command("show"));
        Player.Command("press 0 -400");
        Player.Command("release");
        Assert.False(PANEL_GamePause.Instance.gameObject.activeSelf);
        Assert.Equal(GAME_STATUS.PLAYING, Scene.GameStatus);
        Assert.Equal(GAME_STATUS.PLAYING, Board.GameStatus);
        Assert.Equal(clock, Scene.usTimerMin.spriteName + Scene.usTimerSec.spriteName);
        Player.Wait(1.5f);
        Assert.NotEqual(clock, Scene.usTimerMin.spriteName + Scene.usTimerSec.spriteName);
    }

    [Fact]
    public void TimeOverFiresTheLastBonusShowsTheResultAndGoesBackToLogin()
    {
        StartRound();
        Scene.AddGage(100);
        // The round is still PLAYING at 58.5 s with the last-ten-seconds symbol shown, and RESULT
        // follows within 2.5 s.
        Player.Wait(58.5f);
        Assert.Equal(GAME_STATUS.PLAYING, Scene.GameStatus);
        Assert.True(Scene.usLast10SecSymbol.enabled);
        Assert.True(WaitFor(() => Scene.GameStatus == GAME_STATUS.RESULT, 2.5f));
        int score = Scene.GetGameScore();
        Assert.True(WaitFor(() => Scene.usTTimeOver.enabled, 3f));
        Assert.True(WaitFor(() => PANEL_GameResultScore.Instance.gameObject.activeSelf, 15f));
        // The closing bonus must have fired every special piece, so none remain.
        Assert.Null(Find(BLOCK_MODE.MEGA) ?? Find(BLOCK_MODE.BUBBLE) ?? Find(BLOCK_MODE.BOMB));
        Assert.True(Scene.GetGameScore() > score);
        int hits = 0;
        foreach (int n in Scene.GetHitList())
            hits += n;
        Assert.Equal(gPTBuffer.GetMoneyString(Scene.GetGameScore()), PANEL_GameResultScore.Instance.ulScore.text);
        Assert.Equal(hits.ToString(), PANEL_GameResultScore.Instance.ulHitCount.text);
        Assert.Equal(Scene.GetComboList().FindAll(n => n > 0).Count.ToString(), PANEL_GameResultScore.Instance.ulComboCount.text);

        // The result, rank-up and level-up screens each take a press on their button, at y -400,
        // -400 and -450.
        Run("press 0 -400");
        Assert.False(PANEL_GameResultScore.Instance.gameObject.activeSelf);
        Assert.Contains("PANEL_GameRankUp/ausUpRank0 (20,0): [num_rankup_1]", Run("show"));
        Player.Wait(1f);
        Run("press 0 -400");
        Assert.Contains("PANEL_GameLevelUp/ulBtnOk (0,-450): OK", Run("show"));
        Run("press 0 -450");
        Assert.Equal("Login", Application.loadedLevelName);
    }

    [Fact]
    public void ARoundEnteredFirstWithTheMusicOffStarts()
    {
        // Clearing SOUND's private static clip and loaded flags makes this round start as though
        // it were the first one entered.
        foreach (string name in new[] { "_clip", "isClipLoaded_Basic", "isClipLoaded_Game" })
        {
            FieldInfo f = typeof(SOUND).GetField(name, BindingFlags.NonPublic | BindingFlags.Static);
            f.SetValue(null, name == "_clip" ? null : (object)false);
        }
        Player.Reset();
        Config.setInt(CONFIGIDX.SOUND_BGM, 0);
        GameMain.Boot("Game");
        Assert.True(WaitFor(() => Scene.GameStatus == GAME_STATUS.PLAYING, 3f));
    }

    [Fact]
    public void MoveScanFindsMovesAtTheTopLineAndRightColumnAndCountsALoneBubble()
    {
        StartRound();
        // Colour 4 at (6,2) and (6,3), plus (5,4) moved right, makes a column in the rightmost
        // column. The next Lay does the same for the top row, with (4,5) moved up.
        Lay(6, 2, 4, 6, 3, 4, 5, 4, 4);
        Assert.True((int)Call("GetMatrixHitable") > 0);
        Lay(2, 6, 1, 3, 6, 1, 4, 5, 1);
        Assert.True((int)Call("GetMatrixHitable") > 0);
        Lay();
        Assert.Equal(0, (int)Call("GetMatrixHitable"));
        Board.CreateBubbleBlock();
        // With no other move on the board, a lone bubble counts as exactly one move.
        Assert.Equal(1, (int)Call("GetMatrixHitable"));
    }

    [Fact]
    public void CrossingLinesCountAsOneGroupOfFiveAndMakeAMega()
    {
        StartRound();
        // a row of three and a column of three meet at (2,0) once (3,0) moves left
        Lay(0, 0, 5, 1, 0, 5, 3, 0, 5, 2, 1, 5, 2, 2, 5);
        Swipe(3, 0, -1, 0);
        Assert.True(WaitSettled());
        Assert.Equal(BLOCK_MODE.MEGA, Board.GetMatrixBlockItem(2, 0).STATUS);
    }

    [Fact]
    public void ComboLastsTwoSecondsAfterEachMatch()
    {
        StartRound();
        Scene.CheckInHitForCombo(0);
        Player.Wait(1.8f);
        Scene.CheckInHitForCombo(0);
        // The second hit comes 1.8 s after the first, inside the window, so the combo reaches 2.
        Assert.Equal(2, Scene.GetComboCount());
        Player.Wait(1.8f);
        // At 3.6 s in total the combo still holds, because the two seconds are counted from the
        // last match. It is gone at 2.2 s after that match.
        Assert.Equal(2, Scene.GetComboCount());
        Player.Wait(0.4f);
        Assert.Equal(0, Scene.GetComboCount());
        Assert.False(Scene.ausComboInfo[0].enabled);
    }

    [Fact]
    public void ScoreIsBaseTimesPiecesRaisedByTheCappedComboAndItsTenPerCent()
    {
        StartRound();
        Scene.AddGameScore(4);
        // With no combo, 4 pieces at 100 each make 400.
        Assert.Equal(400, Scene.GetGameScore());
        for (int i = 0; i < 3; i++)
            Scene.CheckInHitForCombo(0);
        Scene.SetGameScore(0);
        Scene.AddGameScore(4);
        // After three combo hits, 400 x 3 = 1200, plus ten per cent, makes 1320.
        Assert.Equal(1320, Scene.GetGameScore());
        for (int i = 0; i < 32; i++)
            Scene.CheckInHitForCombo(0);
        Scene.SetGameScore(0);
        Scene.AddGameScore(1);
        // The combo now stands at 35 but is capped at 30, so 100 x 30 = 3000, plus ten per cent,
        // makes 3300.
        Assert.Equal(3300, Scene.GetGameScore());
    }

    [Fact]
    public void GaugeGrowsWithHitsDrainsFourASecondAndMakesABubbleWhenFull()
    {
        StartRound();
        Scene.ResetHitTimeCheck();
        Scene.AddGage(50);
        // The bar's x scale is twice the gauge: three pieces gave 6 earlier, and 50 gives 100
        // here. After 1.5 s, 92 means a gauge of 46, one drain of four.
        Assert.Equal(100f, Scene.usGageBar.transform.localScale.x, 3);
        Player.Wait(1.5f);
        Assert.Equal(92f, Scene.usGageBar.transform.localScale.x, 3);
        Player.Command("click SceneMain OnPause");
        Scene.AddGage(10);
        // While paused, the added gauge has no effect on the bar.
        Assert.Equal(92f, Scene.usGageBar.transform.localScale.x, 3);
        Player.Command("click PANEL_GamePause OnContinue");
        Assert.Null(Find(BLOCK_MODE.BUBBLE));
        Scene.AddGage(100);
        // A full gauge hides the bar and then turns a piece into a bubble within half a second.
        Assert.False(Scene.usGageBar.enabled);
        Assert.True(WaitFor(() => Find(BLOCK_MODE.BUBBLE) != null, 0.5f));
    }
}

/*
 * Checks the other-games list that the game builds from the server's data. Rows are laid out 120
 * units apart, and each row's icon width shows which icon it received. Opening the list clears the
 * bottom bar's new mark and saves a count to Config. Later tests cover a late web answer, tapping
 * rows, and leaving through MyInfo, Back or Escape.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>
/// The other games (data.txt: three games, two of them open, with icons of 2, 3 and 4 pixels).
/// </summary>
public class OtherGamesTests : ServerTest
{
    [Fact]
    public void OtherGamesListEveryAppWithItsIconAndClearTheNewMark()
    {
        LogIn();
        Assert.Contains("PANEL_LayerBottom/usOtherGamesNew (0,0): [i_new]", Run("show"));
        Run("click PANEL_LayerBottom OnOtherGames");
        Run("wait 0.5");
        string shown = Run("show");
        Assert.Contains("/ulName (0,0): Gem Puzzle", shown);
        Assert.Contains("/ulName (0,-120): Card Hall", shown);
        Assert.Contains("/ulName (0,-240): Farm Days", shown);
        OtherGamesItem[] rows = OtherGamesInterface.Instance.ugRoot.GetComponentsInChildren<OtherGamesItem>();
        // Rows come in list order, and the icons are 2, 3 and 4 pixels wide. Row i therefore has
        // width i + 2, which proves each row got its own icon.
        for (int i = 0; i < rows.Length; i++)
        {
            Assert.Equal(i + 2, rows[i].utIcon.mainTexture.width);
        }
        Assert.DoesNotContain("usOtherGamesNew", shown);
        // Once the list has been seen, the new mark is gone from the show text and the saved count
        // is 2.
        Assert.Equal(2, Config.getInt(CONFIGIDX.OTHER_GAMES));
    }

    [Fact]
    public void TheListIsAskedWhenTheWebServerAnswersLateAndEachIconIsAttachedAsItArrives()
    {
        string url = Environment.GetEnvironmentVariable("GAME_WEB_URL");
        // Boot reads the variable while it names a different address, so the first request for the
        // list fails. The real address is restored before the reconnect panel's Try, so the retry
        // reaches the web server.
        Environment.SetEnvironmentVariable("GAME_WEB_URL", "http://127.0.0.1:9/");
        Boot();
        Environment.SetEnvironmentVariable("GAME_WEB_URL", url);
        Run("click PANEL_QAReconnect OnTry");
        Run("scene OtherGames");
        Run("wait 0.5");
        OtherGamesItem[] rows = OtherGamesInterface.Instance.ugRoot.GetComponentsInChildren<OtherGamesItem>();
        Assert.Equal(3, rows.Length);
        // The last row's icon is 4 pixels wide, which shows that icons still attach one by one
        // after a list that arrived late.
        Assert.Equal(4, rows[2].utIcon.mainTexture.width);
    }

    [Fact]
    public void TappingARowOpensThatGamesStorePage()
    {
        Open("OnOtherGames", "OtherGames");
        // A press and release at a row's position counts as a tap. The second row opens its store
        // page, and the third, a game that is not open, shows the pre-service message.
        Run("press 0 -120");
        Run("release");
        Assert.Contains("OpenURL: https://store.example/app/102", log.ToString());

        Run("press 0 -240");
        Run("release");
        Assert.Contains("PANMsgBox/ulMsg (0,0): " + LTEXTMSG.get(LTEXTMSGIDX.ALL_ERR_PRE_SERVICE), Run("show"));
    }

    [Fact]
    public void MyInfoAsksForMyPageAndAFailedConnectionAsksToTryAgain()
    {
        Open("OnOtherGames", "OtherGames");
        Run("click PANEL_LayerBottom OnMyInfo");
        Run("wait 0.5");
        Assert.Equal("MyInfo", Application.loadedLevelName);
        string shown = Run("show");
        Assert.Contains("MyInfo/ulLevel (0,0): Lv.3", shown);
        Assert.Contains("MyInfo/ulCash (0,0): 1,000", shown);
        Run("click MyInfoInterface OnBack");
        Run("wait 0.5");
        Assert.Equal("MainHome", Application.loadedLevelName);

        Run("wait 1");
        Run("click PANEL_LayerBottom OnOtherGames");
        Run("wait 0.2");
        // Changing the server port makes the next connection, the one for the my-page request,
        // fail. That brings up the net reconnector with its try-again text.
        gPTBuffer.serverPort = 1;
        Run("click PANEL_LayerBottom OnMyInfo");
        string asked = LTEXTMSG.get(LTEXTMSGIDX.T_FAILED_SVR_RECONNECT);
        Assert.Contains("PANEL_NetReconnector/ulMessage (0,0): " + asked, Run("show"));
    }

    [Fact]
    public void BackAndEscapeReturnToTheMainHome()
    {
        Open("OnOtherGames", "OtherGames");
        Run("click OtherGamesInterface OnBack");
        Run("wait 0.2");
        Assert.Equal("MainHome", Application.loadedLevelName);

        Run("wait 1");
        Run("click PANEL_LayerBottom OnOtherGames");
        Run("wait 0.2");
        Run("key Escape");
        Run("wait 0.2");
        Assert.Equal("MainHome", Application.loadedLevelName);
    }
}

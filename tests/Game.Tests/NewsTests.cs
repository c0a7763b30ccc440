using System.IO;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

/// <summary>
/// The news and events board (data.txt: two English news items and one event).
/// </summary>
public class NewsTests : PortalTest
{
    [Fact]
    public void NewsShowsTheFirstItemWithAMarkerPerItemAndLeftRightWrapAround()
    {
        Open("OnNews", "News");
        string shown = Run("show");
        Assert.Contains("News/ulTitle (0,0): Winter festival", shown);
        Assert.Contains("News/ulDate (0,0): 2026-12-01", shown);
        Assert.Contains("News/ulBodyMessage (0,0): Play every day in December for double hearts.", shown);
        Assert.Equal(2, Count(shown, "[page_dot]"));
        Assert.Contains("(-25,-300): [page_check]", shown);

        Run("click NewsInterface OnLeft");
        shown = Run("show");
        Assert.Contains("News/ulTitle (0,0): New items", shown);
        Assert.Contains("(25,-300): [page_check]", shown);
        Assert.Equal(1, Count(shown, "[page_check]"));

        Run("click NewsInterface OnRight");
        Assert.Contains("News/ulTitle (0,0): Winter festival", Run("show"));
    }

    [Fact]
    public void ChangeModeShowsTheEventsAskedOnceAndGoesBack()
    {
        Open("OnNews", "News");
        StringWriter requests = new StringWriter();
        server.Log = requests;
        Run("click NewsInterface OnChangeMode");
        Run("wait 0.5");
        string shown = Run("show");
        Assert.Contains("News/ulTitle (0,0): Weekly ranking prize", shown);
        Assert.Contains("News/ulDate (0,0): 2026-12-07 ~ 2026-12-13", shown);
        Assert.Contains("[t_event_E]", shown);

        Run("click NewsInterface OnChangeMode");
        Assert.Contains("News/ulTitle (0,0): Winter festival", Run("show"));
        Run("click NewsInterface OnChangeMode");
        Run("wait 0.5");
        Assert.Contains("News/ulTitle (0,0): Weekly ranking prize", Run("show"));
        Assert.Equal(1, Count(requests.ToString(), "EVENTREQ ->"));
    }

    [Fact]
    public void WithoutNewsTheNoNewsMessageShowsAndTheEventsAreAsked()
    {
        server.Data("news").Clear();
        Open("OnNews", "News");
        string shown = Run("show");
        Assert.Contains("PANEL_ScrollMessage/ulMessage (0,0): " + LTEXTMSG.get(LTEXTMSGIDX.NO_NEWS_INFO), shown);
        Assert.Contains("News/ulTitle (0,0): Weekly ranking prize", shown);
    }

    [Fact]
    public void PictureOpensTheItemsLink()
    {
        Open("OnNews", "News");
        Run("click NewsInterface OnRight");
        Run("click NewsInterface OnPicture");
        Assert.Contains("OpenURL: https://news.example/2", log.ToString());
    }

    [Fact]
    public void BackAndEscapeReturnToTheMainHome()
    {
        Open("OnNews", "News");
        Run("click NewsInterface OnBack");
        Run("wait 0.5");
        Assert.Equal("MainHome", Application.loadedLevelName);

        Run("wait 1");
        Run("click PANEL_LayerBottom OnNews");
        Run("wait 1");
        Assert.Equal("News", Application.loadedLevelName);
        Run("key Escape");
        Run("wait 0.5");
        Assert.Equal("MainHome", Application.loadedLevelName);
    }

    [Fact]
    public void UnreachableServerAsksAgainYesRetriesAndNoGivesUp()
    {
        LogIn();
        int port = gPTBuffer.serverPort;
        TcpListener closed = new TcpListener(IPAddress.Loopback, 0);
        closed.Start();
        gPTBuffer.serverPort = ((IPEndPoint)closed.LocalEndpoint).Port;
        closed.Stop();
        StringWriter requests = new StringWriter();
        server.Log = requests;

        Run("click PANEL_LayerBottom OnNews");
        Run("wait 0.5");
        string ask = "PANEL_NetReconnector/ulMessage (0,0): " + LTEXTMSG.get(LTEXTMSGIDX.T_FAILED_SVR_RECONNECT);
        Assert.Contains(ask, Run("show"));
        Run("click PANEL_NetReconnector OnNo");
        Assert.DoesNotContain(ask, Run("show"));

        Run("click NewsInterface OnChangeMode");
        Assert.Contains(ask, Run("show"));
        gPTBuffer.serverPort = port;
        Run("click PANEL_NetReconnector OnYes");
        Run("wait 0.5");
        Assert.Contains("News/ulTitle (0,0): Weekly ranking prize", Run("show"));
        Assert.Equal(0, Count(requests.ToString(), "NEWSREQ ->"));
    }
}

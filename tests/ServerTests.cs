using System;
using System.Net.Http;
using Microsoft.AspNetCore.Builder;
using UnityEngine;
using Xunit;

/// <summary>The game against the game server stand-in, started on a free loopback port.</summary>
public class ServerTests : IDisposable
{
    /// <summary>
    /// Port 0 lets the system pick a free port, and the constructor reads the real address back
    /// from Urls after the start.
    /// </summary>
    readonly WebApplication server = GameServer.Build(new[] { "--urls", "http://127.0.0.1:0" });
    readonly string address;

    public ServerTests()
    {
        server.StartAsync().Wait();
        address = string.Join(" ", server.Urls);
    }

    public void Dispose() { server.StopAsync().Wait(); }

    void Score(string uuid, int score)
    {
        // UseProxy is off so these posts go straight to the server, not through the static default
        // proxy that Play sets for the game.
        using (HttpClient client = new HttpClient(new HttpClientHandler { UseProxy = false }))
            Assert.StartsWith("1 30", client.GetStringAsync(address + "/leaderboard/add.php?gamecode=carrush&uuid=" + uuid + "&score=" + score).Result);
    }

    string Rank() { return Play.Text("curRankLabel") + " " + Play.Text("changeRankLabel") + " " + Play.Text("percentRankLabel") + " " + Play.Text("bonus"); }

    [Fact]
    public void RankAndBonusShowAtStartAndRaiseKillGold()
    {
        for (int i = 0; i < 3; i++) Score("other" + i, 0);
        Play.Start(proxy: address);
        Play.Wait(0.1f);
        // Ranking first of four gives TOP 25.00%. With 66.67% giving 3.33% and 100% giving 0.00%
        // below, the bonus fits (100 − top percent) / 10.
        Assert.Equal("1 0 TOP 25.00% BONUS 7.50%", Rank());
        Assert.NotNull(Play.Find("flatIcon"));
        Play.ToGame();
        Play.Wait(2f);
        Play.Monsters()[0].gameObject.SendMessage("SetDamage", 100m);
        Play.Wait(6.5f);
        Assert.Equal(8.6m, CCommon.curGold);
    }

    [Fact]
    public void RankChangeShowsItsSizeAndDirection()
    {
        Score("first", 1);
        Play.Start(proxy: address);
        Play.Wait(0.1f);
        Assert.Equal("2 0 TOP 100.00% BONUS 0.00%", Rank());
        Score("second", 5);
        // The 30-second wait lets the game fetch the rank again, which is now third of three and
        // down by one.
        Play.Wait(30f);
        Assert.Equal("3 1 TOP 100.00% BONUS 0.00%", Rank());
        Assert.NotNull(Play.Find("downIcon"));
        Assert.Equal(0f, Play.Find("changeRankLabel").GetComponent<UILabel>().color.g);
        Play.ToGame();
        Play.Press("pauseBtn");
        Play.Wait(0.1f);
        Play.Press("pausePanel/homeBtn");
        Play.Wait(0.2f);
        Assert.Equal("2 1 TOP 66.67% BONUS 3.33%", Rank());
        Assert.NotNull(Play.Find("upIcon"));
        Assert.Null(Play.Find("downIcon"));
    }

    [Fact]
    public void TitleShowsTheListedBannersSlidingEveryFiveSeconds()
    {
        Play.Start(proxy: address);
        Play.Wait(4f);
        Assert.Equal(3, CNoticeManager.texList.Count);
        Assert.Equal(360, CNoticeManager.texList[0].width);
        Play.Wait(2f);
        float shown = Play.Find("NoticeItem(Clone)#1").transform.localPosition.x;
        Assert.Equal(0f, shown % 360f);
        Play.Wait(5f);
        // Three banners 360 wide make a 1080 cycle, so a slide of one banner to the left shows as
        // 720 after the modulo.
        Assert.Equal(720f, (Play.Find("NoticeItem(Clone)#1").transform.localPosition.x - shown + 1080f) % 1080f);
        Assert.Equal("banner2.png", Play.Find("NoticeItem(Clone)#2/spr").GetComponent<UI2DSprite>().sprite2D.name);
    }

    [Fact]
    public void WithoutTheServerTheGamePlaysOn()
    {
        Play.Start();
        Play.Wait(4f);
        Assert.Equal("", Play.Text("curRankLabel"));
        Assert.Equal(0, CNoticeManager.loadingProcess);
        Assert.Equal(0, Play.Find("noticeArea").transform.childCount);
        Play.ToGame();
        Play.Wait(3f);
        Assert.NotEmpty(Play.Monsters());
        Assert.Equal(0, Engine.errors);
    }
}

/*
 * Checks in-app purchases, the rewarded video ad with its one-hour wait, the interstitial shown
 * during the warning, and the back-key quit dialog. It reads the host's log and the ticket count,
 * and restarts on the same save file to see what was stored.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class StoreTests
{
    [Fact]
    public void PricesShowAndTheStoreAnswersUnpaid()
    {
        Play.Start();
        Play.ToGame();
        Assert.Equal("$0.99", Play.Text("iapPrice0"));
        Assert.Equal("$99.99", Play.Text("iapPrice5"));
        for (int i = 1; i <= 6; i++) Play.Press("iap_" + i + "_btn");
        Play.Wait(0.1f);
        Assert.Equal(6, Play.log.FindAll(l => l.StartsWith("[message] Product Purchase Failed")).Count);
        Assert.Equal("20", Play.Text("curTicket"));
    }

    [Fact]
    public void APaidPurchaseAddsAndSavesItsTickets()
    {
        Play.Start();
        Play.ToGame();
        // The flag pays only the next purchase: 20 tickets plus 150 gives 170, and after a second,
        // unpaid press and a restart the count is still 170.
        AndroidInAppPurchaseManager.instance.payNextPurchaseForTest = true;
        Play.Press("iap_3_btn");
        Play.Wait(0.1f);
        Assert.Equal("170", Play.Text("curTicket"));
        Play.Press("iap_3_btn");
        Play.Wait(0.1f);
        Play.Restart();
        Play.ToGame();
        Assert.Equal("170", Play.Text("curTicket"));
    }

    [Fact]
    public void ViewAdAddsFiveTicketsThenWaitsAnHourAcrossARestart()
    {
        Play.Start();
        Play.ToGame();
        Play.Press("viewAdBtn");
        Play.Wait(0.1f);
        Assert.Equal("25", Play.Text("curTicket"));
        Assert.Contains("[ad] a video ad was shown", Play.log);
        Assert.Equal(0f, Play.Find("viewAdGauge").GetComponent<UISlider>().value);
        Play.Restart();
        Play.ToGame();
        Play.Press("viewAdBtn");
        // Straight after a restart the ad is still waiting, so a second press leaves the count at
        // 25.
        Assert.Equal(25, CCommon.curTicket);

        // An ad time thirty minutes back puts the gauge at half, within two decimals. The test
        // relies on the appended line taking effect over earlier ones.
        File.AppendAllText(Play.prefs, "adtime=" + DateTime.Now.AddMinutes(-30).Ticks + "\n");
        Play.Restart();
        Play.ToGame();
        Assert.Equal(0.5f, Play.Find("viewAdGauge").GetComponent<UISlider>().value, 2);
        // Past sixty minutes the ad can be watched again, adding five tickets for 30.
        File.AppendAllText(Play.prefs, "adtime=" + DateTime.Now.AddMinutes(-61).Ticks + "\n");
        Play.Restart();
        Play.ToGame();
        Play.Press("viewAdBtn");
        Assert.Equal(30, CCommon.curTicket);
    }

    [Fact]
    public void WarningGoesOnOnceTheInterstitialHasLoadedAndShowsIt()
    {
        Play.Start();
        // At 2.9 seconds the warning is still up with no interstitial. At 3.2 seconds both the ad
        // and the title have come.
        Play.Wait(2.9f);
        Assert.NotNull(Play.Find("WarningUI(Clone)"));
        Assert.DoesNotContain("[ad] an interstitial ad was shown", Play.log);
        Play.Wait(0.3f);
        Assert.NotNull(Play.Find("TitleUI(Clone)"));
        Assert.Contains("[ad] an interstitial ad was shown", Play.log);
        Assert.Null(Play.Find("Loading"));
    }

    [Theory]
    [InlineData(SystemLanguage.English, "Are you sure?")]
    [InlineData(SystemLanguage.Korean, "정말 종료하시겠습니까?")]
    public void BackKeyAsksToQuit(SystemLanguage language, string question)
    {
        Play.Start(language);
        Play.Wait(5f);
        int ads = Play.log.FindAll(l => l.StartsWith("[ad]")).Count;
        Assert.True(GameHost.Run("key escape"));
        // The back key itself shows one more ad before the quit dialog.
        Assert.Equal(ads + 1, Play.log.FindAll(l => l.StartsWith("[ad]")).Count);
        Assert.Contains(Play.log, l => l.StartsWith("[dialog] Quit? " + question));
        Assert.True(GameHost.Run("dialog no"));
        Play.Wait(1f);
        Assert.NotNull(Play.Find("TitleUI(Clone)"));

        Play.Wait(1f);
        GameHost.Run("key escape");
        CCommon.curGold = 77;
        // Run answers false after yes, unlike after no. The decrypted save then begins with wave 1
        // and the 77 gold set just before.
        Assert.False(GameHost.Run("dialog yes"));
        string save = Array.Find(File.ReadAllLines(Play.prefs), l => l.StartsWith("save0="));
        Assert.StartsWith("1 77 ", AES.decrypt(save.Substring(6)));
    }
}

/*
 * Drives the game from a fresh save through the warning, title, option, credit and help screens
 * and into play. It checks texts, tweened positions, logged links and layout, and that progress
 * and the sound setting are written to the save file encrypted and read back on restart. Each test
 * starts its own program through Play, so statics and the save file begin fresh unless a test
 * restarts on purpose.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void WarningThenTitleInEnglish()
    {
        // The warning is checked before any wait, and four seconds are enough for the title to
        // replace it.
        Play.Start();
        Assert.StartsWith("Warning!", Play.Text("warningTxt"));
        Play.Wait(4);
        Assert.Null(Play.Find("WarningUI(Clone)"));
        Assert.Equal("1", Play.Text("StartBtn(Clone)/stageTxt"));
        Assert.NotNull(Play.Find("TitleUI(Clone)/logoEn"));
        Assert.Null(Play.Find("TitleUI(Clone)/logoKo"));
        Assert.Equal(0, Engine.errors);
    }

    [Fact]
    public void KoreanDeviceGetsKoreanWarningLogoAndHelp()
    {
        Play.Start(SystemLanguage.Korean);
        Assert.StartsWith("주의!", Play.Text("warningTxt"));
        Play.Wait(4);
        Assert.NotNull(Play.Find("TitleUI(Clone)/logoKo"));
        Play.Press("helpBtn");
        Assert.NotNull(Play.Find("TitleUI(Clone)/HelpUI_Ko(Clone)"));
    }

    [Fact]
    public void HelpPanelOpensAndCloses()
    {
        Play.Start();
        Play.Wait(4);
        Play.Press("helpBtn");
        Assert.NotNull(Play.Find("TitleUI(Clone)/HelpUI_En(Clone)/closeBtn"));
        Play.Press("HelpUI_En(Clone)/closeBtn");
        Play.Wait(0.1f);
        Assert.Null(Play.Find("HelpUI_En(Clone)"));
    }

    [Fact]
    public void SoundOffSurvivesRestart()
    {
        Play.Start();
        Play.Wait(4);
        Play.Press("optionBtn");
        Play.Press("OnStateBtn");
        Assert.Equal(0f, AudioListener.volume);
        // Restart keeps the same save file, so the volume coming back as zero shows that the sound
        // setting was stored.
        Play.Restart();
        Play.Wait(4);
        Assert.Equal(0f, AudioListener.volume);
    }

    [Fact]
    public void OptionAndCreditPlayTheirTweens()
    {
        Play.Start();
        Play.Wait(4);
        Assert.Null(Play.Find("optionPannel"));
        Play.Press("optionBtn");
        // The open option panel rests at y 0 and the closed one at -720. The credit panel closes
        // to 720.
        Assert.Equal(0f, Play.Find("optionPannel").transform.localPosition.y);
        Play.Press("creditBtn");
        Assert.Equal(1f, Play.Find("creditBgObj").GetComponent<TweenAlpha>().value);
        Assert.Equal(0f, Play.Find("creditObj").transform.localPosition.y);
        Play.Press("creditObj/closeBtn");
        Assert.Equal(720f, Play.Find("creditObj").transform.localPosition.y);
        Play.Press("optionBtn");
        Assert.Equal(-720f, Play.Find("optionPannel").transform.localPosition.y);
    }

    [Fact]
    public void LinksAreSharedOrOpenedAndABackgroundShows()
    {
        Play.Start();
        Play.Wait(4);
        Play.Press("optionBtn");
        string[] buttons = { "shareBtn", "homePageBtn", "facebookBtn", "twitterBtn", "mailToBtn",
            "moreGameBtn", "nanooBtn", "moreGameDaltaTiaBtn", "facebookDaltaTiaBtn" };
        foreach (string button in buttons) Play.Press(button);
        Assert.Single(Play.log.FindAll(l => l.StartsWith("[share] Fun with")));
        // Of the nine buttons, one logs a share and seven log OpenURL, one of those being a mailto
        // link.
        Assert.Equal(7, Play.log.FindAll(l => l.StartsWith("OpenURL ")).Count);
        Assert.Contains("OpenURL mailto:admin@zalraria.example", Play.log);
        Assert.True(Play.Find("bg_1(Clone)") != null || Play.Find("bg_2(Clone)") != null);
    }

    [Fact]
    public void StartButtonOpensTheGameScreen()
    {
        Play.Start();
        Play.ToGame();
        Assert.Equal("WAVE 1", Play.Text("curWave"));
        Assert.Equal("20", Play.Text("curTicket"));
        Assert.Equal("10", Play.Text("curMeat"));
        Assert.Equal("10", Play.Text("maxMeat"));
        Assert.Equal("LV.1", Play.Text("unitSlot(Clone)#1/level"));
        // Slots 2 to 6 start locked, and there is no seventh slot.
        for (int i = 2; i <= 6; i++) Assert.Equal("UNLOCK", Play.Text("unitSlot(Clone)#" + i + "/btnName"));
        Assert.Null(Play.Find("unitSlot(Clone)#7"));
        foreach (string upgrade in Play.Shop) Assert.Equal("1,000", Play.Text(upgrade + "/price"));
        Assert.Equal("METEOR", Play.Text("ST_METEOR/name"));
        Assert.Equal("ICE FIELD", Play.Text("ST_ICEFIELD/name"));
        Assert.Equal("TORNADO", Play.Text("ST_TORNADO/name"));
        Assert.Equal(0, Engine.errors);
    }

    [Fact]
    public void ScreensLayOutForTheScreenSizeAtTheirStart()
    {
        Play.Start();
        while (Play.Find("TitleUI(Clone)") == null) Play.Wait(1 / 30f);
        Screen.width = 1024;
        Screen.height = 768;
        Play.Wait(0.1f);
        Assert.Equal(960f, Play.Find("TitleUI(Clone)/scrollPanel").GetComponent<UIPanel>().clipping.width);
        Play.Press("StartBtn(Clone)");
        Screen.width = 1280;
        Screen.height = 720;
        Play.Wait(0.1f);
        Assert.Equal(-560f, Play.Find("unitUiGrid").transform.localPosition.x);
    }

    [Fact]
    public void ProgressIsSavedEncryptedAndLoaded()
    {
        Play.Start();
        Play.ToGame();
        CCommon.curGold = 500;
        Play.Wait(0.1f);
        // Buying the first unit level from 500 gold leaves 350. The raw save must not hold that
        // number, which shows it is encrypted.
        Play.Press("unitSlot(Clone)#1/upBtn");
        string file = File.ReadAllText(Play.prefs);
        Assert.DoesNotContain("350", file);
        Play.Restart();
        Play.ToGame();
        Assert.Equal("350", Play.Text("curGold"));
        Assert.Equal("20", Play.Text("curTicket"));
        Assert.Equal("LV.2", Play.Text("unitSlot(Clone)#1/level"));
    }

    [Theory]
    [InlineData(25, "1 11 21 25")]
    [InlineData(21, "1 11 21")]
    [InlineData(1, "1")]
    public void StartButtonsPerBlockOfWaves(int bestWave, string buttons)
    {
        // The save's first field is the best wave, and the rest keep their starting values.
        // Buttons come every ten waves from 1, plus the best wave itself, so 25 gives 1 11 21 25
        // while 21 adds nothing beyond 21.
        Play.Start(save: bestWave + " 0 10 0 0 0 0 20 0 0");
        Play.Wait(4);
        string shown = "";
        // Buttons are read by index until the first missing one, and the leading space is trimmed
        // before comparing.
        for (int i = 1; Play.Find("StartBtn(Clone)#" + i) != null; i++) shown += " " + Play.Text("StartBtn(Clone)#" + i + "/stageTxt");
        Assert.Equal(buttons, shown.Trim());
    }

    [Fact]
    public void SaveRoundTrip()
    {
        string save = "3 1234.5 10 6 2 1 0 0 0 0 0 0 0 19 0 3 0 0 0 0 0 0";
        // The encrypted save must differ from the plain text and decrypt back exactly.
        Assert.NotEqual(save, AES.encrypt(save));
        Assert.Equal(save, AES.decrypt(AES.encrypt(save)));
    }
}

/*
 * Drives the game through the Play helper from a made-up save string and checks the artifact draw,
 * its ticket price, the effects of artifacts on heroes, shop, food and hiring, and that a drawn
 * artifact survives a restart. Save builds that string with the ticket count as the eighth number
 * and the artifact list right after it. AllAt writes such a list for ids 1 to 22. Each test calls
 * Play.Start, enters play with Play.ToGame and advances time with Play.Wait before it reads labels
 * or CCommon fields.
 */
using UnityEngine;
using Xunit;

public class ArtifactTests
{
    static string Save(int tickets, string artifacts) { return "1 0 10 0 0 0 0 " + tickets + " " + artifacts + " 0"; }

    /// <summary>
    /// The list is a count, 22, followed by id and level pairs, with every id at level and id 22 at
    /// lastLevel; AllAt(10, 9) gives "22 1 10 2 10 … 21 10 22 9".
    /// </summary>
    static string AllAt(int level, int lastLevel)
    {
        string list = "22";
        for (int id = 1; id <= 22; id++) list += " " + id + " " + (id == 22 ? lastLevel : level);
        return list;
    }

    [Fact]
    public void DrawSpendsThePriceAndTheListSurvivesARestart()
    {
        // With 30 tickets and no artifacts the shown price is 10, so one draw leaves 20 tickets
        // and the next price reads 11; the drawn item's name must match the one in the get effect.
        Play.Start(save: Save(30, "0"));
        Play.ToGame();
        Assert.Equal("10", Play.Text("artifactPrice"));
        Assert.True(Play.Enabled("getArtifactBtn"));
        Play.Press("getArtifactBtn");
        Play.Wait(0.1f);
        Assert.Equal("20", Play.Text("curTicket"));
        Assert.Equal("11", Play.Text("artifactPrice"));
        string name = Play.Text("artifactItem(Clone)/name");
        Assert.Equal(name, Play.Text("EftGetArtifact(Clone)/artifactName"));
        Assert.Equal("1 / 10", Play.Text("artifactItem(Clone)/grade"));
        Assert.StartsWith("+ ", Play.Text("artifactItem(Clone)/value"));
        Assert.NotNull(Play.Find("artifactItem(Clone)/Icon").GetComponent<UI2DSprite>().sprite2D);

        // After a restart in Korean the name shown before must equal name[0] of the stored
        // artifact and the one shown now name[1], so the list came back from the save rather than
        // from a new draw; tickets stay at 20.
        Play.Restart(SystemLanguage.Korean);
        Play.ToGame();
        CArtifactData drawn = CDataBase.GetArtifactDataByID(CCommon.artifactList[0].id);
        Assert.Equal(drawn.name[0], name);
        Assert.Equal(drawn.name[1], Play.Text("artifactItem(Clone)/name"));
        Assert.Equal(drawn.desc[1], Play.Text("artifactItem(Clone)/detail"));
        Assert.Equal("20", Play.Text("curTicket"));
        Assert.Equal(0, Engine.errors);
    }

    [Fact]
    public void PressesOnAButtonShownOffOrHiddenAreRefused()
    {
        // Nine tickets is below the price of 10, so the draw button is off with a red label;
        // pressing it and the hidden next-wave button must change neither the tickets, the list
        // nor the wave.
        Play.Start(save: Save(9, "0"));
        Play.ToGame();
        Assert.False(Play.Enabled("getArtifactBtn"));
        Assert.Equal(Color.red.g, Play.Find("getArtifactBtn/Label").GetComponent<UILabel>().color.g);
        Play.Press("getArtifactBtn");
        Play.Press("GameUI(Clone)/popNextWnd/nextWaveBtn");
        Play.Wait(0.5f);
        Assert.Equal("9", Play.Text("curTicket"));
        Assert.Empty(CCommon.artifactList);
        Assert.Equal("WAVE 1", Play.Text("curWave"));
    }

    [Theory]
    [InlineData("2 1 20 2 15", "45")]
    [InlineData("3 1 40 2 40 3 15", "100")]
    public void PriceIsTenPlusTheLevelsCappedAtAHundred(string artifacts, string price)
    {
        Play.Start(save: Save(0, artifacts));
        Play.ToGame();
        Assert.Equal(price, Play.Text("artifactPrice"));
    }

    [Fact]
    public void MaxedArtifactsAreNotRaised()
    {
        // Before the draw the levels add to 219, so the price is capped at 100 and takes all 100
        // tickets; the draw can only raise id 22, at index 21, to 10. With every artifact then at
        // 10, the button stays off even after the tickets are put back to 100, and a press spends
        // nothing.
        Play.Start(save: Save(100, AllAt(10, 9)));
        Play.ToGame();
        Play.Press("getArtifactBtn");
        Assert.Equal(10, CCommon.artifactList[21].level);
        Assert.Equal(0, CCommon.curTicket);
        CCommon.curTicket = 100;
        Play.Wait(0.1f);
        Assert.False(Play.Enabled("getArtifactBtn"));
        Play.Press("getArtifactBtn");
        Assert.Equal(100, CCommon.curTicket);
    }

    [Fact]
    public void PriceArtifactsDiscountHeroesAndShop()
    {
        // Ids 1 to 3 at level 5 and id 5 at 10 bring the first hero's price down from 150 to 120
        // and each shop price from 1000 to 900; exactly 120 gold pays for the upgrade and leaves
        // 0.
        Play.Start(save: Save(0, "4 1 5 2 5 3 5 5 10"));
        Play.ToGame();
        Assert.Equal("120", Play.Text("unitSlot(Clone)#1/price"));
        foreach (string slot in Play.Shop) Assert.Equal("900", Play.Text(slot + "/price"));
        CCommon.curGold = 120;
        Play.Wait(0.1f);
        Play.Press("unitSlot(Clone)#1/upBtn");
        Assert.Equal(0m, CCommon.curGold);
        Assert.Equal(2, CCommon.unitList[0].level);
    }

    [Fact]
    public void MaxFoodArtifactRaisesTheFoodLimit()
    {
        // A single artifact, id 4 at level 10, lifts the food limit from its level-0 value of 10
        // to 15.
        Play.Start(save: Save(0, "1 4 10"));
        Play.ToGame();
        Assert.Equal("15", Play.Text("maxMeat"));
    }

    [Fact]
    public void DoubleChanceBringsASecondHeroAndCooltimeShortensTheWait()
    {
        // Ids 6 and 7 at level 10; six hires 1.05 seconds apart must leave a cooldown of 1 second
        // and more than six heroes, so at least one hire brought two.
        Play.Start(save: Save(0, "2 6 10 7 10"));
        Play.ToGame();
        for (int hire = 1; hire <= 6; hire++)
        {
            Play.Press("unitSlot(Clone)#1");
            Play.Wait(1.05f);
        }
        Assert.Equal(1f, CCommon.unitList[0].coolTimeMax, 3);
        Assert.True(Play.Tagged("Player").Length > 6);
    }
}

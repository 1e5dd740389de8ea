/*
 * Plays whole stretches of the game through the Play helper, GameHost commands and CCommon fields,
 * and checks what the labels and objects show afterwards. It covers hiring and its cooldown,
 * upgrade and unlock prices, walking monsters and falling coins, a real fight, picking a coin up
 * under the pointer, clearing waves with the interstitial count, the lost gem and the result
 * screen, skills and their cooldowns, the shop and the purchases, and pause, speed and the home
 * button. Several tests end by requiring Engine.errors to be 0.
 */
using System;
using UnityEngine;
using Xunit;

public class BattleTests
{
    /// <summary>
    /// The save's second number is the gold, here 3,000,000, and the eighth holds the tickets, here
    /// 20.
    /// </summary>
    const string Rich = "1 3000000 10 0 0 0 0 20 0 0";

    [Fact]
    public void HiringSpendsFoodStartsTheCooldownAndTheHeroWalksRight()
    {
        Play.Start();
        Play.ToGame();
        // The first hire starts the cooldown gauge and a second press during the cooldown adds no
        // hero; in 0.5 seconds the hero must move more than 0.4 to the right, and the hire hint
        // must be gone.
        Play.Press("unitSlot(Clone)#1");
        Play.Wait(0.1f);
        Assert.True(Play.Find("unitSlot(Clone)#1/coolTimeGauge").GetComponent<UISlider>().value < 1f);
        GameObject hero = Assert.Single(Play.Tagged("Player"));
        float x = hero.transform.position.x;
        Play.Press("unitSlot(Clone)#1");
        Play.Wait(0.5f);
        Assert.Single(Play.Tagged("Player"));
        Assert.True(hero.transform.position.x > x + 0.4f);
        Assert.Null(Play.Find("helpCreateUnit"));

        // Once the cooldown is over the next press hires a second hero and the food label reads 9.
        // With the food set to 0 a press hires no one, and after a restart the hint stays gone, so
        // it was remembered.
        Play.Wait(1f);
        Play.Press("unitSlot(Clone)#1");
        Play.Wait(0.1f);
        Assert.Equal(2, Play.Tagged("Player").Length);
        Assert.Equal("9", Play.Text("curMeat"));
        Play.Wait(1.5f);
        CCommon.curMeat = 0;
        Play.Press("unitSlot(Clone)#1");
        Play.Wait(0.1f);
        Assert.Equal(2, Play.Tagged("Player").Length);
        Play.Restart();
        Play.ToGame();
        Assert.Null(Play.Find("helpCreateUnit"));
        Assert.Equal(0, Engine.errors);
    }

    [Fact]
    public void NewGameKnightsHiredAsFoodAllowsClearWaveOne()
    {
        Play.Start();
        Play.ToGame();
        // Hires a knight every 1.6 seconds, up to 60 times, stopping once the next-wave window
        // opens or the gem is lost; wave 1 must be cleared with the gem still there.
        for (int i = 0; i < 60 && Play.Find("popNextWnd") == null && Play.Find("GemStone(Clone)") != null; i++)
        {
            Play.Press("unitSlot(Clone)#1");
            Play.Wait(1.6f);
        }
        Assert.Equal("1 WAVE CLEAR", Play.Text("popClearMsg"));
        Assert.NotNull(Play.Find("GemStone(Clone)"));
        Assert.Equal(0, Engine.errors);
    }

    [Fact]
    public void UpgradeAndUnlockTakeTheShownPrice()
    {
        // With 1000 gold, the first hero's upgrade costs 150 and leaves 850, with level 2, damage
        // 16 and defence 2. Unlocking slot 2 costs 200 and leaves 650, putting it at LV.1 with
        // LEVEL UP on its button. After a restart the upgrade hint stays gone while the hire hint
        // is back.
        Play.Start(save: "1 1000 10 0 0 0 0 20 0 0");
        Play.ToGame();
        Assert.Equal("150", Play.Text("unitSlot(Clone)#1/price"));
        Play.Press("unitSlot(Clone)#1/upBtn");
        Play.Wait(0.1f);
        Assert.Equal("LV.2", Play.Text("unitSlot(Clone)#1/level"));
        Assert.Equal("16", Play.Text("unitSlot(Clone)#1/dmg"));
        Assert.Equal("2", Play.Text("unitSlot(Clone)#1/def"));
        Assert.Equal("850", Play.Text("curGold"));
        Assert.Null(Play.Find("helpUpgUnit"));

        Assert.Equal("200", Play.Text("unitSlot(Clone)#2/price"));
        Play.Press("unitSlot(Clone)#2/upBtn");
        Play.Wait(0.1f);
        Assert.Equal("LV.1", Play.Text("unitSlot(Clone)#2/level"));
        Assert.Equal("LEVEL UP", Play.Text("unitSlot(Clone)#2/btnName"));
        Assert.Equal("650", Play.Text("curGold"));
        Play.Restart();
        Play.ToGame();
        Assert.Null(Play.Find("helpUpgUnit"));
        Assert.NotNull(Play.Find("helpCreateUnit"));
    }

    [Fact]
    public void MonstersWalkLeftAndKilledOnesDropCoins()
    {
        Play.Start(save: Rich);
        Play.ToGame();
        // Unlocking the meteor costs 1,000,000, which is why the gold reads 2,000,000 after the
        // kill; the lone coin must be falling, since its y changes, and it adds 8 gold when
        // collected within 6 seconds.
        Play.Press("ST_METEOR/upBtn");
        Play.Wait(2.5f);
        CMonster monster = Assert.Single(Play.Monsters());
        float x = monster.transform.position.x;
        Play.Wait(0.5f);
        Assert.True(monster.transform.position.x < x);

        Play.Press("ST_METEOR");
        Play.Wait(0.1f);
        Assert.Empty(Play.Monsters());
        CCoinDrop[] coins = UnityEngine.Object.FindObjectsOfType<CCoinDrop>();
        Assert.Single(coins);
        float y = coins[0].transform.position.y;
        Play.Wait(0.2f);
        Assert.NotEqual(y, coins[0].transform.position.y);
        Assert.Equal(2000000m, CCommon.curGold);
        Play.Wait(6f);
        Assert.Equal(2000008m, CCommon.curGold);
        // A destroyed coin is false in a condition, so this gives a real null only once the coin
        // has been removed.
        Assert.Null(coins[0] ? coins[0] : null);
    }

    [Fact]
    public void HeroesAndMonstersFightAndArchersShoot()
    {
        // A save with knight and archer slots; the loop waits up to 150 steps of 0.1 seconds until
        // a hero's bullet, a hurt hero and a dropped coin have each been seen at least once.
        Play.Start(save: "1 0 10 6 1 1 0 0 0 0 0 0 0 20 0 0");
        Play.ToGame();
        Play.Press("unitSlot(Clone)#1");
        Play.Press("unitSlot(Clone)#2");
        bool shot = false, hurt = false, killed = false;
        for (int i = 0; i < 150 && !(shot && hurt && killed); i++)
        {
            Play.Wait(0.1f);
            shot |= Play.Tagged("PlayerBullet").Length > 0;
            hurt |= Array.Exists(UnityEngine.Object.FindObjectsOfType<CPlayer>(), p => p.hp < p.maxHp);
            killed |= UnityEngine.Object.FindObjectsOfType<CCoinDrop>().Length > 0;
        }
        Assert.True(shot && hurt && killed);
    }

    [Fact]
    public void CoinUnderThePointerIsCollectedAtOnce()
    {
        Play.Start();
        Play.ToGame();
        // The coin is created at (0, 0.3, 0) and left a second to land; its screen point from
        // Camera.main is sent as a mouse command. Invariant formatting keeps a dot as the decimal
        // sign, and the 8 gold must arrive within 0.1 seconds rather than after the usual
        // collection wait.
        GameObject.Find("GameMode").SendMessage("CreateGold", new Vector3(0f, 0.3f, 0f));
        Play.Wait(1f);
        CCoinDrop coin = UnityEngine.Object.FindObjectsOfType<CCoinDrop>()[0];
        Vector3 p = Camera.main.WorldToScreenPoint(coin.transform.position);
        GameHost.Run(FormattableString.Invariant($"mouse {p.x} {p.y}"));
        Play.Wait(0.1f);
        Assert.Equal(8m, CCommon.curGold);
    }

    [Fact]
    public void DestroyedGateClearsTheWaveAndEveryThirdWaveShowsAnAd()
    {
        Play.Start(save: Rich);
        Play.ToGame();
        Play.Press("unitSlot(Clone)#1");
        Play.Press("ST_METEOR/upBtn");
        // The interstitial count is taken from the log before the loop, and only the third cleared
        // wave may add one to it.
        int ads = Play.log.FindAll(l => l.Contains("interstitial")).Count;
        for (int wave = 1; wave <= 3; wave++)
        {
            // Resetting the skill cooldown each wave lets the meteor be used again, and it clears
            // the wave within 2.1 seconds. The new wave must show its banner effect first, then
            // start with 10 food and a single monster.
            Play.Press("resetSkillCoolBtn");
            Play.Wait(0.1f);
            Play.Press("ST_METEOR");
            Play.Wait(2.1f);
            Assert.Equal(wave + " WAVE CLEAR", Play.Text("popClearMsg"));
            Play.Press("nextWaveBtn");
            Play.Wait(0.1f);
            Assert.Contains(UnityEngine.Object.FindObjectsOfType<CNewWaveEft>(), e => e.wave.text == "WAVE " + (wave + 1));
            Play.Wait(0.5f);
            Assert.Equal("WAVE " + (wave + 1), Play.Text("curWave"));
            Assert.Equal("10", Play.Text("curMeat"));
            Assert.Single(Play.Tagged("Monster"));
            Assert.Equal(wave == 3 ? ads + 1 : ads, Play.log.FindAll(l => l.Contains("interstitial")).Count);
        }
        // After three waves 14 tickets are left. After a restart and 4 seconds the second start
        // button offers stage 4, the wave after the last one cleared.
        Assert.Equal(14, CCommon.curTicket);
        Play.Restart();
        Play.Wait(4);
        Assert.Equal("4", Play.Text("StartBtn(Clone)#2/stageTxt"));
    }

    [Fact]
    public void FallenGemOpensTheResultAndTheTitleShowsTheBestWave()
    {
        Play.Start(save: Rich);
        Play.ToGame();
        // The meteor clears wave 1 and the next wave is left to the monsters. The loop waits up to
        // 60 seconds for the gem to fall; the ruins must appear, the result screen follows within
        // 2.1 seconds with no monsters left, and home then offers stage 2.
        Play.Press("ST_METEOR/upBtn");
        Play.Wait(0.1f);
        Play.Press("ST_METEOR");
        Play.Wait(2.1f);
        Play.Press("nextWaveBtn");
        for (int i = 0; i < 120 && Play.Find("GemStone(Clone)") != null; i++) Play.Wait(0.5f);
        Assert.NotNull(Play.Find("GenStone_ruins(Clone)"));
        Play.Wait(2.1f);
        Assert.NotNull(Play.Find("ResultUI(Clone)"));
        Assert.Empty(Play.Tagged("Monster"));
        Play.Press("ResultUI(Clone)/homeBtn");
        Play.Wait(0.1f);
        Assert.Equal("2", Play.Text("StartBtn(Clone)#2/stageTxt"));
        Assert.Equal(0, Engine.errors);
    }

    [Fact]
    public void SkillsUnlockActAndWaitTheirCooldown()
    {
        Play.Start(save: "2 3000000 10 0 0 0 0 20 0 0");
        Play.ToGame("StartBtn(Clone)#2");
        Play.Wait(2.1f);
        Assert.Equal("UNLOCK", Play.Text("ST_ICEFIELD/btnName"));
        // The three skills together cost exactly the 3,000,000 gold, leaving 0, and the ice field
        // is then ready.
        foreach (string skill in new[] { "ST_METEOR", "ST_ICEFIELD", "ST_TORNADO" }) Play.Press(skill + "/upBtn");
        Play.Wait(0.1f);
        Assert.Equal(0m, CCommon.curGold);
        Assert.True(Play.Enabled("ST_ICEFIELD"));

        CMonster monster = Assert.Single(Play.Monsters());
        // The ice field takes the monster from 10 to 6 hp and holds it in place for 3.5 seconds.
        // Its 30-minute cooldown then reads 29:56, with 3.5 seconds gone, and the button is off.
        Play.Press("ST_ICEFIELD");
        Assert.Equal(6m, monster.hp);
        float x = monster.transform.position.x;
        Play.Wait(3.5f);
        Assert.Equal(x, monster.transform.position.x);
        Assert.Single(Play.Monsters());
        Assert.Equal("29:56", Play.Text("ST_ICEFIELD/coolTime"));
        Assert.False(Play.Enabled("ST_ICEFIELD"));

        // The tornado pushes the monster 3 units to the right at once. The reset puts the cooldown
        // back to 00:00 for 3 tickets, 20 to 17, and the meteor then kills it; no SendMessage may
        // go unanswered along the way.
        Play.Press("ST_TORNADO");
        Assert.Equal(x + 3f, monster.transform.position.x, 3);
        Play.Press("resetSkillCoolBtn");
        Play.Wait(0.1f);
        Assert.Equal("00:00", Play.Text("ST_ICEFIELD/coolTime"));
        Assert.Equal("17", Play.Text("curTicket"));
        Play.Press("ST_METEOR");
        Play.Wait(0.1f);
        Assert.Empty(Play.Monsters());
        Assert.DoesNotContain(Play.log, l => l.Contains("has no receiver"));
    }

    [Fact]
    public void ShopUpgradesRaiseFoodAndGold()
    {
        // With 10,000 gold each shop slot is pressed once, spending 3,000 in all: food speed
        // reaches LV.1 with its next price at 2,000 and a refill time of 4.9, and the food limit
        // goes from 10 to 11. The gold drop of 8.8 is read after a restart, so the upgrade was
        // saved.
        Play.Start(save: "1 10000 10 0 0 0 0 20 0 0");
        Play.ToGame();
        foreach (string slot in Play.Shop) Play.Press(slot);
        Play.Wait(0.1f);
        Assert.Equal("LV.1", Play.Text("upgFoodSpeed/level"));
        Assert.Equal("2,000", Play.Text("upgFoodSpeed/price"));
        Assert.Equal(4.9f, CCommon.maxFoodTime, 3);
        Assert.Equal("11", Play.Text("maxMeat"));
        Assert.Equal("7,000", Play.Text("curGold"));
        Play.Restart();
        Play.ToGame();
        Assert.Equal(8.8m, CCommon.goldDrop);
    }

    [Fact]
    public void ShopShowsMaxLevel()
    {
        // Enough gold, with the fifth to seventh numbers at 29, 19 and 49, so that after one press
        // each shop slot shows LV.MAX and is turned off.
        Play.Start(save: "1 1000000000000 10 0 29 19 49 20 0 0");
        Play.ToGame();
        foreach (string slot in Play.Shop) Play.Press(slot);
        Play.Wait(0.1f);
        foreach (string slot in Play.Shop)
        {
            Assert.Equal("LV.MAX", Play.Text(slot + "/price"));
            Assert.False(Play.Enabled(slot));
        }
    }

    [Fact]
    public void TicketsAndFoodAreBought()
    {
        Play.Start(save: "1 2000000 10 0 0 0 0 20 0 0");
        Play.ToGame();
        // Right after the three purchases there are 10 tickets, 1,000,000 gold and 11 ticket
        // clones, one from the single ticket and ten from the pack. Once they are collected there
        // are 10 + 11 = 21 tickets, and the gold gains the 8,000 that BuyGold's coin brings.
        foreach (string button in new[] { "buyGoldBtn", "buyTicketBtn", "buyTicket10Btn" }) Play.Press(button);
        Assert.Equal(10, CCommon.curTicket);
        Assert.Equal(1000000m, CCommon.curGold);
        Assert.Equal(11, Play.Clones("ticket(Clone)"));
        Play.Wait(6.5f);
        Assert.Equal("21", Play.Text("curTicket"));
        Assert.Equal("1,008,000", Play.Text("curGold"));

        // With food at 3 the buy-food button appears; one press fills the food back to 10 for a
        // single ticket, and the button then goes away.
        CCommon.curMeat = 3;
        Play.Wait(0.1f);
        Assert.NotNull(Play.Find("buyFoodBtn"));
        Play.Press("buyFoodBtn");
        Play.Wait(0.1f);
        Assert.Equal("10", Play.Text("curMeat"));
        Assert.Equal("20", Play.Text("curTicket"));
        Assert.Null(Play.Find("buyFoodBtn"));
    }

    [Fact]
    public void PauseSpeedAndHome()
    {
        Play.Start();
        Play.ToGame();
        Play.Wait(2.5f);
        CMonster monster = Play.Monsters()[0];
        // While paused the monster stays put and the banner is shown; after resuming it walks left
        // again and the banner is hidden. Escape toggles the pause both ways.
        Play.Press("pauseBtn");
        float x = monster.transform.position.x;
        Play.Wait(1f);
        Assert.Equal(x, monster.transform.position.x);
        Assert.NotNull(Play.Find("pausePanel"));
        Assert.True(GoogleMobileAd.banner.IsVisible);
        Play.Press("pausePanel/resumeBtn");
        Play.Wait(0.5f);
        Assert.True(monster.transform.position.x < x);
        Assert.Null(Play.Find("pausePanel"));
        Assert.False(GoogleMobileAd.banner.IsVisible);

        GameHost.Run("key escape");
        Assert.True(CCommon.isPaused);
        GameHost.Run("key escape");
        Assert.False(CCommon.isPaused);

        // The speed buttons switch the time scale between 2 and 1, and the auto-ticket button sets
        // both the flag and its toggle.
        Play.Press("speedDefaultBtn");
        Assert.Equal(2f, Time.timeScale);
        Play.Press("speedDoubleBtn");
        Assert.Equal(1f, Time.timeScale);
        Play.Press("autoUseTicketBtn");
        Assert.True(CCommon.autoUseTicket);
        Assert.True(Play.Find("autoUseTicketBtn").GetComponent<UIToggle>().value);

        Play.Press("pauseBtn");
        Play.Wait(0.1f);
        // Going home from the pause panel must leave the title screen, with no game screen and no
        // monsters.
        Play.Press("pausePanel/homeBtn");
        Play.Wait(0.1f);
        Assert.NotNull(Play.Find("TitleUI(Clone)"));
        Assert.Null(Play.Find("GameUI(Clone)"));
        Assert.Empty(Play.Monsters());
        Assert.Equal(0, Engine.errors);
    }
}

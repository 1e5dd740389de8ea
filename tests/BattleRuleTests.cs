/*
 * Checks single game rules through the Play helper and direct SendMessage calls: damage against
 * defence and the miss, how gold messages are split into coins, the healer's range, which side a
 * bullet hurts, a new wave started with a hero near the gate, the spawn timing of monsters, and
 * the level-based prices of a hero and of the food shop.
 */
using UnityEngine;
using Xunit;

public class BattleRuleTests
{
    [Fact]
    public void DamageLessDefenceAndTheMiss()
    {
        Play.Start();
        Play.ToGame();
        Play.Wait(2.1f);
        CMonster monster = Assert.Single(Play.Monsters());
        // The first monster has 10 hp; a hit of 5 leaves 5.5, so each hit loses 0.5. A bullet of
        // 0.5 therefore does nothing and shows a miss effect, and a hit of 6 takes the remaining
        // 5.5 and kills it, which drops a coin.
        Assert.Equal(10m, monster.hp);
        monster.gameObject.SendMessage("SetDamage", 5m);
        Assert.Equal(5.5m, monster.hp);
        monster.gameObject.SendMessage("SetDamageByBullet", 0.5m);
        Assert.Equal(5.5m, monster.hp);
        Assert.Equal(1, Play.Clones("eftPrefab_miss(Clone)"));
        monster.gameObject.SendMessage("SetDamage", 6m);
        Play.Wait(0.1f);
        Assert.Empty(Play.Monsters());
        Assert.Equal(1, Play.Clones("coin_0(Clone)"));
    }

    [Theory]
    [InlineData("CreateGoldx100", "coin_0(Clone)", 3, 0f, 800)]
    [InlineData("CreateGoldx10", "coin_0(Clone)", 1, 0.5f, 120)]
    [InlineData("BuyGold", "coin_2(Clone)", 1, 0.5f, 8000)]
    public void GoldIsSplitIntoCoins(string message, string coin, int count, float rankBonus, int gold)
    {
        Play.Start();
        Play.ToGame();
        // The bonus is set before the message is sent. The 6.5-second wait lets the coins be
        // collected, since curGold counts them only on pickup; so the 0.5-bonus row expects 120
        // where the x100 row, with no bonus, expects 800 from three coins.
        CRealTimeRank.rankingBonus = rankBonus;
        GameObject.Find("GameMode").SendMessage(message, Vector3.zero);
        Assert.Equal(count, Play.Clones(coin));
        Play.Wait(6.5f);
        Assert.Equal(gold, CCommon.curGold, 0);
    }

    [Fact]
    public void HealerHealsTheMostWoundedHeroNearIt()
    {
        // Slot 1 is the knight and slot 5 the healer. A knight at 5 hp is back to 20 within a
        // second with one life-up effect, but 2.5 units further to the right it gets no heal in
        // 1.1 seconds.
        Play.Start(save: "1 0 10 6 1 0 0 0 1 0 0 0 0 20 0 0");
        Play.ToGame();
        Play.Press("unitSlot(Clone)#1");
        Play.Press("unitSlot(Clone)#5");
        Play.Wait(0.1f);
        CPlayer knight = Play.Tagged("Player")[0].GetComponent<CPlayer>();
        knight.hp = 5m;
        Play.Wait(1f);
        Assert.Equal(20m, knight.hp);
        Assert.Equal(1, Play.Clones("eftPrefab_lifeUp(Clone)"));
        knight.hp = 5m;
        knight.transform.position += new Vector3(2.5f, 0f, 0f);
        Play.Wait(1.1f);
        Assert.Equal(5m, knight.hp);
    }

    [Fact]
    public void BulletsHitOnlyTheOtherSide()
    {
        Play.Start();
        Play.ToGame();
        Play.Press("unitSlot(Clone)#1");
        Play.Wait(0.1f);
        CPlayer knight = Play.Tagged("Player")[0].GetComponent<CPlayer>();
        // A bullet made with true passes through the hero, while one made with false takes 4 off
        // its 20 hp and is gone afterwards, as no MonsterBullet remains.
        GameObject bullet = (GameObject)Object.Instantiate(knight.bulletPrefab, knight.transform.position, Quaternion.identity);
        bullet.GetComponent<CBullet>().Init(5m, true);
        Play.Wait(0.1f);
        Assert.Equal(20m, knight.hp);
        bullet = (GameObject)Object.Instantiate(knight.bulletPrefab, knight.transform.position, Quaternion.identity);
        bullet.GetComponent<CBullet>().Init(5m, false);
        Play.Wait(0.1f);
        Assert.Equal(16m, knight.hp);
        Assert.Empty(Play.Tagged("MonsterBullet"));
    }

    [Fact]
    public void NewGateWhereAHeroStandsOutlivesItsFirstFrame()
    {
        Play.Start(save: "1 3000000 10 0 0 0 0 20 0 0");
        Play.ToGame();
        Play.Press("unitSlot(Clone)#1");
        Play.Press("ST_METEOR/upBtn");
        Play.Wait(0.1f);
        Play.Press("ST_METEOR");
        Play.Wait(2.1f);
        // The hero is moved to (8, 1) before the next wave starts; the wave must still reach 2
        // with its gate standing and the next-wave window closed.
        Play.Tagged("Player")[0].transform.position = new Vector3(8f, 1f, 0f);
        Play.Press("nextWaveBtn");
        Play.Wait(0.5f);
        Assert.Equal("WAVE 2", Play.Text("curWave"));
        Assert.NotNull(Play.Find("SummonGate(Clone)"));
        Assert.Null(Play.Find("popNextWnd"));
    }

    [Fact]
    public void FirstMonsterAfterTwoSecondsThenAtTheWavesPace()
    {
        Play.Start();
        Play.ToGame();
        // No monster at 1.8 seconds and one at 2.0; still one at 3.0 and a second by 3.7, so the
        // next one comes between 1 and 1.7 seconds after the first.
        Play.Wait(1.8f);
        Assert.Empty(Play.Monsters());
        Play.Wait(0.2f);
        Assert.Single(Play.Monsters());
        Play.Wait(1f);
        Assert.Single(Play.Monsters());
        Play.Wait(0.7f);
        Assert.Equal(2, Play.Monsters().Length);
    }

    [Theory]
    [InlineData(1, 150, 1000)]
    [InlineData(2, 252, 2000)]
    [InlineData(3, 356, 3500)]
    public void UpgradePricesGrowWithTheLevel(int level, int heroPrice, int shopPrice)
    {
        Play.Start();
        // Setting alone gives the price and damage: levels 1, 2 and 3 give prices of 150, 252 and
        // 356 and damage of 8, 16 and 24. A food shop level of level - 1 gives shop prices of
        // 1000, 2000 and 3500 and a food limit of 10, 11 and 12.
        CUnit knight = new CUnit { unitClass = enumUnit.Normal, level = level };
        knight.Setting();
        Assert.Equal(heroPrice, knight.price);
        Assert.Equal(8 * level, knight.damage);
        CCommon.foodMaxLevel = level - 1;
        CCommon.Calc();
        Assert.Equal(shopPrice, CCommon.foodMaxPrice);
        Assert.Equal(10 + level - 1, CCommon.maxMeat);
    }
}

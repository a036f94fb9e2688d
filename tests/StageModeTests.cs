/*
 * Runs battles in special stage modes through BattleHost, which is given the stage index. Stage 14
 * is a boss stage: the enemy house falling brings a boss, and only the boss's death wins. Stage 9
 * is a destroy stage, won as soon as the enemy house falls.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class BossStageTests : BattleHost
{
    public BossStageTests() : base(14) { }

    [Fact]
    public void EnemyHouseFallingBringsTheBossWhoseDeathWins()
    {
        Assert.Equal("BOSS", waves.textMeshCount.text);
        var house = GameObject.FindGameObjectWithTag("MonsterHouse").GetComponent<MonsterHouse>();
        // The house falling does not win by itself; it spawns the boss, typeOfEnemy 12, and the
        // boss's death wins.
        house.get_hit(200000);
        Assert.False(GameManager.isWin);
        Engine.Step(0.02f);
        var boss = GameManager.Enemy.Select(e => e.GetComponent<Enemy>()).Single(e => e.typeOfEnemy == 12);
        Engine.Step(0.02f);
        boss.get_hitPlayer(10000000, true);
        Assert.True(GameManager.isWin);
        Engine.Step(0.02f);
        Assert.NotNull(Live<SystemWin>());
    }

    [Fact]
    public void HouseFallingAfterTheBossTimerBringsNoSecondBoss()
    {
        // With wave S1 cancelled and the enemies removed, 60.1 s pass before the house falls, and
        // exactly one boss may exist afterwards.
        waves.CancelInvoke("S1");
        foreach (var e in GameManager.Enemy) Object.Destroy(e);
        Engine.Run(60.1f);
        GameObject.FindGameObjectWithTag("MonsterHouse").GetComponent<MonsterHouse>().get_hit(200000);
        Engine.Step(0.02f);
        Assert.Single(GameManager.Enemy, e => e && e.GetComponent<Enemy>().typeOfEnemy == 12);
    }
}

public class DestroyStageTests : BattleHost
{
    public DestroyStageTests() : base(9) { }

    [Fact]
    public void EnemyHouseFallingWinsWithTheFullHouse()
    {
        Assert.Equal("DESTROY", waves.textMeshCount.text);
        var house = GameObject.FindGameObjectWithTag("MonsterHouse").GetComponent<MonsterHouse>();
        // 94999 damage leaves the house standing and one more point wins, so it falls at 95000 in
        // all.
        house.get_hit(94999);
        Assert.False(GameManager.isWin);
        house.get_hit(1);
        Assert.True(GameManager.isWin);
    }
}

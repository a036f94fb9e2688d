/*
 * Exercises fights on an emptied lane. The constructor cancels InstanceEnemy's S invoke, destroys
 * and forgets the enemies already spawned, and steps once, so each test places its own enemies,
 * units, towers, bullets and pickups. Tests drive the hero through the joystick, buttons and
 * clicks, run the engine, and check positions, animation names, health, ammo, cooldowns, counters
 * and GameManager totals.
 */
using System.Linq;
using HedgehogTeam.EasyTouch;
using Heyzap;
using Spine.Unity;
using UnityEngine;
using Xunit;

public class FightTests : BattleHost
{
    public FightTests()
    {
        waves.CancelInvoke("S");
        foreach (var e in GameManager.Enemy) Object.Destroy(e);
        GameManager.Enemy.Clear();
        Engine.Step(0.02f);
    }

    [Fact]
    public void JoystickMovesTheHeroInTheLane()
    {
        player.OnMoveJoy(new Vector2(1, 1));
        Engine.Run(0.5f);
        // From x -3, 0.5 seconds of right-and-up input ends near -1.5, about 3 units per second
        // along x, and lifts the hero above y -1.8.
        Assert.InRange(player.transform.position.x, -1.6f, -1.4f);
        Assert.True(player.transform.position.y > -1.8f);
        Assert.Equal("walk", player.playerchild[0].GetComponent<SkeletonAnimation>().AnimationName);
        player.OnStopPlayer();
        var x = player.transform.position.x;
        Engine.Run(0.3f);
        Assert.Equal(x, player.transform.position.x);
    }

    [Fact]
    public void SwordHitThroughTheAttackButtonDamagesAnEnemyInRange()
    {
        // The near enemy stands a unit right of the hero at x -3; the one at x 5 must keep its 500
        // health.
        var enemy = Spawn(0, -2f);
        var far = Spawn(1, 5f);
        Engine.Step(0.02f);
        float full = Health(enemy);
        EasyTouch.TouchDown(ui.btnAtk.gameObject);
        Engine.Run(0.5f);
        Assert.True(Health(enemy) < full);
        Assert.Equal(Health(far), 500 * 1f);
    }

    [Fact]
    public void GunShotsSpendAmmoAndRefill()
    {
        EasyTouch.TouchDown(ui.btnGun.gameObject);
        Assert.True(player.systemBullet.activeSelf);
        Engine.Run(0.5f);
        // One shot leaves 59 of 60 rounds; two more seconds refill them to 60.
        Assert.Equal("59", player.textMeshCountBullet.text);
        Engine.Run(2);
        Assert.Equal("60", player.textMeshCountBullet.text);
    }

    [Fact]
    public void SkillCoolsDownForThirtySecondsAndItemsAreUsedAndCounted()
    {
        player.OnclickSkill1();
        // The skill's collider stays off through the 30-second cooldown, and the first black cover
        // shows.
        Assert.False(player.skill1.GetComponent<BoxCollider>().enabled);
        Assert.True(player.layermaskblack1.activeSelf);
        Engine.Run(0.5f);
        Assert.Equal(1, Count("Charac1Atk/skill1_p1(Clone)"));
        Engine.Run(30);
        Assert.True(player.skill1.GetComponent<BoxCollider>().enabled);

        // One of each of the three items: the health item brings currentHealth back to healthMax,
        // then mana and special use theirs, and mission counters 16, 17 and 19 each gain one.
        GameManager.numberItems = new[] { 1, 1, 1 };
        player.get_hitEnemy(400, false);
        Click(player, "OnclickHealth");
        Assert.Equal(player.currentHealth, player.healthMax);
        Click(player, "OnclickMana");
        Click(player, "OnclickSkillSpecial");
        Assert.Equal(new[] { 0, 0, 0 }, GameManager.numberItems);
        Assert.Equal(new[] { 1, 1, 1 }, new[] { GameManager.progressMision[16], GameManager.progressMision[17], GameManager.progressMision[19] });
        Assert.Equal("0", ui.textMeshCount[1].text);
        var enemy = Spawn(0, 10);
        Engine.Run(2.1f);
        Assert.False(enemy.gameObject.GetComponent<Collider2D>().enabled);
    }

    [Fact]
    public void EnemiesWalkAttackTakeCritsAndDieWithDrops()
    {
        // Stage 10. The enemy spawns at x 0, and its x must fall as it walks toward the hero.
        GameManager.stage = 10;
        var enemy = Spawn(0, 0);
        Engine.Run(0.1f);
        float x = enemy.transform.position.x;
        Engine.Run(0.5f);
        Assert.True(enemy.transform.position.x < x);
        Engine.Run(2.5f);
        // healthMax is the value hits lower here, so its falling below currentHealth shows the
        // enemy's attacks landed.
        Assert.True(player.healthMax < player.currentHealth);

        int killed = 0;
        enemy.EnemyKilled += (s, e) => killed++;
        enemy.Cold(1);
        Assert.Equal(0.1f, enemy.GetComponentInChildren<SkeletonAnimation>().timeScale);
        // A killing hit raises EnemyKilled once, counts one kill and leaves a Blood popup; half a
        // second later the object is gone, which Unity's bool check of a destroyed object reports
        // as false.
        enemy.get_hitPlayer(100000, false);
        Assert.Equal(1, killed);
        Assert.Equal(1, GameManager.countEnemy);
        Assert.True(Count("Blood(Clone)") >= 1);
        Engine.Run(0.5f);
        Assert.False(enemy);
        Assert.DoesNotContain(enemy.gameObject, GameManager.Enemy);
    }

    [Fact]
    public void PoisonTicksEndTheHeroWhenTheyTakeHisLastHealth()
    {
        // A 500 poison hit leaves health above 0; the ticks within 1.1 seconds take the rest and
        // lose the game.
        player.get_hitEnemy(500, false, true);
        Assert.True(player.healthMax > 0);
        Engine.Run(1.1f);
        Assert.True(player.healthMax <= 0);
        Assert.True(GameManager.isLose);
    }

    [Fact]
    public void JumperAttacksAgainAfterItsCooldown()
    {
        // Enemy 8's attack effect is registered here because it is not among BattleHost's effects.
        Effect<CompleteAnimEnemy>("Enemy/atkEnemy8", "effectes_xxg");
        var jumper = Spawn(8, -1.6f);
        Engine.Step(0.02f);
        int attacks = 0;
        // Counts every Spine event the jumper's skeleton fires; two or more in 4 seconds means it
        // attacked again.
        jumper.GetComponentInChildren<SkeletonAnimation>().state.Event += (s, t, e) => attacks++;
        Engine.Run(4);
        Assert.True(attacks >= 2);
    }

    [Fact]
    public void MeleeUnitWhoseTargetFallsMidSwingSparesTheFarHouse()
    {
        var house = GameObject.FindGameObjectWithTag("MonsterHouse").GetComponent<MonsterHouse>();
        float full = house.healthMaxHouse;
        // Unit 0 at x -1 and enemy 1 at x 0.3 are 1.3 apart, inside the 1.5 attack distance, so
        // the unit starts attack1. Killing the enemy mid-swing must leave the distant monster
        // house at full health.
        var unit = (GameObject)Object.Instantiate(Resources.Load("Unit/0"), new Vector3(-1, -1.8f, 0), Quaternion.identity);
        var enemy = Spawn(1, 0.3f);
        Engine.Run(0.3f);
        Assert.Equal("attack1", unit.GetComponent<SkeletonAnimation>().AnimationName);
        enemy.get_hitPlayer(10000000, true);
        Engine.Run(0.5f);
        Assert.Equal(full, house.healthMaxHouse);
    }

    [Fact]
    public void UnitCardSpawnsWithinTheCapAndCoolsDown()
    {
        // Slot 0 holds unit type 1 at level 1. One press deploys, and both numberUnitBattle[1] and
        // the card text read 3. The collider returns within 0.4 + 16.5 = 16.9 seconds, and killing
        // one unit drops the count to 2.
        GameManager.unitListBattle[0] = 1;
        GameManager.levelUnit[1] = 1;
        var card = Card(0, null);
        Engine.Step(0.02f);
        Press(card);
        Engine.Run(0.4f);
        Assert.Equal(3, GameManager.numberUnitBattle[1]);
        Assert.False(card.GetComponent<Collider>().enabled);
        Assert.Equal("3", card.textMeshCount.text);
        Engine.Run(16.5f);
        Assert.True(card.GetComponent<Collider>().enabled);
        var unit = GameManager.AllUnit.Select(u => u ? u.GetComponent<Unit>() : null).First(u => u != null);
        Assert.True(unit.transform.position.x > -5);
        unit.get_hit(100000, false);
        Assert.Equal(2, GameManager.numberUnitBattle[1]);
        Engine.Run(0.5f);
        Assert.False(unit);
    }

    [Fact]
    public void TowersShootAcrossTheLane()
    {
        GameManager.levelTower[1] = 1;
        // Tower1 at x -1 faces enemy 4 at x 3, whose starting health is 1500. Within 1.2 seconds,
        // either a tower shot exists or the enemy has lost health.
        var tower = ((GameObject)Object.Instantiate(Resources.Load("Tower/Tower1"), new Vector3(-1, -1.8f, 0), Quaternion.identity)).GetComponent<Tower>();
        var enemy = Spawn(4, 3);
        Engine.Run(1.2f);
        Assert.True(Count("Tower/bulletTower1(Clone)") >= 1 || Health(enemy) < 1500);

        // At stage 5, a Tower3 placed at x -0.5 must hurt the hero within 2.5 seconds.
        GameManager.stage = 5;
        var enemyTower = ((GameObject)Object.Instantiate(Resources.Load("Tower/Tower3"), new Vector3(-0.5f, -1.8f, 0), Quaternion.identity)).GetComponent<Tower>();
        float before = player.healthMax;
        Engine.Run(2.5f);
        Assert.True(player.healthMax < before);
    }

    [Fact]
    public void BulletsHitAndDropsPayCoins()
    {
        var enemy = Spawn(4, 0);
        Engine.Step(0.02f);
        var bullet = (GameObject)Object.Instantiate(Resources.Load("Bullet/bullet1"), new Vector3(-1.5f, -1.8f, 0), Quaternion.identity);
        // A 300-damage bullet pushed right from x -1.5 reaches the enemy at x 0 within 0.2
        // seconds. It leaves at most 1200 of 1500 health and is destroyed.
        bullet.GetComponent<Bullet>().damageBl = 300;
        bullet.GetComponent<Rigidbody2D>().AddForce(Vector2.right * 800);
        Engine.Run(0.2f);
        Assert.True(Health(enemy) <= 1200);
        Assert.False(bullet);

        // A wide Platform-tagged floor sits below the coin. With gravity on, the coin falls onto
        // it and pays 10, taking 6800 to 6810, then disappears.
        var platform = new GameObject("Platform") { tag = "Platform" };
        platform.transform.position = new Vector3(0, -3, 0);
        platform.AddComponent<BoxCollider2D>().size = new Vector2(80, 1);
        var coin = (GameObject)Object.Instantiate(Resources.Load("Coin"), new Vector3(0, -2, 0), Quaternion.identity);
        coin.GetComponent<Rigidbody2D>().gravityScale = 1;
        Engine.Run(2);
        Assert.Equal(6810, GameManager.totalCoin);
        Assert.False(coin);
    }

    [Fact]
    public void BabyOffersAVideoThatLendsAWeaponForThirtySeconds()
    {
        // The baby near the hero opens the ad question and pauses time. OK with BonusGift 2 and
        // FakeIdSword 4 resumes time and swaps skeleton0 to the Charac1Sword4 timeline; after 30.1
        // seconds it is back to Charac1Sword0.
        var baby = (GameObject)Object.Instantiate(Resources.Load("UIGamePlay/Baby"), new Vector3(-2, -1, 0), Quaternion.identity);
        Engine.Run(1);
        Assert.True(player.UiQuestionAdsvideo.activeSelf);
        Assert.Equal(0, Time.timeScale);
        GameManager.BonusGift = 2;
        GameManager.FakeIdSword = 4;
        Click(player, "OnclickOK");
        Assert.Equal(1, Time.timeScale);
        Assert.False(player.UiQuestionAdsvideo.activeSelf);
        Assert.Equal("Charac1Sword4", player.playerchild[0].GetComponent<SkeletonAnimation>().skeletonDataAsset.name);
        Engine.Run(30.1f);
        Assert.Equal("Charac1Sword0", player.playerchild[0].GetComponent<SkeletonAnimation>().skeletonDataAsset.name);
    }
}

/*
 * Checks a whole stage against the scene BattleHost builds, which xUnit builds afresh for each
 * test. The tests cover the scene's contents, the win, lose and pause screens and their rewards,
 * house damage, stars, enemy waves, and the ad and rating prompts. Each test sets GameManager
 * fields, calls a screen or clicks its buttons, steps the engine, then reads back text meshes and
 * GameManager totals.
 */
using System.Linq;
using Heyzap;
using UnityEngine;
using Xunit;

public class BattleTests : BattleHost
{
    [Fact]
    public void StageSceneBuildsHousesTowersIconsAndTexts()
    {
        // Exactly one of the five maps is built for stage 0.
        Assert.Equal(1, Count("UIGamePlay/Map1(Clone)") + Count("UIGamePlay/Map2(Clone)") + Count("UIGamePlay/Map3(Clone)") + Count("UIGamePlay/Map4(Clone)") + Count("UIGamePlay/Map5(Clone)"));
        Assert.StartsWith("sky", ui.spriteSky.spriteName);
        Assert.Equal(1, Count("Tower/MyHouse(Clone)"));
        Assert.Equal(1, Count("Tower/MonsterHouse(Clone)"));
        Assert.Equal(0, Count("Tower/Tower1(Clone)") + Count("Tower/Tower3(Clone)"));
        Assert.Equal("icon_skill1_p1", ui.spriteSkill1.GetComponent<tk2dSprite>().spriteName);
        Assert.Equal("icon_superman1", ui.spriteIconsuper.spriteName);
        // The scene starts at level 1 with 10 gems and 6800 coins; the reward tests count up from
        // these.
        Assert.Equal("1", ui.textMeshLevel.text);
        Assert.Equal("10", ui.textMeshGem.text);
        Assert.Equal("6800", ui.textMeshCoin.text);
        Assert.Equal("0/20", waves.textMeshCount.text);
        Assert.Contains(player.gameObject, GameManager.AllUnit);
    }

    [Fact]
    public void WinPaysTheFirstClearUnlocksTheNextStageAndGoesBack()
    {
        GameManager.Enemy.Clear();
        ui.WinStage();
        Engine.Step(0.02f);
        var win = Live<SystemWin>();
        Assert.Equal(3, win.sts);
        Assert.True(win.StarsAll[2].activeSelf);
        Assert.Equal("+ 400", win.textMeshBonusCoin.text);
        // Coins: 6800 + 400 first-clear bonus = 7200. Gems: 10 + 10 = 20. key_stage moves to 1.
        Assert.Equal(7200, GameManager.totalCoin);
        Assert.Equal(20, GameManager.totalGem);
        Assert.Equal(1, GameManager.key_stage);
        Assert.Equal(3, GameManager.star[0]);
        Assert.Equal(0, GameManager.BonusStage[0]);
        Assert.Equal(1, GameManager.progressMision[8]);
        // A loss after the win opens no lose screen.
        ui.LoseStage();
        Assert.Null(Live<SystemLose>());
        Click(win, "OnclickBack");
        Engine.Step(0.02f);
        Assert.Equal("SelectMap", loaded.Last());
    }

    [Fact]
    public void RepeatBossAndVipRewards()
    {
        GameManager.isVip = true;
        GameManager.BonusStage[29] = 0;
        var win = (GameObject)Object.Instantiate(Resources.Load("UIGamePlay/systemWin"));
        win.GetComponent<SystemWin>().crrStage = 29;
        Engine.Step(0.02f);
        // Stage 29 with VIP pays 1250 coins plus a VIP bonus of 625, half of it, and 5 gems.
        Assert.Equal(6800 + 1250 + 625, GameManager.totalCoin);
        Assert.Equal(10 + 5, GameManager.totalGem);
        Assert.Equal("(+ 625 )", win.GetComponent<SystemWin>().textMeshBonusCoinVip.text);
        // A second win screen, this one for stage 4, shows a bonus of 2000.
        var first = (GameObject)Object.Instantiate(Resources.Load("UIGamePlay/systemWin"));
        first.GetComponent<SystemWin>().crrStage = 4;
        Engine.Step(0.02f);
        Assert.Equal("+ 2000", first.GetComponent<SystemWin>().textMeshBonusCoin.text);
    }

    [Fact]
    public void HouseFallingLosesAndTheLoseScreenReplays()
    {
        GameManager.stage = 0;
        var house = GameManager.AllUnit.Single(u => u.tag == "MyHouse").GetComponent<MyHouse>();
        house.get_hitEnemy(1000);
        // The house has 2200 health, so losing 1000 shifts its clip bar by -1000/2200, about
        // -0.455.
        Assert.Equal(-1000f / 2200, house.clipHealthHouse.ClipRect.x, 3);
        // 1000 + 1300 = 2300 exceeds 2200, so the house falls.
        house.get_hitEnemy(1300);
        Assert.True(GameManager.isLose);
        Assert.False(ui._systemJoytick.activeSelf);
        Engine.Run(1.6f);
        var lose = Live<SystemLose>();
        Assert.Equal(0, lose.CrrStage);
        // Replay returns to the lose screen's CrrStage of 0, even though stage was set to 5.
        GameManager.stage = 5;
        Click(lose, "OnclickReplay");
        Engine.Step(0.02f);
        Assert.Equal(0, GameManager.stage);
        Assert.Equal("GamePlay", loaded.Last());
    }

    [Fact]
    public void StarsFollowTheHouseHealth()
    {
        var house = GameManager.AllUnit.Single(u => u.tag == "MyHouse").GetComponent<MyHouse>();
        // Losing 1200 of 2200 leaves 1000, about 45 percent, which check scores as one star.
        house.get_hitEnemy(1200);
        house.check();
        Assert.Equal(1, ui.Stars);
    }

    [Fact]
    public void PauseStopsTimeAndItsButtonsWork()
    {
        Click(ui, "OnclickPause");
        // Pausing sets timeScale to 0, yet the 0.6-second run still lets the board grow to full
        // scale.
        Assert.Equal(0, Time.timeScale);
        Engine.Run(0.6f);
        var pause = Live<SystemPause>();
        Assert.Equal(Vector3.one, pause.board.transform.localScale);
        Assert.Equal("sound_off", pause.buttonSound.spriteName);
        pause.SoundChange(null);
        Assert.Equal(0, GameManager.key_sound);
        Assert.Equal(0, AudioListener.volume);
        Click(pause, "OnclickContinue");
        Assert.Equal(1, Time.timeScale);
        Assert.True(ui._systemJoytick.activeSelf);
        Click(ui, "OnclickPause");
        Engine.Step(0.02f);
        Live<SystemPause>().Restart();
        Engine.Step(0.02f);
        Assert.Equal("GamePlay", loaded.Last());
    }

    [Fact]
    public void InterstitialEveryOtherRoundPastStageFour()
    {
        // With key_stage 6, rate 1 and countAds 2, the loss shows an interstitial and countAds
        // goes to 3.
        GameManager.key_stage = 6;
        GameManager.rate = 1;
        GameManager.countAds = 2;
        ui.LoseStage();
        Assert.Contains("Heyzap: interstitial shown", log.ToString());
        Assert.Equal(3, GameManager.countAds);
    }

    [Fact]
    public void NormalStageSpawnsAndCountsKillsToTheWin()
    {
        // 3.5 seconds of stage 0 waves give 2 to 4 enemies, all of type 0.
        Engine.Run(3.5f);
        Assert.InRange(GameManager.Enemy.Count, 2, 4);
        Assert.True(GameManager.Enemy.All(e => e.GetComponent<Enemy>().typeOfEnemy == 0));
        foreach (var e in GameManager.Enemy.ToList()) e.GetComponent<Enemy>().get_hitPlayer(100000, true);
        Engine.Step(0.02f);
        Assert.Equal(GameManager.countEnemy + "/20", waves.textMeshCount.text);
        Assert.Equal(GameManager.countEnemy, GameManager.progressMision[11]);
    }

    [Fact]
    public void RatePromptOnEveryFifthWinUntilRated()
    {
        // countAds 5 on a win opens the UniRate prompt; answering yes sets rate to 1, and countAds
        // rises to 6.
        GameManager.stage = 3;
        GameManager.countAds = 5;
        ui.WinStage();
        Assert.True(UniRate.Instance.isPromptOpen);
        UniRate.Instance.AnswerPrompt(true);
        Assert.Equal(1, GameManager.rate);
        Assert.Equal(6, GameManager.countAds);
    }
}

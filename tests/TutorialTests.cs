/*
 * Plays a new game's tutorial from start to finish across Unity scenes. At each step the test
 * checks that the live Tutorial object sits over the expected button, taps it, and then checks
 * GameManager state. A sceneLoaded handler calls a builder for each scene name as it loads. The
 * steps must run in this exact order because every tap advances shared counters.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class TutorialTests : BattleHost
{
    ShopController shop;

    /// <summary>
    /// Presses the current Tutorial object, then advances the engine 0.8 seconds before the next
    /// check.
    /// </summary>
    void Tap()
    {
        Press(Live<Tutorial>());
        Engine.Run(0.8f);
    }

    /// <summary>
    /// Passes only when the tutorial pointer is at exactly the button's world position.
    /// </summary>
    void At(Component button) { Assert.Equal(button.transform.position, Live<Tutorial>().transform.position); }

    /// <summary>
    /// Checks both the saved tutorial stage and the step counter within it.
    /// </summary>
    void Pair(int tutorial, int step)
    {
        Assert.Equal(tutorial, GameManager.Tutorial);
        Assert.Equal(step, GameManager.TutorialNoSave);
    }

    [Fact]
    public void NewGameWalksTheTutorialToItsEnd()
    {
        GameManager.Tutorial = 0;
        SceneManager.sceneLoaded += s =>
        {
            // Stored in a field so later checks can reach the shop's buttons after each return to
            // Shop.
            if (s == "Shop") shop = Scenes.BuildShop();
            if (s == "SelectMap") SelectMap(false);
            if (s == "GamePlay") BuildGamePlay(false);
        };
        SceneManager.LoadScene("Shop");
        Engine.Run(0.1f);
        At(shop.btnAttack);
        Tap();
        Assert.Equal("SelectMap", loaded.Last());
        Pair(0, 1);
        Tap();
        var picker = Live<SelectUnitController>();
        Assert.Equal(0, GameManager.stage);
        At(picker.boxUnit[0]);
        Tap();
        Assert.Equal(0, GameManager.unitListBattle[0]);
        At(picker.btnstart);
        Tap();
        Assert.Equal("GamePlay", loaded.Last());
        Pair(0, 4);
        At(ui.btnAtk);
        Tap();
        At(ui.btnGun);
        Tap();
        At(ui.btnSkill1);
        Tap();
        At(ui.btnUnit1);
        Tap();
        // The last battle tap moves the tutorial to stage 1, step 10, and counts one unit in
        // battle.
        Pair(1, 10);
        Assert.Equal(1, GameManager.numberUnitBattle[0]);
        ui.WinStage();
        Engine.Run(0.1f);
        At(Live<SystemWin>().btnBack);
        Tap();
        Assert.Equal("Shop", loaded.Last());
        At(shop.btnCharacter);

        Tap();
        var heroes = Live<CharacterShopController>();
        At(heroes.btnUpgrade.transform);
        Tap();
        Pair(2, 10);
        Assert.Equal(2, GameManager.levelCharacter[0]);
        At(heroes.btnClose);
        Tap();
        At(shop.btnWeapon);
        Tap();
        var weapons = Live<WeaponShopController>();
        At(weapons.btnUpgrade.transform);
        Tap();
        Pair(3, 10);
        Assert.Equal(2, GameManager.levelWeapon[0]);
        Tap();
        At(shop.btnUnit);
        Tap();
        var units = Live<UnitShopController>();
        At(units.btnUnit2);
        Tap();
        At(units.btnUpgrade.transform);
        Tap();
        Pair(4, 10);
        Assert.Equal(1, GameManager.levelUnit[1]);
        // The tutorial upgrades leave both coins and gems at zero.
        Assert.Equal(new[] { 0, 0 }, new[] { GameManager.totalCoin, GameManager.totalGem });
        Tap();
        At(shop.btnAttack);
        Tap();
        Pair(5, 0);
        Assert.Equal("SelectMap", loaded.Last());

        // Once the tutorial is over, loading GamePlay at stage 2 sets Tutorial to 6 and puts unit
        // 2 in the fourth slot. Loading SelectMap then sets it to 7 and empties that slot.
        GameManager.stage = 2;
        SceneManager.LoadScene("GamePlay");
        Engine.Run(0.1f);
        Assert.Equal(6, GameManager.Tutorial);
        Assert.Equal(2, GameManager.unitListBattle[3]);
        SceneManager.LoadScene("SelectMap");
        Engine.Run(0.1f);
        Assert.Equal(7, GameManager.Tutorial);
        Assert.Equal(-1, GameManager.unitListBattle[3]);
    }
}

/*
 * Tests the menu, the loading bar and the Shop scene panels. Each test builds them through
 * ShopHost, sets GameManager fields first, presses or clicks buttons and steps the engine. Prices
 * and balances follow from GameManager's first values, 6800 coins and 10 gems, unless a test sets
 * them. A refused purchase shows as unchanged levels, a counter text turning red or an error sound
 * object counted by name. Scene changes are read from the loaded list, and timed effects are
 * checked after Engine.Run.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class ShopTests : ShopHost
{
    [Fact]
    public void MenuStartLoadsTheShopThroughTheLoadingBar()
    {
        LoadingController loading = null;
        // When LoadingShop is recorded, its controller is built with argument 0, and that bar then
        // leads to Shop.
        UnityEngine.SceneManagement.SceneManager.sceneLoaded += s => { if (s == "LoadingShop") loading = Scenes.BuildLoading(0); };
        var menu = Scenes.BuildMenu();
        Assert.True(menu.MusicMenu.isPlaying);
        Press(menu.GetComponentInChildren<tk2dUIItem>());
        Engine.Step(0.02f);
        Assert.Equal(new[] { "LoadingShop" }, loaded);
        Engine.Run(0.6f);
        // 0.6 s in, the bar's clip sits between 0.4 and 0.6; by 1.8 s in all, Shop has loaded.
        Assert.InRange(loading.clipBar.ClipRect.x, 0.4f, 0.6f);
        Engine.Run(1.2f);
        Assert.Equal(new[] { "LoadingShop", "Shop" }, loaded);

        // Built with 1 instead, the loading bar leads to GamePlay after 1.8 s.
        Scenes.BuildLoading(1);
        Engine.Run(1.8f);
        Assert.Equal("GamePlay", loaded.Last());
    }

    [Fact]
    public void HubShowsCountersPreviewAndOpensEveryPanel()
    {
        GameManager.idPlayer = 1;
        GameManager.idSword = 2;
        GameManager.Tutorial = 7;
        var shop = Shop();
        Assert.Equal("6800", shop.textMeshCoin.text);
        Assert.Equal("10", shop.textMeshGem.text);
        // The preview asset name carries hero and sword: idPlayer 1 with idSword 2 gives
        // Charac2Sword2, and picking hero 1 with sword 0 later gives Charac2Sword0.
        Assert.Equal("Charac2Sword2", shop.playerchild.GetComponent<Spine.Unity.SkeletonAnimation>().skeletonDataAsset.name);
        // A new player's first hub open leaves reward 0 at 0.
        Assert.Equal(0, GameManager.BonusDailyRewards[0]);

        // Hub indexes 0 to 6 open the hero, weapon, unit, store, daily reward, setting and gift
        // panels; most receive the hub's object as their back reference.
        Assert.Same(shop.gameObject, Open<CharacterShopController>(shop, 0).shopController);
        Assert.Same(shop.gameObject, Open<WeaponShopController>(shop, 1).shopController);
        Assert.Same(shop.gameObject, Open<UnitShopController>(shop, 2).shopController);
        Assert.Same(shop.gameObject, Open<DiamonAndGoldShopController>(shop, 3).shopController);
        Assert.NotNull(Open<DailyRewardController>(shop, 4));
        Assert.Same(shop.gameObject, Open<SettingController>(shop, 5).shopcontroller);
        Assert.NotNull(Open<Gift>(shop, 6));

        Press(shop.btnAttack);
        Engine.Step(0.02f);
        Assert.Equal("SelectMap", loaded.Last());
    }

    [Fact]
    public void NewDayUnlocksOneRewardOnlyOnce()
    {
        // Reward 0 is already taken (1). The new day unlocks reward 1 as 0 and leaves reward 2 at
        // -1, and a second hub open unlocks nothing more.
        GameManager.BonusDailyRewards[0] = 1;
        Shop();
        Assert.Equal(new[] { 1, 0, -1 }, GameManager.BonusDailyRewards.Take(3));
        Shop();
        Assert.Equal(new[] { 1, 0, -1 }, GameManager.BonusDailyRewards.Take(3));
    }

    [Fact]
    public void HeroShopBuysUpgradesAndPicks()
    {
        GameManager.totalGem = 600;
        var shop = Shop();
        var heroes = Open<CharacterShopController>(shop, 0);
        Assert.Equal("3700", heroes.textMeshPrice.text);
        Assert.Equal("583", heroes.textMeshInfoCurrent[0].text);

        // Upgrading hero 0 from level 1 costs the shown 3700 coins: 6800 - 3700 = 3100.
        Press(heroes.btnUpgrade);
        Engine.Run(0.4f);
        Assert.Equal(2, GameManager.levelCharacter[0]);
        Assert.Equal(3100, GameManager.totalCoin);
        Assert.Equal("880", heroes.textMeshInfoCurrent[0].text);
        // The upgrade clones three pop-ups, and all of them are gone 0.9 s after the press.
        Assert.Equal(3, Count("Shop/InfoSuccess(Clone)"));
        Assert.Equal("+28", Live<InfoSuccess>().textMesh.text);
        Engine.Run(0.5f);
        Assert.Equal(0, Count("Shop/InfoSuccess(Clone)"));

        // The 3100 coins left are not enough, so the level stays 2, the coin text turns red and
        // one error sound object is made.
        Press(heroes.btnUpgrade);
        Assert.Equal(2, GameManager.levelCharacter[0]);
        Assert.Equal(new Color(1, 0, 0, 1), shop.textMeshCoin.color);
        Assert.Equal(1, Count("Audio: error"));

        Press(heroes.allbtn[1]);
        Assert.Equal("500", heroes.textMeshPrice.text);
        Assert.False(heroes.btnPick.activeSelf);
        // Hero 1 is bought with gems: 600 - 500 = 100, after which Pick appears.
        Press(heroes.btnUpgrade);
        Assert.Equal(1, GameManager.levelCharacter[1]);
        Assert.Equal(100, GameManager.totalGem);
        Assert.True(heroes.btnPick.activeSelf);
        Press(heroes.btnPick);
        Assert.Equal(1, GameManager.idPlayer);
        Assert.Equal("Charac2Sword0", shop.playerchild.GetComponent<Spine.Unity.SkeletonAnimation>().skeletonDataAsset.name);
    }

    [Fact]
    public void WeaponShopBuysGunsUpgradesSwordsAndPicks()
    {
        GameManager.totalGem = 300;
        var shop = Shop();
        var weapons = Open<WeaponShopController>(shop, 1);
        // Upgrading sword 0 costs coins: 6800 - 3300 = 3500 spent.
        Press(weapons.btnUpgrade);
        Assert.Equal(2, GameManager.levelWeapon[0]);
        Assert.Equal(3300, GameManager.totalCoin);
        Assert.Equal("187", weapons.textMeshAttack.text);

        Press(weapons.btnOFF[1]);
        Assert.True(weapons.SwordAndGun[1].activeSelf);
        Assert.False(weapons.SwordAndGun[0].activeSelf);
        // Button 7 is gun 1 (7 - 6), priced at 200 gems: 300 - 200 = 100. Picking it sets idGun to
        // 1.
        Press(weapons.allbtn[7]);
        Assert.Equal("200", weapons.textMeshPrice.text);
        Press(weapons.btnUpgrade);
        Assert.Equal(1, GameManager.levelWeapon[7]);
        Assert.Equal(100, GameManager.totalGem);
        Press(weapons.btnPick);
        Assert.Equal(1, GameManager.idGun);

        // The 100 gems left do not buy sword 2, so it stays at level 0 and the gem text turns red.
        Press(weapons.allbtn[2]);
        Press(weapons.btnUpgrade);
        Assert.Equal(0, GameManager.levelWeapon[2]);
        Assert.Equal(new Color(1, 0, 0, 1), shop.textMeshGem.color);
        // With sword 2 marked owned, selecting another sword and then sword 2 lets Pick set
        // idSword to 2.
        GameManager.levelWeapon[2] = 1;
        Press(weapons.allbtn[0]);
        Press(weapons.allbtn[2]);
        Press(weapons.btnPick);
        Assert.Equal(2, GameManager.idSword);
    }

    [Fact]
    public void UnitShopRaisesTheCapAtMilestones()
    {
        GameManager.totalCoin = 100000;
        GameManager.totalGem = 1000;
        var shop = Shop();
        var units = Open<UnitShopController>(shop, 2);
        // Unit 1's name is shown as Crystal.
        Assert.Equal("Crystal", units.textmeshnameUnit[1].text);
        Press(units.allbtn[1]);
        // The first level of unit 1 costs 20 gems: 1000 - 20 = 980.
        Assert.Equal("20", units.textMeshPrice.text);
        Press(units.btnUpgrade);
        Assert.Equal(1, GameManager.levelUnit[1]);
        Assert.Equal(980, GameManager.totalGem);
        // Unit 1's cap rises at milestones: 3 at level 2, 4 at level 3 and 6 by level 10. Ten more
        // presses stop at level 10, where the upgrade button hides.
        Press(units.btnUpgrade);
        Assert.Equal(3, GameManager.numberMaxUnit[1]);
        Press(units.btnUpgrade);
        Assert.Equal(3, GameManager.levelUnit[1]);
        Assert.Equal(4, GameManager.numberMaxUnit[1]);
        for (int i = 0; i < 10; i++) Press(units.btnUpgrade);
        Assert.Equal(10, GameManager.levelUnit[1]);
        Assert.Equal(6, GameManager.numberMaxUnit[1]);
        Assert.False(units.btnUpgrade.activeSelf);
    }

    [Fact]
    public void StoreSwitchesTabsExchangesGemsAndSellsItems()
    {
        // 130 gems: coin pack 0 takes 50 gems for 10000 coins (80 gems, 16800 coins). Items 0 and
        // 1 take 70 more (10 gems left), and coin pack 1 is then refused.
        GameManager.totalGem = 130;
        var shop = Shop();
        var store = Open<DiamonAndGoldShopController>(shop, 3);
        Press(store.btnOFF[1]);
        Assert.True(store.System[1].activeSelf);
        Assert.False(store.System[0].activeSelf);
        Click(store, "OnclickBuyCoin", 0);
        Assert.Equal(80, GameManager.totalGem);
        Assert.Equal(16800, GameManager.totalCoin);
        Click(store, "OnclickBuyItem", 0);
        Click(store, "OnclickBuyItem", 1);
        Assert.Equal(new[] { 1, 1, 0 }, GameManager.numberItems);
        Assert.Equal(10, GameManager.totalGem);
        Click(store, "OnclickBuyCoin", 1);
        Assert.Equal(10, GameManager.totalGem);
        Assert.Equal(new Color(1, 0, 0, 1), shop.textMeshGem.color);
        // The red warning returns to white within 0.6 s.
        Engine.Run(0.6f);
        Assert.Equal(new Color(1, 1, 1, 1), shop.textMeshGem.color);
    }

    [Fact]
    public void DailyRewardPaysOnceAndShowsReceived()
    {
        GameManager.BonusDailyRewards[1] = 0;
        GameManager.BonusDailyRewards[0] = 1;
        var shop = Shop();
        var daily = Open<DailyRewardController>(shop, 4);
        Assert.True(daily.btnGet[1].activeSelf);
        Assert.True(daily.received[0].activeSelf);
        Assert.True(daily.btnGet[2].activeSelf);
        Assert.False(daily.btnGet[3].activeSelf);
        // Reward 1 pays 50 gems (10 + 50 = 60) and is marked 1; a second press pays nothing.
        Press(daily.btnGet[1]);
        Assert.Equal(60, GameManager.totalGem);
        Assert.Equal(1, GameManager.BonusDailyRewards[1]);
        Assert.True(daily.received[1].activeSelf);
        Engine.Step(0.02f);
        var receive = Live<ReceiveRewardController>();
        Assert.Equal("icon_item_diamond20", receive.spriteImage.spriteName);
        Assert.Equal("50", receive.textMeshNumber.text);
        Press(daily.btnGet[1]);
        Assert.Equal(60, GameManager.totalGem);
        // OK on the receive pop-up removes it after a step.
        Click(receive, "OnclickOK");
        Engine.Step(0.02f);
        Assert.Null(Live<ReceiveRewardController>());
    }

    [Fact]
    public void MissionPaysOnceWhenFinished()
    {
        // Progress 4 of 10 on mission type 11: the clip x of -0.6 equals 4/10 - 1, and the receive
        // button stays hidden until progress reaches 10.
        GameManager.progressMision[11] = 4;
        var go = Make("Mission");
        var mission = Scenes.Wire(go.AddComponent<BonusMission>());
        mission.maxClip = 10;
        mission.typeOfMission = 11;
        mission.typeCoinAndGem = 1;
        mission.CoinReceive = 25;
        go.SetActive(true);
        Assert.Equal("4", mission.texhMeshprogressMission.text);
        Assert.Equal("Kill enemies", mission.texhMeshnameMission.text);
        Assert.Equal(-0.6f, mission.clip.ClipRect.x, 3);
        Assert.False(mission.buttonReceive.activeSelf);

        GameManager.progressMision[11] = 10;
        // Deactivating and reactivating the mission makes it read the new progress of 10.
        go.SetActive(false);
        go.SetActive(true);
        Assert.True(mission.buttonReceive.activeSelf);
        Click(mission, "OnclickReceive");
        // typeCoinAndGem 1 pays in gems: 10 + 25 = 35. The mission is then marked received and its
        // button hides.
        Assert.Equal(35, GameManager.totalGem);
        Assert.True(mission.received.activeSelf);
        Assert.False(mission.buttonReceive.activeSelf);
    }

    [Fact]
    public void SoundSettingTogglesMusicIconsAndEffects()
    {
        var shop = Shop();
        var setting = Open<SettingController>(shop, 5);
        Assert.Equal("soundOn", setting.spriteSound.spriteName);
        Engine.Run(0.6f);
        // Each toggle plays the button sound. Turning sound off sets key_sound to 0, mutes the
        // shop music, sets listener volume to 0 and stops effects such as the win sound. Turning
        // it back on restores both.
        Click(setting, "OnclickSound");
        Assert.Equal(1, Count("Audio: buttonAll"));
        Assert.Equal(0, GameManager.key_sound);
        Assert.Equal("sound_off", setting.spritebtnSound.spriteName);
        Assert.True(shop.MusicShop.mute);
        Assert.Equal(0, AudioListener.volume);
        AudioController.Instance.SoundWin();
        Assert.Equal(0, Count("Audio: win"));
        Click(setting, "OnclickSound");
        Assert.False(shop.MusicShop.mute);
        Assert.Equal(1, AudioListener.volume);
        AudioController.Instance.SoundWin();
        Assert.Equal(1, Count("Audio: win"));
    }

    [Fact]
    public void SkillCoverMarksAndPopUpsMoveOverTime()
    {
        var cover = Make("Skill");
        var clip = Scenes.Wire(cover.AddComponent<ClipSkill>());
        cover.SetActive(true);
        // After 10 s the black clip's y is -11/30; a further 20.1 s, 30.1 s in all, hides the
        // cover.
        Engine.Run(10);
        Assert.Equal(-11f / 30, clip.ClipBlack.ClipRect.y, 2);
        Engine.Run(20.1f);
        Assert.False(cover.activeSelf);

        var bob = Make("Bob");
        // Type 0 moves its object up over time. Type 1 changes the sliced sprite's alpha: 0.4 at
        // 1.1 s and 1 at 1.6 s.
        bob.AddComponent<PointRedController>().type = 0;
        var blink = Make("Blink");
        var sliced = blink.AddComponent<tk2dSlicedSprite>();
        blink.AddComponent<PointRedController>().type = 1;
        bob.SetActive(true);
        blink.SetActive(true);
        Engine.Run(0.4f);
        Assert.InRange(bob.transform.position.y, 0.05f, 0.15f);
        Engine.Run(0.7f);
        Assert.Equal(0.4f, sliced.color.a);
        Engine.Run(0.5f);
        Assert.Equal(1f, sliced.color.a);

        var info = Make("Info");
        var rise = Scenes.Wire(info.AddComponent<InfoSuccess>());
        // Type 1 shows the attack icon. The pop-up writes + and the increase, then destroys itself
        // within 0.5 s.
        rise.increase = 297;
        rise.type = 1;
        info.SetActive(true);
        Engine.Run(0.2f);
        Assert.Equal("+297", rise.textMesh.text);
        Assert.Equal("icon_atk", rise.spriteImage.spriteName);
        Engine.Run(0.3f);
        Assert.False(info);
    }
}

/*
 * Builds the Shop scene's panels and the SelectMap scene for the tests that derive from it. The
 * constructor registers seven unit skeletons and every shop panel prefab under the Resources path
 * the shop loads it from. Each prefab comes with the array lengths and button wiring it needs.
 * Shop builds the hub and steps once so it has started. Open presses a hub button and runs long
 * enough for the panel to appear. SelectMap registers the stage and picker prefabs and then builds
 * the map itself.
 */
using Spine.Unity;
using UnityEngine;

/// <summary>The Shop scene's panels and the SelectMap scene, as the editor's prefabs and scene hold them.</summary>
public abstract class ShopHost : Host
{
    protected ShopHost()
    {
        Scenes.BuildKept();
        // Seven skeleton assets, one for each unit index 0 to 6, named Unit0 to Unit6.
        for (int i = 0; i < 7; i++) Resources.Add("UnitSkeleton/" + i, new SkeletonDataAsset { name = "Unit" + i });
        // One InfoSuccess prefab is shared as the upgrade pop-up of the hero, weapon and unit
        // panels.
        var info = Prefab<InfoSuccess>("Shop/InfoSuccess");
        Prefab<ReceiveRewardController>("Shop/BG_Receive");
        Prefab<CharacterShopController>("Shop/CharacterShop", p =>
        {
            p.playerchild = Preview<CharacterAnimController>(p);
            p.itemSuccess = info;
            // Each button sends its method with its own index, so hero buttons 0 to 2 select
            // heroes 0 to 2.
            for (int i = 0; i < 3; i++) Scenes.Button(p.allbtn[i], p.gameObject, "OnclickbtnCharac", i);
            Scenes.Button(p.btnUpgrade, p.gameObject, "OnclickUgrade");
            Scenes.Button(p.btnPick, p.gameObject, "OnclickPickHero");
            Scenes.Button(p.btnClose.gameObject, p.gameObject, "OnclickClose");
        }, ("clipInfo", 3), ("allCharacText", 3), ("allbtn", 3), ("InfoIncrease", 3), ("textMeshInfoCurrent", 3), ("textMeshInfoIncrease", 3), ("textMeshallCharac", 3), ("textMeshnameHero", 3));
        Prefab<WeaponShopController>("Shop/WeaponShop", p =>
        {
            p.playerchild = Preview<CharacterAnimController>(p);
            p.itemSuccess = info;
            for (int i = 0; i < 2; i++) Scenes.Button(p.btnOFF[i], p.gameObject, "OnclickBtnOff", i);
            // Of the twelve weapon buttons, the first six are swords and the rest guns. Each sends
            // its own index, so gun buttons pass 6 to 11.
            for (int i = 0; i < 12; i++) Scenes.Button(p.allbtn[i], p.gameObject, i < 6 ? "OnclickWeaponSword" : "OnclickWeaponGun", i);
            Scenes.Button(p.btnUpgrade, p.gameObject, "OnclickUpgradeWeapon");
            Scenes.Button(p.btnPick, p.gameObject, "OnclickPick");
            Scenes.Button(p.btnClose.gameObject, p.gameObject, "OnclickClose");
        }, ("SwordAndGun", 2), ("btnOn", 2), ("btnOFF", 2), ("allbtn", 12), ("iconBuy", 12), ("allCharacText", 12), ("textMeshallWeapon", 12), ("textMeshNameallWeapon", 12));
        Prefab<UnitShopController>("Shop/UnitShop", p =>
        {
            p.unit = Preview<UnitShopAnimController>(p);
            p.itemSuccess = info;
            for (int i = 0; i < 7; i++) Scenes.Button(p.allbtn[i], p.gameObject, "OnclickbtnUnit", i);
            Scenes.Button(p.btnUpgrade, p.gameObject, "OnclickUgrade");
            Scenes.Button(p.btnClose.gameObject, p.gameObject, "OnclickClose");
        }, ("allCharacText", 7), ("allbtn", 7), ("iconBuy", 7), ("clipInfo", 3), ("textMeshInfoCurrent", 3), ("textMeshInfoIncrease", 3), ("textMeshallUnit", 7), ("textmeshnameUnit", 7));
        Prefab<DiamonAndGoldShopController>("Shop/DiamonAndGoldShop", p =>
        {
            // Only the tab buttons are wired; purchases in the store are reached with Click.
            for (int i = 0; i < 3; i++) Scenes.Button(p.btnOFF[i], p.gameObject, "OnclickBtn", i);
        }, ("btnOn", 3), ("btnOFF", 3), ("System", 3));
        Prefab<DailyRewardController>("Shop/DailyReward", p =>
        {
            for (int i = 0; i < 10; i++) Scenes.Button(p.btnGet[i], p.gameObject, "OnclickGet", i);
        }, ("btnGet", 10), ("received", 10));
        Prefab<SettingController>("Shop/Setting");
        // Both reward icons start hidden, so the gift panel alone decides which one shows.
        Prefab<Gift>("Shop/Gift", g => { g.Coin.SetActive(false); g.Gem.SetActive(false); });
        Prefab<Notifice>("Notifice");
    }

    /// <summary>
    /// Adds the panel's animation script to a child named preview that carries a SkeletonAnimation,
    /// and returns that child as the panel's preview object.
    /// </summary>
    static GameObject Preview<T>(Component panel) where T : Component, new()
    {
        var skeleton = Scenes.Child<SkeletonAnimation>(panel.gameObject, "preview");
        skeleton.gameObject.AddComponent<T>();
        return skeleton.gameObject;
    }

    protected ShopController Shop()
    {
        // The step after building lets the hub's start code run before a test reads it.
        var shop = Scenes.BuildShop();
        Engine.Step(0.02f);
        return shop;
    }

    /// <summary>Opens a panel through its hub button and lets it settle.</summary>
    protected T Open<T>(ShopController shop, int index) where T : Component
    {
        // Runs 0.6 s so the panel has spawned; Live then returns the newest instance of T.
        Click(shop, "OnclickShowUI", index);
        Engine.Run(0.6f);
        return Live<T>();
    }

    protected SelectMapController SelectMap(bool settle = true)
    {
        // The stage prefab has three stars, hides Boss and Khobau, and makes the whole object a
        // button sending OnclickStage.
        Prefab<StageController>("SelectMap/Stage", s =>
        {
            s.Boss.SetActive(false);
            s.Khobau.SetActive(false);
            Scenes.Button(s.gameObject, s.gameObject, "OnclickStage");
        }, ("stars", 3));
        Prefab<SelectUnitController>("SelectMap/SelectUnit", p =>
        {
            for (int i = 0; i < 7; i++) Scenes.Button(p.boxUnit[i].gameObject, p.gameObject, "OnclickSelectUnit", i);
            for (int i = 0; i < 2; i++) Scenes.Button(p.btnOFF[i], p.gameObject, "OnclickBtnUnitAndEnemy", i);
            Scenes.Button(p.btnstart.gameObject, p.gameObject, "OnclickStart");
        }, ("boxUnit", 7), ("imageLock", 7), ("imageTick", 7), ("btnON", 2), ("btnOFF", 2), ("stEnemyAndUnit", 2));
        // Enemy preview prefabs for ids 0 to 17, each under SelectMap/ followed by the id.
        for (int id = 0; id < 18; id++) Resources.Add("SelectMap/" + id, Make("EnemyPreview" + id));
        var go = Make("SelectMapController");
        var map = go.AddComponent<SelectMapController>();
        map.AudioSelectMap = go.AddComponent<AudioSource>();
        // Seven pages, each made inactive and given its index through MapController before the map
        // object is activated.
        Scenes.Wire(map, ("Map", 7));
        foreach (var page in map.Map)
        {
            page.SetActive(false);
            page.AddComponent<MapController>().idMap = System.Array.IndexOf(map.Map, page);
        }
        go.SetActive(true);
        // With settle false, the caller gets the map before any step has run.
        if (settle) Engine.Step(0.02f);
        return map;
    }
}

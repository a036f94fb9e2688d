/*
 * Builds a battle scene for BattleHost subclasses. The constructor first registers, by path, every
 * prefab the battle code loads: coin, item and art objects, houses, three towers, the win, lose
 * and pause screens, the baby, shots, hit effects, 18 enemies, 7 units and each hero's weapon
 * timelines. It then calls BuildGamePlay. That method creates the UI, player, camera and
 * InstanceEnemy objects, wires their references to one another, activates them together and, by
 * default, runs two 0.02-second steps. Tests reach the result through the ui, player and waves
 * fields, and add enemies with Spawn.
 */
using Spine.Unity;
using UnityEngine;

/// <summary>
/// The GamePlay scene and the battle's prefabs, as the editor holds them: placeholders that carry
/// the scripts, colliders, rigidbodies, layers, tags and skeleton timelines the code fetches.
/// </summary>
public abstract class BattleHost : ShopHost
{
    protected UIGamePlay ui;
    protected Player player;
    protected InstanceEnemy waves;

    /// <summary>
    /// Every clip is 0.6 seconds long except dead1 (0.4) and appear2 (0.2). The four attack clips
    /// fire hitEvent at 0.3 seconds and both skill clips fire attack1_1 at 0.3, so a blow lands
    /// halfway through a swing.
    /// </summary>
    protected static SkeletonDataAsset Timeline(string name, string hitEvent = "attack1_1")
    {
        var data = new SkeletonDataAsset { name = name };
        foreach (var anim in new[] { "attack1", "attack2", "attack_45", "attack_body" }) data.Animation(anim, 0.6f, (hitEvent, 0.3f));
        return data.Animation("dead1", 0.4f).Animation("appear2", 0.2f).Animation("skill1", 0.6f, ("attack1_1", 0.3f)).Animation("skill2", 0.6f, ("attack1_1", 0.3f));
    }

    /// <summary>
    /// Sets the tag and the named layer and adds a 2D box collider, a trigger when asked. When
    /// rigid, it also adds a Rigidbody2D with zero gravity so the body stays at its height. Last it
    /// adds T and returns it.
    /// </summary>
    static T Body<T>(GameObject go, string tag, string layer, bool trigger = false, bool rigid = false) where T : Component, new()
    {
        go.tag = tag;
        go.layer = LayerMask.NameToLayer(layer);
        go.AddComponent<BoxCollider2D>().isTrigger = trigger;
        if (rigid) go.AddComponent<Rigidbody2D>().gravityScale = 0;
        return go.AddComponent<T>();
    }

    /// <summary>An effect whose animation fires eventName once, then ends.</summary>
    protected static GameObject Effect<T>(string path, string eventName, System.Action<T> wire = null) where T : Component, new()
    {
        // The single non-looping clip lasts 0.4 seconds and fires eventName at 0.1. wire runs
        // before Resources.Add, so the registered object already carries its settings.
        var go = Make(path);
        var skeleton = go.AddComponent<SkeletonAnimation>();
        skeleton.skeletonDataAsset = new SkeletonDataAsset().Animation("animation", 0.4f, (eventName, 0.1f));
        skeleton.loop = false;
        skeleton.AnimationName = "animation";
        go.AddComponent<MeshRenderer>();
        var script = go.AddComponent<T>();
        wire?.Invoke(script);
        Resources.Add(path, go);
        return go;
    }

    /// <summary>
    /// Shots are gravity-free trigger bodies on the Bullet layer. The enemy shot is untagged with
    /// bullet type 10; the others keep type 0.
    /// </summary>
    static GameObject Shot(string path, string tag = "Bullet", int type = 0)
    {
        var go = Make(path);
        go.AddComponent<SkeletonAnimation>();
        go.AddComponent<MeshRenderer>();
        Body<Bullet>(go, tag, "Bullet", true, true).typeOfbullet = type;
        Resources.Add(path, go);
        return go;
    }

    protected BattleHost(int stage = 0)
    {
        GameManager.stage = stage;
        GameManager.Tutorial = 7;
        var blood = Prefab<TextmeshBlood>("Blood");
        var coin = Make("Coin");
        Body<CoinDrop>(coin, "Untagged", "Item", true, true);
        Resources.Add("Coin", coin);
        // EffShow is registered here, ahead of the item drop, which loads it as its Eff a few
        // lines below.
        foreach (var path in new[] { "EffShow", "EffCold", "Special", "Icon/icon", "UIGamePlay/Map1", "UIGamePlay/Map2", "UIGamePlay/Map3", "UIGamePlay/Map4", "UIGamePlay/Map5" })
        {
            var art = Make(path);
            art.AddComponent<tk2dSprite>();
            Resources.Add(path, art);
        }
        var item = Make("itemDrop");
        item.AddComponent<tk2dSprite>();
        Body<ItemDrop>(item, "Untagged", "Item", false, true).Eff = Resources.Load("EffShow") as GameObject;
        Resources.Add("itemDrop", item);
        Prefab<MyHouse>("Tower/MyHouse", h => Body<BoxCollider2D>(h.gameObject, "MyHouse", "MyHouse").enabled = false);
        Prefab<MonsterHouse>("Tower/MonsterHouse", h => Body<BoxCollider2D>(h.gameObject, "MonsterHouse", "MonsterHouse").enabled = false);
        // typeOfTower is the index of the object's name among the three paths: a name of
        // Tower/Tower2 gives 1, and a name outside the list gives -1. Every tower gets an attack
        // distance of 8.
        for (int t = 0; t < 3; t++)
            Prefab<Tower>("Tower/Tower" + (t + 1), (Tower w) => { w.typeOfTower = System.Array.IndexOf(new[] { "Tower/Tower1", "Tower/Tower2", "Tower/Tower3" }, w.name); w.distanceAttack = 8; });
        Prefab<SystemWin>("UIGamePlay/systemWin", null, ("StarsAll", 3));
        Prefab<SystemLose>("UIGamePlay/systemLose");
        Prefab<SystemPause>("UIGamePlay/systemPause");
        var baby = Make("UIGamePlay/Baby");
        baby.AddComponent<BabyFly>();
        var babySkeleton = Scenes.Child<SkeletonAnimation>(baby, "skeleton");
        babySkeleton.skeletonDataAsset = new SkeletonDataAsset().Animation("drop", 0.5f, ("drop", 0.2f));
        Resources.Add("UIGamePlay/Baby", baby);

        Shot("Bullet/bullet1");
        Shot("Bullet/bulletUnit");
        Shot("Tower/bulletTower1");
        Shot("Enemy/blEnemy1", "Untagged", 10);
        Effect<FinishAnim>("Charac1Atk/attack1_p1", "kxcr_tx_attack1");
        Effect<FinishAnim>("Charac1Atk/skill1_p1", "kxcr_tx_skill1");
        Effect<FinishAnim>("Charac1Atk/atkGun1", "none");
        Effect<FinishAnim>("Unit/atkUnit0", "none");
        Effect<FinishAnim>("Unit/atkUnit2", "none");
        Effect<FinishAnim>("Tower/atkTower2", "effectes_penghuota", f => f.typeOfFinish = 2);
        Effect<FinishAnim>("Bullet/atkExplode", "effectes_penghuota", f => f.typeOfFinish = 2);
        Effect<CompleteAnimEnemy>("Tower/atkTower3", "effectes_penghuota");
        Effect<CompleteAnimEnemy>("Enemy/atkEnemy0", "effectes_xxg");
        Effect<CompleteAnimEnemy>("Enemy/atkEnemy1", "none");
        Effect<CompleteAnimEnemy>("Enemy/atkEnemy11", "effects_zhiliao");
        Effect<CompleteAnimEnemy>("Enemy/atkEnemy12_1", "attack10");
        for (int id = 0; id < 18; id++)
        {
            var enemy = Make("Enemy/" + id);
            // Ids 2 and 5 are tagged and layered EnemyFly; the other sixteen are Enemy.
            var e = Body<Enemy>(enemy, id == 2 || id == 5 ? "EnemyFly" : "Enemy", id == 2 || id == 5 ? "EnemyFly" : "Enemy");
            Scenes.Wire(e);
            // Enemies advance toward lower x (the walking test checks this), so their attack point
            // sits half a unit to the left; units get theirs half a unit to the right.
            e.attack.localPosition = new Vector3(-0.5f, 0, 0);
            e.typeOfEnemy = id;
            e.speed = 1;
            e.distanceAttack = 1.5f;
            e.SystemBlood = e.SystemBlood2 = blood;
            e.coin = coin;
            // Enemy timelines sit on a child named skeleton, while unit timelines sit on the unit
            // itself. Each is named by kind and id, e.g. Enemy8.
            Scenes.Child<SkeletonAnimation>(enemy, "skeleton").skeletonDataAsset = Timeline("Enemy" + id);
            Resources.Add("Enemy/" + id, enemy);
        }
        for (int id = 0; id < 7; id++)
        {
            var unit = Make("Unit/" + id);
            var u = Body<Unit>(unit, "Unit", "Unit");
            unit.AddComponent<SkeletonAnimation>().skeletonDataAsset = Timeline("Unit" + id);
            Scenes.Wire(u);
            u.attack.localPosition = new Vector3(0.5f, 0, 0);
            u.typeOfUnit = id;
            u.distanceAttack = 1.5f;
            u.SystemBlood = blood;
            u.EffPoison.SetActive(false);
            Resources.Add("Unit/" + id, unit);
        }
        // Registers 36 timelines: sword and gun for ids 0 to 5 of heroes 1 to 3. Each is named
        // without the slash, e.g. Charac1Sword4 under Charac1Sword/4, the name the baby test reads
        // back.
        for (int hero = 1; hero <= 3; hero++)
            for (int id = 0; id < 6; id++)
            {
                Resources.Add("Charac" + hero + "Sword/" + id, Timeline("Charac" + hero + "Sword" + id));
                Resources.Add("Charac" + hero + "Gun/" + id, Timeline("Charac" + hero + "Gun" + id));
            }
        // Runs after the registrations, since the player loads Blood from them.
        BuildGamePlay();
    }

    /// <summary>
    /// With settle false, the objects are built and activated but no frame runs, which leaves the
    /// first steps to the caller.
    /// </summary>
    protected void BuildGamePlay(bool settle = true)
    {
        var uiGo = Make("UIGamePlay", null, "UIGamePlay");
        ui = uiGo.AddComponent<UIGamePlay>();
        ui.AudioSelectMap = uiGo.AddComponent<AudioSource>();
        var playerGo = Make("Player", null, "Player");
        player = Body<Player>(playerGo, "Player", "Player", false, true);
        // The hero starts at x -3 on y -1.8, the same height Spawn uses by default.
        playerGo.transform.position = new Vector3(-3, -1.8f, 0);
        player.playerchild = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            player.playerchild[i] = Scenes.Child<SkeletonAnimation>(playerGo, "skeleton" + i).gameObject;
            player.playerchild[i].SetActive(i == 0);
        }
        var cameraGo = Make("Camera", null, "MainCamera");
        player._CMR = cameraGo.AddComponent<FollowPlayer>();
        player._CMR.Player = playerGo;
        player._UIGamePlay = ui;
        player.SystemBlood = Resources.Load("Blood") as GameObject;
        var question = Make("UiQuestionAdsvideo", playerGo.transform);
        Scenes.Wire(question.AddComponent<QuestionVideoAds>());
        player.UiQuestionAdsvideo = question;
        Scenes.Wire(player, ("bulletGunAll", 10));
        // Both black covers start hidden, each with its own ClipSkill; the skill test expects
        // layermaskblack1 to show after OnclickSkill1.
        foreach (var cover in new[] { player.layermaskblack1, player.layermaskblack2 })
        {
            cover.SetActive(false);
            Scenes.Wire(cover.AddComponent<ClipSkill>());
        }
        // These start hidden; the gun test expects systemBullet to turn on once the gun button is
        // pressed.
        player.NotiRed.SetActive(false);
        player.EffCold.SetActive(false);
        player.Effpoison.SetActive(false);
        player.systemBullet.SetActive(false);
        ui.Player = playerGo;
        Scenes.Wire(ui, ("textMeshCount", 3), ("AudioclipALl", 2));
        ui.spriteSkill1.AddComponent<tk2dSprite>();
        ui.spriteSkill2.AddComponent<tk2dSprite>();
        ui.btnUnit1 = Card(0, uiGo.transform).transform;
        for (int i = 1; i < 4; i++) Card(i, uiGo.transform);
        // The attack button gets controller type 0 and the gun button type 1; both act on the
        // player object.
        foreach (var (button, type) in new[] { (ui.btnAtk, 0), (ui.btnGun, 1) })
        {
            var b = button.gameObject.AddComponent<BtnAttackController>();
            b.Player = playerGo;
            b.typeOFBtn = type;
        }
        var instanceGo = Make("InstanceEnemy", null, "Instance");
        waves = Scenes.Wire(instanceGo.AddComponent<InstanceEnemy>());
        waves.Player = playerGo;
        waves._UIGamePlay = ui;
        // Activated together, only after every reference above is set.
        foreach (var go in new[] { uiGo, playerGo, cameraGo, instanceGo }) go.SetActive(true);
        if (!settle) return;
        // Two 0.02-second steps let the newly active objects run their first frames before a test
        // begins.
        Engine.Step(0.02f);
        Engine.Step(0.02f);
    }

    /// <summary>A unit card for one squad slot, deploying through OnclickCard.</summary>
    protected static UnitCard Card(int slot, Transform parent)
    {
        var card = Make("Card" + slot, parent);
        var c = Scenes.Wire(card.AddComponent<UnitCard>());
        c.typeOfCard = slot;
        // The card starts with its collider off and its mask and count text hidden; the card test
        // checks that the collider goes off after a press and comes back after the cooldown.
        card.AddComponent<BoxCollider>().enabled = false;
        c.Layermask.SetActive(false);
        c.textMesh.SetActive(false);
        Scenes.Button(card, card, "OnclickCard");
        card.SetActive(true);
        return c;
    }

    /// <summary>
    /// Instantiates the enemy prefab at (x, y) and adds it to GameManager.Enemy, the list the
    /// battle code and the tests count and clear.
    /// </summary>
    protected static Enemy Spawn(int id, float x, float y = -1.8f)
    {
        var go = (GameObject)Object.Instantiate(Resources.Load("Enemy/" + id), new Vector3(x, y, 0), Quaternion.identity);
        GameManager.Enemy.Add(go);
        return go.GetComponent<Enemy>();
    }

    /// <summary>
    /// Tests treat HealthMaxEnemy as remaining health: the hit tests expect it to fall below the
    /// value read before the hit.
    /// </summary>
    protected static float Health(Enemy e) { return e.HealthMaxEnemy; }
}

using System;
using System.Linq;
using System.Reflection;
using Spine.Unity;
using UnityEngine;

/// <summary>
/// The host's part of Unity: builds the scenes and prefabs that the editor would have made, with
/// blank placeholders for art, and wires their fields as a scene would. Shared by the example and
/// the tests.
/// </summary>
public static class Scenes
{
    /// <summary>An object built inactive, so its scripts wake only once it is wired and SetActive(true).</summary>
    public static GameObject Make(string name, Transform parent = null, string tag = null)
    {
        var go = new GameObject(name);
        go.SetActive(false);
        if (parent != null) go.transform.parent = parent;
        if (tag != null) go.tag = tag;
        return go;
    }

    /// <summary>An active child holding one component.</summary>
    public static T Child<T>(GameObject parent, string name) where T : Component, new()
    {
        var go = new GameObject(name);
        go.transform.parent = parent.transform;
        return go.AddComponent<T>();
    }

    /// <summary>Makes the object a button that sends method to target, with an IndexController index.</summary>
    public static GameObject Button(GameObject on, GameObject target, string method, int index = 0)
    {
        var item = on.GetComponent<tk2dUIItem>() ?? on.AddComponent<tk2dUIItem>();
        item.sendMessageTarget = target;
        item.SendMessageOnClickMethodName = method;
        (on.GetComponent<IndexController>() ?? on.AddComponent<IndexController>()).index = index;
        if (on.GetComponent<Collider>() == null) on.AddComponent<BoxCollider>();
        return on;
    }

    /// <summary>
    /// Fills every unset public field of a script with a placeholder child: objects, transforms,
    /// sprites, texts, colliders, sources and clips (no game scripts); arrays get the length given for their name.
    /// </summary>
    public static T Wire<T>(T script, params (string field, int length)[] lengths) where T : Component
    {
        foreach (var f in script.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
        {
            if (f.GetValue(script) != null && !(f.GetValue(script) is Array a && a.Length == 0)) continue;
            var type = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType;
            if (!typeof(UnityEngine.Object).IsAssignableFrom(type) || type.Assembly != typeof(GameObject).Assembly) continue;
            if (!f.FieldType.IsArray) { f.SetValue(script, Placeholder(script.gameObject, f.Name, type)); continue; }
            int n = lengths.FirstOrDefault(l => l.field == f.Name).length;
            var array = Array.CreateInstance(type, n);
            for (int i = 0; i < n; i++) array.SetValue(Placeholder(script.gameObject, f.Name + i, type), i);
            f.SetValue(script, array);
        }
        return script;
    }

    static object Placeholder(GameObject parent, string name, Type type)
    {
        if (type == typeof(AudioClip)) return new AudioClip(name, 0.5f);
        var go = new GameObject(name);
        go.transform.parent = parent.transform;
        if (type == typeof(GameObject)) { go.AddComponent<BoxCollider>(); return go; }
        if (type == typeof(Transform)) return go.transform;
        var add = typeof(GameObject).GetMethod("AddComponent").MakeGenericMethod(type);
        return add.Invoke(go, null);
    }

    /// <summary>Registers the art the shop scenes load: hero skeletons and the tutorial hand.</summary>
    public static void RegisterArt()
    {
        for (int hero = 1; hero <= 3; hero++)
            for (int id = 0; id < 6; id++)
                foreach (var kind in new[] { "Sword", "Gun" })
                    Resources.Add("Charac" + hero + kind + "/" + id, new SkeletonDataAsset { name = "Charac" + hero + kind + id });
        var hand = Make("Tutorial");
        var tutorial = hand.AddComponent<Tutorial>();
        tutorial.Hand = hand.AddComponent<BoxCollider>();
        Button(hand, hand, "OnclickHandtutorial");
        Resources.Add("Tutorial", hand);
    }

    /// <summary>The objects of the first scene that live on through every scene.</summary>
    public static void BuildKept()
    {
        var save = Make("SaveGameController");
        save.AddComponent<SaveGameController>();
        var audio = Make("AudioController");
        Wire(audio.AddComponent<AudioController>());
        var inapp = Make("InappController");
        inapp.AddComponent<InappController>();
        var ads = Make("AdsVideoController");
        ads.AddComponent<AdsVideoController>();
        foreach (var go in new[] { save, audio, inapp, ads }) go.SetActive(true);
    }

    public static MenuController BuildMenu()
    {
        var go = Make("MenuController");
        var menu = go.AddComponent<MenuController>();
        menu.MusicMenu = go.AddComponent<AudioSource>();
        Button(Make("BtnStart", go.transform), go, "OnclickStart").SetActive(true);
        go.SetActive(true);
        return menu;
    }

    public static LoadingController BuildLoading(int typeOfLoading)
    {
        var go = Make("LoadingController");
        var loading = Wire(go.AddComponent<LoadingController>());
        loading.typeOfLoading = typeOfLoading;
        go.SetActive(true);
        return loading;
    }

    public static ShopController BuildShop()
    {
        var go = Make("ShopController");
        var shop = go.AddComponent<ShopController>();
        shop.MusicShop = go.AddComponent<AudioSource>();
        shop.playerchild = Child<SkeletonAnimation>(go, "playerchild").gameObject;
        shop.playerchild.AddComponent<CharacterAnimController>();
        string[] buttons = { "btnCharacter", "btnWeapon", "btnUnit", "btnDiamonAndGold", "btnDailyReward", "btnSetting", "btnGift" };
        var panels = buttons.Select((b, i) => Button(Child<BoxCollider>(go, b).gameObject, go, "OnclickShowUI", i).transform).ToArray();
        shop.btnCharacter = panels[0];
        shop.btnWeapon = panels[1];
        shop.btnUnit = panels[2];
        Wire(shop);
        Button(shop.btnAttack.gameObject, go, "OnclickAttack");
        go.SetActive(true);
        return shop;
    }
}

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// What every test starts from: a fresh engine, GameManager's first values, an empty storage folder,
/// the shop's art registered, scene loads recorded and the log captured.
/// </summary>
public abstract class Host : IDisposable
{
    protected readonly StringWriter log = new StringWriter();
    protected readonly List<string> loaded = new List<string>();
    readonly TextWriter console = Console.Out;

    protected Host()
    {
        Engine.Reset();
        ResetGame();
        Application.systemLanguage = SystemLanguage.English;
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        Console.SetOut(log);
        Scenes.RegisterArt();
        SceneManager.sceneLoaded += loaded.Add;
    }

    static readonly Dictionary<FieldInfo, object> firstValues = typeof(GameManager)
        .GetFields(BindingFlags.Static | BindingFlags.Public).ToDictionary(f => f, f => f.GetValue(null));

    /// <summary>GameManager as a new player's game starts it.</summary>
    protected static void ResetGame()
    {
        foreach (var f in firstValues)
            f.Key.SetValue(null, f.Value is Array a ? a.Clone() : f.Value is List<GameObject> ? new List<GameObject>() : f.Value);
    }

    public void Dispose()
    {
        Console.SetOut(console);
        Engine.Reset();
    }

    protected static GameObject Make(string name, Transform parent = null, string tag = null) { return Scenes.Make(name, parent, tag); }

    /// <summary>The newest live script of a type, as the player would find it on screen.</summary>
    protected static T Live<T>() where T : Component
    {
        return Engine.objects.Select(o => o.GetComponent<T>()).LastOrDefault(c => c != null);
    }

    protected static int Count(string name) { return Engine.objects.Count(o => o.name == name); }

    protected static void Press(Component button) { Press(button.gameObject); }
    protected static void Press(GameObject button) { button.GetComponent<tk2dUIItem>().SimulateClick(); }

    /// <summary>A press on a button of target that sends method with the given index.</summary>
    protected static void Click(Component target, string method, int index = 0)
    {
        var button = Scenes.Button(new GameObject(method + index), target.gameObject, method, index);
        button.GetComponent<tk2dUIItem>().SimulateClick();
        UnityEngine.Object.Destroy(button);
    }

    /// <summary>Registers a prefab built inactive and wired, under its Resources path.</summary>
    protected static GameObject Prefab<T>(string path, Action<T> wire = null, params (string, int)[] lengths) where T : Component, new()
    {
        var go = Make(path);
        var script = Scenes.Wire(go.AddComponent<T>(), lengths);
        wire?.Invoke(script);
        Resources.Add(path, go);
        return go;
    }
}

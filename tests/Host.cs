using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// What every test starts from: a fresh engine, GameManager's first values, an empty storage folder
/// and the log captured.
/// </summary>
public abstract class Host : IDisposable
{
    protected readonly StringWriter log = new StringWriter();
    readonly TextWriter console = Console.Out;

    protected Host()
    {
        Engine.Reset();
        typeof(GameManager).TypeInitializer.Invoke(null, null);
        Application.systemLanguage = SystemLanguage.English;
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        Console.SetOut(log);
    }

    public void Dispose()
    {
        Console.SetOut(console);
        Engine.Reset();
    }

    /// <summary>A scene object built inactive, so its scripts wake once SetActive(true) after wiring, as a loaded scene's do.</summary>
    protected static GameObject Make(string name, Transform parent = null, string tag = null)
    {
        var go = new GameObject(name);
        go.SetActive(false);
        if (parent != null) go.transform.parent = parent;
        if (tag != null) go.tag = tag;
        return go;
    }

    protected static T Add<T>(GameObject go) where T : Component, new() { return go.AddComponent<T>(); }
}

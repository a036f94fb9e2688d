using System;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Starts the game as its host would: the first scene with the kept objects and the menu, Start
/// pressed, each scene built as it loads, until the shop's hub is up; then quits, saving progress
/// under Application.persistentDataPath for the next run.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Console.WriteLine("Progress kept in " + Application.persistentDataPath + (ES2.Exists("totalCoin") ? ": save found" : ": no save yet"));
        Scenes.RegisterArt();
        ShopController shop = null;
        SceneManager.sceneLoaded += scene =>
        {
            Console.WriteLine("Scene: " + scene);
            if (scene == "LoadingShop") Scenes.BuildLoading(0);
            if (scene == "Shop") shop = Scenes.BuildShop();
        };
        Scenes.BuildKept();
        Console.WriteLine("Scene: Menu");
        var menu = Scenes.BuildMenu();
        Engine.Run(0.2f);
        Console.WriteLine("Pressing Start");
        menu.GetComponentInChildren<tk2dUIItem>().SimulateClick();
        for (int i = 0; i < 500 && shop == null; i++) Engine.Step(0.02f);
        Engine.Run(0.2f);
        Console.WriteLine("Coins: " + shop.textMeshCoin.text + "  Gems: " + shop.textMeshGem.text);
        SaveGameController.instance.gameObject.SendMessage("OnApplicationQuit");
        Console.WriteLine("Quit: progress saved");
    }
}

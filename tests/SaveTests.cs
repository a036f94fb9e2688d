/*
 * Checks the save controller against the ES2 file in the per-test storage folder. The first start
 * writes GameManager's first values, and quit or pause writes the current values back.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class SaveTests : Host
{
    static GameObject StartGame()
    {
        var go = Make("SaveGame");
        go.AddComponent<SaveGameController>();
        go.SetActive(true);
        return go;
    }

    [Fact]
    public void FirstLoadStoresDefaultsAndQuitSavesForTheNextRun()
    {
        var save = StartGame();
        Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "save.es2")));
        Assert.Equal(6800, ES2.Load<int>("totalCoin"));
        Assert.Equal(new[] { -1, -1, -1, -1 }, ES2.LoadArray<int>("unitListBattle"));

        GameManager.totalCoin = 1234;
        GameManager.levelWeapon[3] = 2;
        GameManager.isVip = true;
        save.SendMessage("OnApplicationQuit");

        // Resetting the engine and GameManager before starting again shows the values come back
        // from the file, not from memory.
        Engine.Reset();
        ResetGame();
        StartGame();
        Assert.Equal(1234, GameManager.totalCoin);
        Assert.Equal(2, GameManager.levelWeapon[3]);
        Assert.True(GameManager.isVip);
    }

    [Fact]
    public void PauseSavesButResumeDoesNot()
    {
        var save = StartGame();
        GameManager.totalGem = 77;
        // OnApplicationPause with false leaves the stored 10 gems; only true writes the 77.
        save.SendMessage("OnApplicationPause", false);
        Assert.Equal(10, ES2.Load<int>("totalGem"));
        save.SendMessage("OnApplicationPause", true);
        Assert.Equal(77, ES2.Load<int>("totalGem"));
    }
}

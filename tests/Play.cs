using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the game as the example does, each test with its own PlayerPrefs file and a seeded Random.
static class Play
{
    public static string Prefs;

    // A new prefs file; saved values can be set before the game starts.
    public static void NewPrefs(Action preset = null)
    {
        Host.Shutdown();
        Prefs = Path.Combine(Path.GetTempPath(), "runner-" + Guid.NewGuid().ToString("N") + ".json");
        Host.PrefsPath = Prefs;
        if (preset != null)
            preset();
    }

    // From the splash to the game scene, before its first frame; new prefs unless asked to keep them.
    public static void Load(int seed = 7, bool keepPrefs = false)
    {
        if (!keepPrefs)
            NewPrefs();
        Game.Start(Prefs, seed);
        while (UnityEngine.Object.FindObjectOfType<LevelManager>() == null)
            Game.Frame();
    }

    public static void Menu(int seed = 7)
    {
        Load(seed);
        Game.Wait(0.2f);
    }

    // The menu's start with no lives left: the lives panel opens.
    public static void OutOfLives()
    {
        Menu();
        The<LiveSystem>().ReduceLive(5);
        Tap("Start");
    }

    // A run in the left lane, where the first road holds nothing placed.
    public static PlayerController Running(int seed = 7)
    {
        Menu(seed);
        Tap("Start");
        Game.Wait(1.2f);
        Game.Swipe("left");
        Game.Wait(0.2f);
        return The<PlayerController>();
    }

    public static T The<T>() where T : Component { return ServiceLocator.GetService<T>(); }

    public static void Tap(string name) { Assert.True(Game.Tap(name), "no button " + name); }

    public static bool Shows(string text) { return Game.ScreenText().Contains(text); }

    public static bool Heard(string clip) { return Game.Lines.Exists(l => l.EndsWith("♪ " + clip)); }

    public static string Text(string name) { return Game.Find(name).GetComponent<TMPro.TextMeshProUGUI>().text; }

    // Takes one from the pool and puts it in the player's lane, distance ahead.
    public static GameObject Ahead(ObjectType type, float distance)
    {
        return Place(ObjectPooling.SharedInstance.GetPooledObject(type), distance);
    }

    // Puts the item in the player's lane, distance ahead, and activates it.
    public static GameObject Place(GameObject item, float distance)
    {
        Vector3 p = The<PlayerController>().transform.position;
        item.transform.position = new Vector3(p.x, 1, p.z + distance);
        item.SetActive(true);
        return item;
    }

    // A pick-up of any power-up type, made from a pooled one.
    public static GameObject PowerUp(ObjectType type, float distance)
    {
        GameObject item = Ahead(ObjectType.PowerUpShield, distance);
        item.GetComponent<EnemyType>().enemyType = type;
        return item;
    }

    public static void Crash()
    {
        Ahead(ObjectType.ShortObstacle, 4);
        Game.Wait(1.5f);
    }
}

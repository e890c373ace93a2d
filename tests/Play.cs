using System;
using System.IO;
using System.Linq;
using System.Reflection;
using GALROTEC.LevelManager;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The game keeps static singletons, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the game as the start program joins it, from a new start of the program in each test.
/// </summary>
static class Play
{
    public static StringWriter Output;

    public static string NewPrefs()
    {
        return Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json");
    }

    /// <summary>A new start: the engine and the game's singletons afresh, the saved prefs of the
    /// file given (new ones else), and the splash scene loaded.</summary>
    public static void Start(string prefs = null, string language = "en_US.UTF-8")
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", prefs ?? NewPrefs());
        Environment.SetEnvironmentVariable("LANG", language);
        Output = new StringWriter();
        Console.SetOut(Output);
        Player.Reset();
        foreach (Type type in new[] { typeof(LevelManager), typeof(SaveManager) })
            type.GetField("_instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
        typeof(GameService).GetField("_service", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
        typeof(LevelManagerExtension).GetField("_loadLevelAsync", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
        Host.Start();
    }

    /// <summary>Starts and waits out the splash screens.</summary>
    public static void ToMenu(string prefs = null, string language = "en_US.UTF-8")
    {
        Start(prefs, language);
        Player.Run(15);
    }

    /// <summary>Loads the level of that name, as its level button does.</summary>
    public static void Level(string name)
    {
        LevelManager.Instance.LoadLevelAsync(LevelManager.Config.FindLevelByName(name));
        Player.Run(1);
    }

    public static void Do(params string[] commands)
    {
        foreach (string command in commands)
            Assert.True(Host.Do(command));
    }

    public static string Scene { get { return SceneManager.GetActiveScene().name; } }

    public static string Text(string name)
    {
        GameObject gameObject = GameObject.Find(name);
        return gameObject == null ? null : gameObject.GetComponent<Text>().text;
    }

    public static Square Tile(int line, int column)
    {
        return UnityEngine.Object.FindObjectsOfType<Square>().Single(s => s.currentLine == line && s.currentColumn == column);
    }

    public static string Sides(int line, int column)
    {
        return string.Join(" ", Tile(line, column).sides);
    }

    public static GALROTEC.LevelManager.Levels.Level Find(string levelName)
    {
        return LevelManager.Config.FindLevelByName(levelName);
    }
}

using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;
using GALROTEC.LevelManager;

/// <summary>
/// Keeps the game's saved variables, the level progress among them. Commit writes them to
/// PlayerPrefs and, once the game service's cloud is ready, to the cloud save.
/// </summary>
public class SaveManager
{
    public const string CloudSaveName = "save";
    private const string SaveKey = "_saveData";
    private const string PlayingTimeKey = "_playingTime";

    private static SaveManager _instance;
    private Dictionary<string, string> _variables;
    private float _loadTime;

    /// <summary>
    /// Created on first use from the save in PlayerPrefs, which also loads the level progress.
    /// </summary>
    public static SaveManager Instance
    {
        get
        {
            if (_instance == null)
            {
                // Set before loading, since the progress reads its save back through Instance.
                _instance = new SaveManager();
                _instance.Load(PlayerPrefs.GetString(SaveKey));
            }

            return _instance;
        }
    }

    /// <summary>
    /// Milliseconds played: the saved time plus the time since the save was loaded or committed.
    /// </summary>
    public double PlayingTime
    {
        get
        {
            string saved = GetVariable(PlayingTimeKey);
            return (saved == null ? 0 : double.Parse(saved)) + (Time.time - _loadTime) * 1000;
        }
    }

    /// <summary>
    /// Replaces the variables with those of the save text and loads the level progress from them.
    /// </summary>
    public void Load(string saveText)
    {
        _variables = string.IsNullOrEmpty(saveText) ? new Dictionary<string, string>() : JsonSerializer.Deserialize<Dictionary<string, string>>(saveText);
        _loadTime = Time.time;
        LevelManager.LevelProgress.Load();
    }

    /// <summary>
    /// Returns null for a missing key.
    /// </summary>
    public string GetVariable(string key)
    {
        string value;
        return _variables.TryGetValue(key, out value) ? value : null;
    }

    public void SaveVariable(string value, string key)
    {
        _variables[key] = value;
    }

    public void Commit()
    {
        double playingTime = PlayingTime;
        SaveVariable(playingTime.ToString(), PlayingTimeKey);
        _loadTime = Time.time;

        string saveText = JsonSerializer.Serialize(_variables);
        PlayerPrefs.SetString(SaveKey, saveText);

        if (GameService.Service != null && GameService.Service.CloudInitialized())
            GameService.Service.SetSave(CloudSaveName, saveText, (float)playingTime, success => { });
    }
}

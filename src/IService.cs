/*
 * Declares the game service that GameService and SaveManager call: a sign-in whose result comes
 * back through a callback, achievement progress reports, and cloud saves that carry their playing
 * time.
 */
using System;

/// <summary>
/// A game service: sign-in, achievements and cloud saves.
/// </summary>
public interface IService
{
    bool IsStarted();

    void Initialize(bool force, bool cloudEnabled, bool gameServiceEnabled, Action<bool> OnAuthenticate);

    bool GameCenterInitialized();

    void UnlockAchievement(string achievement, float progress, Action<bool> OnAchievementComplete);

    bool CloudInitialized();

    void LoadSave(string SaveName, Action<string, double> OnLoadComplete);

    void SetSave(string SaveName, string SaveData, float TotalPlayingTime, Action<bool> OnSetComplete);
}

using GALROTEC.LevelManager.Progress.Save;

/// <summary>
/// The game's save backend for LevelProgress: the progress text is one of SaveManager's variables,
/// so SaveManager.Commit stores it.
/// </summary>
public class AgeLinkerBacked : ISaveBackend
{
    public string Load(string key)
    {
        return SaveManager.Instance.GetVariable(key);
    }

    public void Save(string key, string saveText)
    {
        SaveManager.Instance.SaveVariable(saveText, key);
    }
}

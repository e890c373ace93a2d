namespace GALROTEC.LevelManager.Progress.Save
{
    /// <summary>
    /// Where LevelProgress keeps its save text, by key.
    /// </summary>
    public interface ISaveBackend
    {
        string Load(string key);

        void Save(string key, string saveText);
    }
}

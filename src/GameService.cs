/// <summary>
/// Signs in to the game service once the game starts and brings the cloud save in when it has been
/// played for longer than the local one.
/// </summary>
public static class GameService
{
    private static IService _service;

    public static IService Service { get { return _service; } }

    public static void Initialize()
    {
        _service = new GooglePlayService();
        _service.Initialize(false, true, true, OnAuthenticate);
    }

    public static bool IsGameServiceEnabled()
    {
        return _service != null && _service.IsStarted();
    }

    private static void OnAuthenticate(bool success)
    {
        if (success)
            _service.LoadSave(SaveManager.CloudSaveName, OnCloudSaveLoaded);
    }

    private static void OnCloudSaveLoaded(string saveText, double playingTime)
    {
        // The copy played for longer wins.
        if (saveText != null && playingTime > SaveManager.Instance.PlayingTime)
            SaveManager.Instance.Load(saveText);
    }
}

/*
 * Keeps one persistent music player across scenes: the first GameManager to wake survives scene
 * loads, and any later one destroys itself. It stores the sound on/off choice in PlayerPrefs as a
 * bool string and restores it on wake. Static helpers for muting, switching clips, volume and
 * loading levels all route through Instance.
 */
using GALROTEC.LevelManager;
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class GameManager : MonoBehaviour
{
    private static GameManager _instance;
    public static GameManager Instance
    {
        get
        {
            // Falls back to searching the scene when accessed before Awake; with no GameManager
            // present it stays null and the static helpers throw.
            if (_instance == null)
            {
                _instance = FindObjectOfType<GameManager>();
            }

            return _instance;
        }
    }

    private AudioSource _audioSource;

    private bool _isAudioEnabled;

    public static bool IsAudioEnabled { get { return Instance._isAudioEnabled; } }

    public bool ResetSave;

    void Awake()
    {
        // A scene loaded again brings another GameManager; the one kept from before stays.
        if (_instance != null && _instance != this)
        {
            Destroy(gameObject);
            return;
        }

        // Wipes every PlayerPrefs key before the audio setting is read, so the default below is
        // written again.
        if (this.ResetSave)
        {
            PlayerPrefs.DeleteAll();
        }

        _instance = this;
        DontDestroyOnLoad(gameObject);
        _audioSource = GetComponent<AudioSource>();

        if (PlayerPrefs.HasKey("_somHabilitado"))
        {
            // Stored with bool.ToString, so values are True or False and parse back directly.
            _isAudioEnabled = bool.Parse(PlayerPrefs.GetString("_somHabilitado"));
            _audioSource.mute = !_isAudioEnabled;
        }
        else
        {
            // On first run, sound defaults to on and that default is saved.
            PlayerPrefs.SetString("_somHabilitado", true.ToString());
            _isAudioEnabled = true;
        }

        _audioSource.Play();
    }

    public static void ChangeScene(string levelID, bool save = false)
    {
        if (save)
        {
            // Commits only when asked; ReloadLevel passes no flag, so it reloads without
            // committing.
            SaveManager.Instance.Commit();
        }

        LevelManager.Instance.LoadLevelAsync(LevelManager.Config.FindLevelByID(levelID));
    }

    public static void ReloadLevel()
    {
        ChangeScene(LevelManager.CurrentLevel.ID);
    }

    public static void ChangeAudioEnabled(bool isAudioEnabled)
    {
        Instance._isAudioEnabled = isAudioEnabled;
        Instance._audioSource.mute = !isAudioEnabled;
        PlayerPrefs.SetString("_somHabilitado", isAudioEnabled.ToString());
    }

    public static void ChangeAudio(AudioClip musica)
    {
        // The same clip keeps playing without restarting.
        if (musica == Instance._audioSource.clip)
            return;

        Instance._audioSource.clip = musica;
        Instance._audioSource.Play();
    }

    public static void ChangeAudioVolume(float volume)
    {
        Instance._audioSource.volume = volume;
    }
}

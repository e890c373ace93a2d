/*
 * Pause-menu buttons: pausing flips a flag mirrored to the animator's "isPaused" bool, and the
 * others load Menu, reload the current level or toggle audio.
 */
using UnityEngine;
using GALROTEC.LevelManager;

[RequireComponent(typeof(Animator))]
public class PauseScreen : MonoBehaviour
{
    Animator _animator;
    bool _isPaused;

    public bool IsPaused { get { return _isPaused; } }

    void Awake()
    {
        _animator = GetComponent<Animator>();
    }

    public void OnPausedSelected()
    {
        // Each call flips the state, so the same button both pauses and resumes.
        _isPaused = !_isPaused;
        _animator.SetBool("isPaused", _isPaused);
    }

    public void OnMenuSelected()
    {
        LevelManager.Instance.LoadLevel(LevelManager.Config.FindLevelByName("Menu"));
    }

    public void OnRealoadSelected()
    {
        LevelManager.Instance.LoadLevel(LevelManager.CurrentLevel);
    }

	public void OnSoundSelected()
    {
        GameManager.ChangeAudioEnabled(!GameManager.IsAudioEnabled);
    }
    
}

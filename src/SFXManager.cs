using UnityEngine;

/// <summary>
/// Plays the level's sound effects, by index into Clips, while the sound is on.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class SFXManager : MonoBehaviour
{
    public AudioClip[] Clips;

    public void PlaySFX(int index)
    {
        if (GameManager.IsAudioEnabled)
            GetComponent<AudioSource>().PlayOneShot(Clips[index]);
    }
}

using UnityEngine;

/// <summary>
/// The resources of a level's world that LevelUtil loads: background, music and the tutorial.
/// </summary>
public class LevelProperties
{
    public Texture2D Background;
    public AudioClip Music;
    public GameObject Tutorial;
}

namespace GALROTEC.LevelManager.Levels
{
    /// <summary>
    /// Each value is a bit position: LevelConfig and BaseLayout test the bit 1 &lt;&lt; type of their masks.
    /// SCENE marks the scenes that are no playable level, such as the menu.
    /// </summary>
    public enum LevelType
    {
        SCENE,
        LEVEL
    }
}

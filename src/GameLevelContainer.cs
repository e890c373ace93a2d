using System.Collections.Generic;

/// <summary>
/// The root of Resources/Levels.xml, as LevelUtil reads it.
/// </summary>
public class GameLevelContainer
{
    public List<GameLevel> Levels;
}

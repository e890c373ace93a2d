/*
 * Static helpers that load data and assets from Resources. LoadLevel deserializes the level list
 * from the "Levels" XML text asset on every call. Backgrounds, music, tutorials and square prefabs
 * load from paths built out of indices.
 */
using UnityEngine;
using System.IO;
using System.Xml.Serialization;
using System.Linq;

public class LevelUtil
{
	private static GameLevelContainer LoadGameLevelContainer()
	{
		XmlSerializer serializer = new XmlSerializer(typeof(GameLevelContainer));
		TextAsset xmlFile = Resources.Load<TextAsset>("Levels");
		GameLevelContainer container = serializer.Deserialize(new StringReader(xmlFile.text)) as GameLevelContainer;

		return container;
	}

	public static GameLevel LoadLevel(int world, int level)
	{
		GameLevelContainer container = LoadGameLevelContainer();


		GameLevel loadedLevel = null;

		// Level IDs are "world-level" strings, so world 2, level 5 matches ID "2-5"; the first
		// match is returned, else null.
		var levels = from currentLevel in container.Levels
					 where currentLevel.ID == world + "-" + level
					 select currentLevel;

		if (levels != null && levels.Any())
		{
			loadedLevel = levels.ElementAt(0);
		}

		return loadedLevel;
	}

	public static LevelProperties LoadLevelProperties(int world, int levelIndex, bool loadTutorial = false)
	{
        // The world number is made 1-based for paths only: world 0 with levelIndex 3 loads Fase1,
        // Musica1 and Tutorial_1_3, and levelIndex is not shifted.
        world += 1; // HOTFIXHOTFIX

        LevelProperties levelProperties = new LevelProperties();
		
		levelProperties.Background = Resources.Load("Cenario/Backgrounds/Fase" + world) as Texture2D;
		levelProperties.Music = Resources.Load("Cenario/Musicas/Musica" + world) as AudioClip;

		if (loadTutorial)
		{
			levelProperties.Tutorial = Resources.Load("Cenario/Tutoriais/Tutorial_" + world + "_" + levelIndex) as GameObject;
		}
		return levelProperties;
	}

	public static SquareType LoadSquare(int squareID)
	{
		SquareType squareType = new SquareType();
		squareType.ID = squareID;
		squareType.Square = Resources.Load("Squares/SquareBody" + squareID) as GameObject;
		return squareType;
	}
}

using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// One level of Resources/Levels.xml. ID is "world-level" with the world counted from 0; Moves is
/// the par the star limits are counted from.
/// </summary>
public class GameLevel
{
    [XmlAttribute]
    public string ID;
    [XmlAttribute]
    public int Moves;
    [XmlAttribute]
    public bool HasTutorial;

    [XmlArrayItem("Square")]
    public List<SquareData> Squares;
}

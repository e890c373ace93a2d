using System.Xml.Serialization;

/// <summary>
/// A tile of a level: its square type ID, its cell and its four sides, clockwise from the top.
/// </summary>
public class SquareData
{
    [XmlAttribute]
    public int Type;
    [XmlAttribute]
    public int Line;
    [XmlAttribute]
    public int Column;
    [XmlAttribute]
    public int[] Sides;
}

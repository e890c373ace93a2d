using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The 4x4 board. Its cells are the children holding BlockLocation; the tiles are the Squares that
/// Initialize places in front of them.
/// </summary>
public class Grid : MonoBehaviour
{
    // Steps to the neighbouring cell on each side, clockwise from the top.
    private static readonly int[] LineStep = { -1, 0, 1, 0 };
    private static readonly int[] ColumnStep = { 0, 1, 0, -1 };

    private List<Square> _squares = new List<Square>();

    /// <summary>
    /// x and y are the least cell x and the greatest cell y; width and height the greatest x and
    /// the least y.
    /// </summary>
    public Rect GridBounds
    {
        get
        {
            var cells = GetComponentsInChildren<BlockLocation>().Select(c => c.transform.position).ToList();
            return new Rect(cells.Min(p => p.x), cells.Max(p => p.y), cells.Max(p => p.x), cells.Min(p => p.y));
        }
    }

    public List<Square> Initialize(GameLevel level)
    {
        _squares = new List<Square>();
        foreach (SquareData data in level.Squares)
        {
            GameObject body = Instantiate(LevelUtil.LoadSquare(data.Type).Square);
            body.transform.SetParent(transform, false);
            body.transform.position = FindCell(data.Line, data.Column).position - Vector3.forward;

            Square square = body.GetComponentInChildren<Square>();
            square.Grid = this;
            square.currentLine = data.Line;
            square.currentColumn = data.Column;
            square.Initialize(data.Sides);
            _squares.Add(square);
        }

        return _squares;
    }

    /// <summary>
    /// A new {line, column} array on each call, so callers may change it.
    /// </summary>
    public int[] FindCellPosition(Transform cell)
    {
        BlockLocation location = cell.GetComponent<BlockLocation>();
        return new int[] { location.line, location.column };
    }

    public bool IsEmpty(int line, int column)
    {
        return FindSquare(line, column) == null;
    }

    /// <summary>
    /// Moves the tile's place to the cell; a cell that holds a tile, its own included, is refused.
    /// </summary>
    public bool ChangeSquareCell(Square square, Transform cell)
    {
        int[] position = FindCellPosition(cell);
        if (!IsEmpty(position[0], position[1]))
            return false;

        square.currentLine = position[0];
        square.currentColumn = position[1];
        return true;
    }

    public bool CheckSquare(Square square)
    {
        for (int side = 0; side < 4; side++)
        {
            if (square.sides[side] != FacingSide(square, side))
                return false;
        }

        return true;
    }

    public bool CheckGrid()
    {
        return _squares.All(CheckSquare);
    }

    /// <summary>
    /// Puts a particle between the tile and each neighbour whose links meet its own.
    /// </summary>
    public void ShowLinkParticle(GameObject particle, Square square)
    {
        for (int side = 0; side < 4; side++)
        {
            if (square.sides[side] == 0 || square.sides[side] != FacingSide(square, side))
                continue;

            Vector3 from = FindCell(square.currentLine, square.currentColumn).position;
            Vector3 to = FindCell(square.currentLine + LineStep[side], square.currentColumn + ColumnStep[side]).position;
            GameObject link = Instantiate(particle);
            link.transform.position = Vector3.Lerp(from, to, 0.5f);
        }
    }

    /// <summary>
    /// GameLevelManager sends OnPause to the grid's object; it is handed on to the tiles.
    /// </summary>
    public void OnPause(bool pause)
    {
        foreach (Square square in _squares)
        {
            foreach (IPausable pausable in square.GetComponents<IPausable>())
                pausable.OnPause(pause);
        }
    }

    /// <summary>
    /// The number of links facing the tile's side: the neighbour's opposite side, or 0 for an empty
    /// cell or the edge.
    /// </summary>
    private int FacingSide(Square square, int side)
    {
        Square neighbour = FindSquare(square.currentLine + LineStep[side], square.currentColumn + ColumnStep[side]);
        return neighbour == null ? 0 : neighbour.sides[(side + 2) % 4];
    }

    private Square FindSquare(int line, int column)
    {
        return _squares.FirstOrDefault(s => s.currentLine == line && s.currentColumn == column);
    }

    private Transform FindCell(int line, int column)
    {
        return GetComponentsInChildren<BlockLocation>().First(c => c.line == line && c.column == column).transform;
    }
}

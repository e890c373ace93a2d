/*
 * Drags a square around the outer ring of a four-by-four grid, one axis at a time. Each pan step
 * probes for the cell behind the square's trailing corner, finds its line and column, and lets
 * AllowAxisMove decide which axes may move. A movable axis advances by the delta capped at
 * MaxVelocity, a blocked axis snaps to the cell's centre, and the result is clamped to the grid
 * bounds.
 */
using UnityEngine;
using TouchScript;
using TouchScript.Gestures;
using DG.Tweening;
using System;

public class EdgeSquare : DraggableSquare
{
    public Vector2 MaxVelocity;
    Collider2D col;

    int[] _cellPosition;
    bool _canMoveX;
    bool _canMoveY;

    protected override void OnPanned(object sender, EventArgs e)
    {
        Vector3 newPos = transform.position;
        // col keeps the last cell found, so a probe that misses the grid reuses the previous cell.
        Collider2D newCollider = Physics2D.OverlapPoint(GetOverlapPoint(), cellLayer);
        if (newCollider != null)
        {
            col = newCollider;
        }
        else if (col == null)
        {
            // A first probe off the grid takes the cell under the tile, the one it is leaving.
            col = Physics2D.OverlapPoint(transform.parent.position, cellLayer);
        }

        _cellPosition = _square.Grid.FindCellPosition(col.transform);

        AllowAxisMove(_cellPosition, col.transform);

        if (_canMoveX)
        {
            // With a delta x of 0.8 and a MaxVelocity.x of 0.5, the square moves 0.5 to the right.
            newPos.x += Mathf.Min(Mathf.Abs(gesture.DeltaPosition.x), MaxVelocity.x) * (gesture.DeltaPosition.x > 0 ? 1 : -1);
        }
        else
        {
            newPos.x = col.transform.position.x;
        }
        if (_canMoveY)
        {
            newPos.y += Mathf.Min(Mathf.Abs(gesture.DeltaPosition.y), MaxVelocity.y) * (gesture.DeltaPosition.y > 0 ? 1 : -1);
        }
        else
        {
            newPos.y = col.transform.position.y;
        }

        if (newPos.x < _square.Grid.GridBounds.x)
        {
            newPos.x = _square.Grid.GridBounds.x;
        }
        else if (newPos.x > _square.Grid.GridBounds.width)
        {
            newPos.x = _square.Grid.GridBounds.width;
        }
        if (newPos.y < _square.Grid.GridBounds.height)
        {
            newPos.y = _square.Grid.GridBounds.height;
        }
        else if (newPos.y > _square.Grid.GridBounds.y)
        {
            newPos.y = _square.Grid.GridBounds.y;
        }

        transform.parent.position = newPos;
    }

    bool CanMoveX()
    {
        // Moving right, column 4 lies off the grid; the next cell blocks unless it is empty or is
        // the square's own recorded cell. A delta x of zero is checked as leftward.
        if ((gesture.DeltaPosition.x > 0 && (_cellPosition[1] + 1 == 4 || ((_square.currentColumn != _cellPosition[1] + 1 || _square.currentLine != _cellPosition[0]) && !_square.Grid.IsEmpty(_cellPosition[0], _cellPosition[1] + 1)))) ||
            gesture.DeltaPosition.x <= 0 && (_cellPosition[1] - 1 == -1 || ((_square.currentColumn != _cellPosition[1] - 1 || _square.currentLine != _cellPosition[0]) && !_square.Grid.IsEmpty(_cellPosition[0], _cellPosition[1] - 1))))
        {
            return false;
        }

        return true;
    }

    bool CanMoveY()
    {
        // Horizontal movement wins: when x may move and the delta has any x part, y stays locked.
        if (_canMoveX)
        {
            if (gesture.DeltaPosition.x != 0)
            {
                return false;
            }
        }

        // Screen y and line numbers run opposite ways: a negative delta y checks line + 1, and a
        // zero or positive one checks line - 1.
        if ((gesture.DeltaPosition.y < 0 && (_cellPosition[0] + 1 == 4 || ((_square.currentLine != _cellPosition[0] + 1 || _square.currentColumn != _cellPosition[1]) && !_square.Grid.IsEmpty(_cellPosition[0] + 1, _cellPosition[1])))) ||
            gesture.DeltaPosition.y >= 0 && (_cellPosition[0] - 1 == -1 || ((_square.currentLine != _cellPosition[0] - 1 || _square.currentColumn != _cellPosition[1]) && !_square.Grid.IsEmpty(_cellPosition[0] - 1, _cellPosition[1]))))
        {
            return false;
        }
        return true;
    }

    void AllowAxisMove(int[] cellPosition, Transform cell)
    {
        // Tentando poder arrastar em um eixo somente
        if (Mathf.Abs(cell.position.y - transform.parent.position.y) < 0.05f)
        {
            if (cellPosition[0] == 0 || cellPosition[0] == 3)
            {
                if (CanMoveX())
                {
                    _canMoveX = true;
                }
                else
                {
                    _canMoveX = false;
                }
            }
            else
            {
                _canMoveX = false;
            }
        }
        else
        {
            _canMoveX = false;
        }


        if (Mathf.Abs(cell.position.x - transform.parent.position.x) < 0.05f)
        {
            if (cellPosition[1] == 0 || cellPosition[1] == 3)
            {
                if (CanMoveY())
                {
                    _canMoveY = true;
                }
                else
                {
                    _canMoveY = false;
                }
            }
            else
            {
                _canMoveY = false;
            }
        }
        else
        {
            _canMoveY = false;
        }
    }

    /// <summary>
    /// Returns the point 2.1 units behind the parent on each axis, against the drag: a parent at
    /// (1, 1) dragged right and up probes (-1.1, -1.1).
    /// </summary>
    protected Vector2 GetOverlapPoint()
    {
        Vector2 point = new Vector2();
        point.x = transform.parent.position.x - 2.1f * (gesture.DeltaPosition.x >= 0 ? 1 : -1);
        point.y = transform.parent.position.y - 2.1f * (gesture.DeltaPosition.y >= 0 ? 1 : -1);
        return point;
    }
}

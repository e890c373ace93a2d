/*
 * Drags a square only along diagonals, replacing the free drag step of DraggableSquare while
 * keeping its start and drop handling. Each pan step holds one diagonal in currentX and currentY
 * and moves the parent by the mean absolute delta on both axes. It cancels the step when it would
 * leave the grid bounds or run into an occupied diagonal cell. Dropping clears the direction so
 * the next drag picks it again.
 */
using UnityEngine;
using TouchScript;
using TouchScript.Gestures;
using DG.Tweening;
using System;

public class DiagonalSquare : DraggableSquare
{
    int currentX, currentY;
    Collider2D col;

    protected override void OnPanned(object sender, EventArgs e)
    {

        Collider2D newCollider = Physics2D.OverlapPoint(new Vector2(transform.parent.position.x, transform.parent.position.y), cellLayer);
        if (newCollider != null)
        {
            col = newCollider;
        }

        // The first step of a drag takes its direction from the delta signs: a delta of (0.3,
        // -0.2) gives currentX 1 and currentY -1.
        if (currentX == 0 && currentY == 0)
        {
            currentX = gesture.DeltaPosition.x > 0 ? 1 : -1;
            currentY = gesture.DeltaPosition.y > 0 ? 1 : -1;
        }

        // Only a delta lying along the current diagonal can reverse it: with direction (1, 1), a
        // delta of (-0.2, -0.1) turns it to (-1, -1), while a delta of (0.2, -0.1) leaves it at
        // (1, 1).
        if (currentX == currentY && IsSameValue(gesture.DeltaPosition.x, gesture.DeltaPosition.y) ||
            (currentX != currentY && !IsSameValue(gesture.DeltaPosition.x, gesture.DeltaPosition.y)))
        {
            if ((currentY > 0 && gesture.DeltaPosition.y < 0) ||
                (currentY < 0 && gesture.DeltaPosition.y > 0) ||
                (currentX > 0 && gesture.DeltaPosition.x < 0) ||
                (currentX < 0 && gesture.DeltaPosition.x > 0))
            {
                currentX = currentX * -1;
                currentY = currentY * -1;
            }
        }

        Vector3 newPos = new Vector3(transform.parent.position.x, transform.parent.position.y, transform.parent.position.z);
        // A delta of (0.4, -0.2) gives 0.3, which is added to both axes with the direction's
        // signs.
        float newRel = (Mathf.Abs(gesture.DeltaPosition.x) + Mathf.Abs(gesture.DeltaPosition.y)) / 2;
        newPos.x += newRel * currentX;
        newPos.y += newRel * currentY;

        if (newPos.x < _square.Grid.GridBounds.x || newPos.x > _square.Grid.GridBounds.width ||
            newPos.y < _square.Grid.GridBounds.height || newPos.y > _square.Grid.GridBounds.y)
        {
            newPos.x = transform.position.x;
            newPos.y = transform.position.y;
        }
        else
        {
            // Probes four units ahead on the diagonal; an occupied cell there blocks the step only
            // when it differs from the square's recorded cell in both line and column.
            col = Physics2D.OverlapPoint(new Vector2(transform.position.x + (4 * currentX), transform.position.y + (4 * currentY)), cellLayer);
            int[] cellPositionSource = null;
            if (col != null)
            {
                cellPositionSource = _square.Grid.FindCellPosition(col.transform);
                if (_square.currentLine != cellPositionSource[0] && _square.currentColumn != cellPositionSource[1] && !_square.Grid.IsEmpty(cellPositionSource[0], cellPositionSource[1]))
                {
                    newPos.x = transform.position.x;
                    newPos.y = transform.position.y;
                }
            }
        }

        transform.parent.position = newPos;
    }

    protected override void OnPannedComplete(object sender, EventArgs e)
    {
        base.OnPannedComplete(sender, e);

        currentX = 0;
        currentY = 0;
    }

    /// <summary>
    /// True only when both values are strictly positive or both strictly negative; a zero in either
    /// gives false.
    /// </summary>
    bool IsSameValue(float value1, float value2)
    {
        return (value1 > 0 && value2 > 0 || (value1 < 0 && value2 < 0));
    }
}

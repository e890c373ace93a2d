/*
 * Slides a square along one axis after a flick until the next cell is occupied or off the grid.
 * OnFlicked turns the flick into a unit direction and starts the Move coroutine. Move translates
 * the parent each frame, tracks the last cell it passed over and stops when IsMoving fails, then
 * offers that cell to Grid.ChangeSquareCell. _isMoving is the shared flag that makes flicks during
 * a slide do nothing.
 */
using UnityEngine;
using TouchScript.Gestures;
using System.Collections;
using DG.Tweening;

[RequireComponent(typeof(Square))]
[RequireComponent(typeof(FlickGesture))]
public class FlickerSquare : MonoBehaviour
{
    public float velocity;
    public LayerMask cellLayer;

    FlickGesture _gesture;
    protected Square _square;
    bool _isMoving;
    GameObject sfxManager;

    protected void Awake()
    {
        _gesture = GetComponent<FlickGesture>();
        _gesture.Flicked += OnFlicked;

        _square = GetComponent<Square>();

        _isMoving = false;
        sfxManager = GameObject.Find("SFX_Manager");
    }

    IEnumerator Move(Vector2 direction)
    {
        Collider2D actualCell = Physics2D.OverlapPoint(transform.parent.position, cellLayer);
        int[] cellPosition = _square.Grid.FindCellPosition(actualCell.transform);
        // A square already blocked in that direction skips the loop, but its current cell is still
        // offered below.
        _isMoving = IsMoving(cellPosition, direction);
        if(_isMoving)
        {
            sfxManager.GetComponent<SFXManager>().PlaySFX(4);
        }

        while (_isMoving)
        {
            transform.parent.Translate(direction * velocity * Time.deltaTime);
            Collider2D newCol = Physics2D.OverlapPoint(transform.parent.position, cellLayer);
            if (newCol != null)
            {
                actualCell = newCol;
            }
            cellPosition = _square.Grid.FindCellPosition(actualCell.transform);
            _isMoving = IsMoving(cellPosition, direction);
            yield return new WaitForEndOfFrame();
        }

        _isMoving = false;
        if (actualCell != null)
        {
            if (_square.Grid.ChangeSquareCell(_square, actualCell.transform))
            {
                transform.parent.DOMove(actualCell.transform.position - Vector3.forward, 0.1f).Play();
                _square.FinishInteraction();
            }
        }
    }

    /// <summary>
    /// Overwrites the passed array with the neighbour's indices and checks them: lines and columns
    /// run from 0 to 3, and a positive y lowers the line index.
    /// </summary>
    bool IsMoving(int[] cellPosition, Vector2 direction)
    {
        if (direction.y != 0)
        {
            cellPosition[0] -= (int)direction.y;
            return (cellPosition[0] >= 0 && cellPosition[0] <= 3) ? _square.Grid.IsEmpty(cellPosition[0], cellPosition[1]) : false;
        }
        else
        {
            cellPosition[1] += (int)direction.x;
            return (cellPosition[1] >= 0 && cellPosition[1] <= 3) ? _square.Grid.IsEmpty(cellPosition[0], cellPosition[1]) : false;
        }
    }

    void OnFlicked(object sender, System.EventArgs e)
    {
        if (_isMoving)
            return;

        Vector2 direction = GetDirection(_gesture.ScreenFlickVector);
        _square.moveToLast();
        _square.StartInteraction();
        StartCoroutine(Move(direction));
    }


    Vector2 GetDirection(Vector2 FlickerVector)
    {
        Vector2 direction = new Vector2();
        // Vector2.Angle gives 0 to 180 degrees, so up and down flicks both fall between 45 and
        // 135. A flick of (1, 2) is about 63 degrees and gives (0, 1); exactly 45 stays
        // horizontal.
        float angle = Vector2.Angle(Vector2.right, FlickerVector);
        if (angle > 45f && angle < 135)
        {
            direction.x = 0;
            direction.y = FlickerVector.y > 0 ? 1 : -1;
        }
        else
        {
            direction.y = 0;
            direction.x = FlickerVector.x > 0 ? 1 : -1;
        }

        return direction;
    }
}

/*
 * Moves a square by dragging its parent with a TransformGesture. Start hooks the three gesture
 * events, and a drag start stores the parent's position in oldPos. Each step moves the parent by
 * the delta, kept inside the grid bounds. On release, the cell under the parent is offered to
 * Grid.ChangeSquareCell: the square either snaps into it and raises OnInteractionFinish when that
 * is set, or tweens back to oldPos. Pausing unhooks the handlers.
 */
using UnityEngine;
using TouchScript;
using TouchScript.Gestures;
using DG.Tweening;
using System;

[RequireComponent(typeof(Square))]
[RequireComponent(typeof(TransformGesture))]
[RequireComponent(typeof(BoxCollider2D))]
public class DraggableSquare : MonoBehaviour, IPausable
{
    public LayerMask cellLayer;

    protected Square _square;
    protected TransformGesture gesture;
    protected Vector3 oldPos;
    protected bool isDraging;
    protected GameObject sfxManager;

    protected virtual void Start()
    {
        _square = GetComponent<Square>();
        gesture = GetComponent<TransformGesture>();
        gesture.TransformStarted += OnPannedStart;
        gesture.Transformed += OnPanned;
        gesture.TransformCompleted += OnPannedComplete;
        oldPos = transform.position;
        Input.multiTouchEnabled = false;
        // An object named SFX_Manager with an SFXManager component has to exist in the scene,
        // because every drag start and move end plays sounds through it.
        sfxManager = GameObject.Find("SFX_Manager");
    }

    protected virtual void OnPannedStart(object sender, EventArgs e)
    {
        oldPos = new Vector3(transform.parent.position.x, transform.parent.position.y, transform.parent.position.z);
        isDraging = true;
        sfxManager.GetComponent<SFXManager>().PlaySFX(2);
        _square.moveToLast();
    }

    protected virtual void OnPanned(object sender, EventArgs e)
    {
        Vector3 newPos = transform.parent.position;
        float relVelocity = Vector2.Distance(newPos + gesture.DeltaPosition, transform.parent.position);
        newPos += gesture.DeltaPosition;

        // GridBounds is read as limits: x and width are the smallest and largest x, and height and
        // y are the smallest and largest y. With x -6 and width 6, a step to x 7.5 stops at 6.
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

    protected virtual void OnPannedComplete(object sender, EventArgs e)
    {
        Collider2D destinationCell = Physics2D.OverlapPoint(new Vector2(transform.parent.position.x, transform.parent.position.y), cellLayer);
        if (destinationCell != null && _square.Grid.ChangeSquareCell(_square, destinationCell.transform))
        {
            // The snap target sits one unit lower in z than the cell; the move sound plays at once
            // here, but on the way back only after the tween ends.
            transform.parent.DOMove(destinationCell.transform.position - Vector3.forward, 0.1f).Play();
            MoveComplete();
            if (_square.OnInteractionFinish != null)
            {
                _square.OnInteractionFinish(_square);
            }
        }
        else
        {
            transform.parent.DOMove(oldPos, 0.1f).OnComplete(MoveComplete).Play();
        }
        isDraging = false;
    }

    protected virtual void MoveComplete()
    {
        sfxManager.GetComponent<SFXManager>().PlaySFX(3);
    }


    /// <summary>
    /// Calls with true and false are expected to alternate, since each false call adds the three
    /// handlers once more.
    /// </summary>
    public virtual void OnPause(bool pause)
    {
        if(pause)
        {
            gesture.TransformStarted -= OnPannedStart;
            gesture.Transformed -= OnPanned;
            gesture.TransformCompleted -= OnPannedComplete;
            if (isDraging)
                transform.parent.DOMove(oldPos, 0.1f).Play();
        }
        else
        {
            gesture.TransformStarted += OnPannedStart;
            gesture.Transformed += OnPanned;
            gesture.TransformCompleted += OnPannedComplete;
        }

    }
}

using UnityEngine;
using TouchScript.Gestures;
using DG.Tweening;
using System;

/// <summary>
/// A dragged square that moves at most MaxSteps cells along its current line or column.
/// </summary>
public class StepSquare : DraggableSquare
{
	//Number of steps to move
	public int MaxSteps;
	Vector3 _initialPosition;
	Vector2 _choosePosition;
	bool _positionChange;
	Collider2D _collider;
    private float _squareSize = 5.4f;

    protected override void Start()
	{
		base.Start();
		_initialPosition = new Vector3(transform.parent.position.x, transform.parent.position.y, 0);
        sfxManager = GameObject.Find("SFX_Manager");
    }

	protected override void OnPannedStart(object sender, System.EventArgs e)
	{
		base.OnPannedStart(sender, e);
		_choosePosition = new Vector2(_square.currentColumn, _square.currentLine);
		_positionChange = false;
		// Moves the square to the end of sibling order while it is dragged.
		_square.moveToLast();
	}

	protected override void OnPanned(object sender, System.EventArgs e)
	{
		// Only colliders on cellLayer under the pointer count.
		Collider2D collider = Physics2D.OverlapPoint(Camera.main.ScreenToWorldPoint(gesture.ScreenPosition), cellLayer);

		// IF NO COLLIDER OR SAME COLLIDER -> FINISH
		if (collider == null || _collider == collider) return;

		// Remembering the last cell keeps the same cell from triggering again on every pan frame.
		_collider = collider;


		// FIND COLUMN AND LINE OF NEW POSITION
		int[] cellPosition = _square.Grid.FindCellPosition(_collider.transform);


		// IF CELL CHANGED BOTH COLUMN AND LINE -> FINISH
		if (cellPosition[0] != _square.currentLine && cellPosition[1] != _square.currentColumn) return;

		// IF DISTANCE BETWEEN COLLIDER IS GREATER THAN DISTANCE ALLOWED (MAXSTEPS)
		if (Mathf.Abs(cellPosition[0] - _square.currentLine) > MaxSteps || Mathf.Abs(cellPosition[1] - _square.currentColumn) > MaxSteps) return;

		//FIND CELL ON GRID AND CHECK IF EMPTY
		if (_positionChange) // IF SQUARE CHANGE POSITION ONLY CHECK CURRENT CELL
		{
			// _positionChange alternates. After one accepted step, the only next target is the
			// cell at currentLine/currentColumn.
			if (cellPosition[0] != _square.currentLine || cellPosition[1] != _square.currentColumn) return;
		}
		else // IF SQUARE DIDN'T CHANGE POSITION CHECK ALL VALID CELLS (MAXSTEPS)
		{
			// Before the first step, the target must be an empty grid cell within MaxSteps.
			if (!_square.Grid.IsEmpty(cellPosition[0], cellPosition[1])) return;
		}
        sfxManager.GetComponent<SFXManager>().PlaySFX(5);
		transform.parent.DOMove(_collider.transform.position, 0.1f).Play();
		// Each accepted step flips between stepping away and returning.
		_positionChange = !_positionChange; // Changes the flag 
	}

	protected float Distance(float pointA, float pointB)
	{
		return Mathf.Abs(pointA - pointB);
	}

	protected override void MoveComplete()
	{
		base.MoveComplete();
		// Records where the parent ended up, with z forced to 0.
		_initialPosition = new Vector3 (transform.parent.position.x, transform.parent.position.y, 0);
	}
}

/*
 * A rotatable square that turns 180 degrees per tap.
 */
using UnityEngine;

public class VerticalSquare : RotatableSquare
{
	// Use this for initialization
	void  Start()
	{
		rotateAngle = 180;
	}
	/// <summary>
	/// Opposite sides swap, so {1,2,3,4} becomes {3,4,1,2}.
	/// </summary>
	protected override void ChangeSides()
	{
		int[] temp = _square.sides.Clone() as int[];
		_square.sides[1] = temp[3];
		_square.sides[3] = temp[1];
		_square.sides[2] = temp[0];
		_square.sides[0] = temp[2];
	}
}

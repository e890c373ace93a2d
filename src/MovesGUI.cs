/*
 * Shows the remaining moves and fires animator warnings as the count drops; Initialize must run
 * before ChangesMoves because it caches the Animator and the child Text.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Animator))]
public class MovesGUI : MonoBehaviour
{

	int _totalMoves;
	int _currentMoves;
	Animator _animator;
	Text _movesText;

	public void Initialize(int totalMoves)
	{
		_totalMoves = totalMoves;
		_currentMoves = _totalMoves;
		_animator = GetComponent<Animator>();
		_movesText = GetComponentInChildren<Text>();
		_movesText.text = _currentMoves.ToString();
	}
    
	public void ChangesMoves(int change)
	{
		_currentMoves += change;
		_movesText.text = _currentMoves.ToString();
		CalculateMoves();	
	}

	private void CalculateMoves()
	{
		// A count below 6 fires finalMoves, 6 or 7 fires halfMoves, and 8 or more fires nothing.
		if (_currentMoves < 6)
		{
			_animator.SetTrigger("finalMoves");
		}
		else if (_currentMoves < 8)
		{
			_animator.SetTrigger("halfMoves");
		}
	}
}

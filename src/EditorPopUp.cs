/*
 * Keeps a move counter shown in MovesText, and ShowPopUp resets it.
 */
using UnityEngine;
using UnityEngine.UI;
public class EditorPopUp : MonoBehaviour
{
    private int Moves;
    public Text MovesText;
    public void ChangeMoves(int NewMoves)
    {
        // Only a count of exactly zero blocks negative changes.
        if (Moves == 0 && NewMoves < 0)
            return;

        Moves += NewMoves;
        MovesText.text = Moves.ToString();
    }
    public void ShowPopUp()
    {
        Moves = 0;
    }
}

/*
 * Stores two public integers, line and column, on a scene object; Start does nothing.
 */
using UnityEngine;

public class BlockLocation : MonoBehaviour {

    public int line;
    public int column;

    void Start()
    {
       
    }
}

/*
 * Finds the scene object named Arrastavel at start and keeps it in square; SendChangeToSquare only
 * reads this object's name.
 */
using UnityEngine;

public class LevelGeneratorToggleSender : MonoBehaviour
{
    public GameObject square;
    // Use this for initialization
    void Start()
    {
        square = GameObject.Find("Arrastavel");
    }

    public void SendChangeToSquare(int qtd)
    {
        string ApelaoQueParou = gameObject.name;
    }
}

/*
 * Starts a timer when the scene begins and, after Tempo seconds, loads the level whose ID is
 * LevelSelectID from the active level configuration; LoadLevelSelect can also be called directly
 * to skip the wait.
 */
using UnityEngine;
using System.Collections;
using GALROTEC.LevelManager;

public class EndLevelManager : MonoBehaviour {

    public float Tempo;
    
    public string LevelSelectID;

	// Use this for initialization
	public void Start () {
        StartCoroutine(this.WaitEndGame());
	}
    
    private IEnumerator WaitEndGame()
    {
        yield return new WaitForSeconds(Tempo);
        LoadLevelSelect();
    }

    public void LoadLevelSelect()
    {
        LevelManager.Instance.LoadLevelAsync(LevelManager.Config.FindLevelByID(LevelSelectID));
    }
}

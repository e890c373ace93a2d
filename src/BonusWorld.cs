/*
 * Tapping this object sums every level's "Stars" variable across all level-manager groups and, if
 * the total is high enough, loads the level named LevelName asynchronously.
 */
using UnityEngine;
using TouchScript.Gestures;
using System;
using GALROTEC.LevelManager;
using GALROTEC.LevelManager.Groups;
using GALROTEC.LevelManager.Levels;


[RequireComponent(typeof(Sprite))]
[RequireComponent(typeof(TapGesture))]
public class BonusWorld : MonoBehaviour
{
    public string LevelName;
    public int MinimumStars;

    void Awake()
    {
        GetComponent<TapGesture>().Tapped += OnTap;
    }

    void OnTap(object sender, System.EventArgs e)
    {
        int stars = 0;

        //Collects the complete number of stars
        foreach (Group group in LevelManager.Config.Groups)
        {
            foreach (Level level in group.Levels)
            {
                if (level.Variables.ContainsKey("Stars"))
                {
                    // Stars is stored as a string, and Int32.Parse throws on a non-numeric value;
                    // levels without the key add nothing.
                    stars += Int32.Parse(level.Variables["Stars"]);
                }
            }
        }

        //Check if you have enougou stars to unlock the bonus world
        if (stars > MinimumStars)
        {
            // This is reached only when the total strictly exceeds MinimumStars: with MinimumStars
            // 10, a total of 10 does not load.
            LevelManager.Instance.LoadLevelAsync(LevelManager.Config.FindLevelByName(LevelName));
        }
    }
}

/*
 * Button variant that also lights stars from the level's 'Stars' variable.
 */
using UnityEngine;

using GALROTEC.LevelManager.Levels;

namespace GALROTEC.LevelManager.UI.Components
{
    public class LevelButtonStarts : LevelButton
    {
        public const string StarsKey = "Stars";

        public GameObject[] Stars;

        public override void SetLevel(Level level, AudioSource audio)
        {
            base.SetLevel(level, audio);

            if (level == null)
                return;

            if (level.Variables.ContainsKey(StarsKey))
            {
                int stars = int.Parse(level.Variables[StarsKey]);

                // Exactly three stars are shown; e.g. a value of 2 activates Stars[0] and Stars[1]
                // and hides Stars[2].
                for(int i = 0; i < 3; i ++)
                {
                    Stars[i].SetActive(stars >= (i + 1));
                }
            }
        }
    }
}

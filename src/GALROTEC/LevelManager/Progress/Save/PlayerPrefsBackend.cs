/*
 * Stores and reads save strings with Unity's PlayerPrefs, using the caller's key unchanged.
 */
using UnityEngine;

namespace GALROTEC.LevelManager.Progress.Save
{
    public class PlayerPrefsBackend : ISaveBackend
    {
        public string Load(string key)
        {
            return PlayerPrefs.GetString(key);
        }

        public void Save(string key, string saveText)
        {
            PlayerPrefs.SetString(key, saveText);
        }
    }
}

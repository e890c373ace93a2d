/*
 * Serializable holder for a scene name, read by level loading through the read-only sceneName
 * property.
 */
using System;

using UnityEngine;

namespace GALROTEC.LevelManager.Levels
{
    [Serializable]
    public class SceneInfo
    {
        [SerializeField]
        private string _sceneName;

        public string sceneName
        {
            get
            {
                return _sceneName;
            }
        }
    }
}

/*
 * Holds one level's serialized settings and its progress state: locked, complete and string
 * variables. Every state change goes through a property or method that reports the level to
 * LevelManager.LevelProgress, so the level gets listed in the save data. Unlocking and completing
 * also fire events on LevelManager.Config. The backing fields _lock and _isComplete are internal,
 * so save loading can restore them without those side effects.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

namespace GALROTEC.LevelManager.Levels
{
    [Serializable]
    public class Level
    {
        [SerializeField]
        private string _ID;

        [SerializeField]
        protected string _name;
        [SerializeField]
        protected int _index;
        [SerializeField]
        protected SceneInfo _sceneInfo;
        [SerializeField]
        protected string _args;
        [SerializeField]
        protected LevelType _type;

        /// <summary>
        /// Levels start locked unless the serialized data says otherwise.
        /// </summary>
        [SerializeField]
        internal bool _lock = true;
        [SerializeField]
        internal bool _isComplete;

        private Dictionary<string, string> _variables;

        public Level()
        {
            _variables = new Dictionary<string, string>();
        }

        public string ID { get { return _ID; } }

        public string Name { get { return _name; } }

        public int Index { get { return _index; } }

        [SerializeField]
        public SceneInfo SceneInfo {  get { return _sceneInfo; } }

        public string Args { get { return _args; } }

        public LevelType Type { get { return _type; } }

        public bool Lock
        {
            get
            {
                return _lock;
            }

            // Setting either value records the level as the last played one; only unlocking,
            // setting false, fires the unlock event.
            set
            {
                _lock = value;

                LevelManager.LevelProgress.SetPlayedLevel(this);

                if (!value)
                    LevelManager.Config.OnLevelUnlock(this);
            }
        }

        public bool IsComplete
        {
            get
            {
                return _isComplete;
            }

            // Completing also unlocks the level through the field, so no unlock event fires;
            // setting false leaves the lock as it was.
            set
            {
                _isComplete = value;

                LevelManager.LevelProgress.SetCompleteLevel(this);

                if (value)
                {
                    _lock = !value;

                    // call event after lock change
                    if (value)
                        LevelManager.Config.OnLevelComplete(this);
                }
            }
        }

        public Dictionary<string, string> Variables
        {
            // Returns a copy, so edits to the result do not reach the level; use AddVariable or
            // RemoveVariable instead.
            get
            {
                return new Dictionary<string, string>(_variables);
            }

            set
            {
                // Keeps the given dictionary itself rather than a copy.
                _variables = value;

                LevelManager.LevelProgress.AddLevel(this);
            }
        }

        public void AddVariable(string key, string value)
        {
            if (!_variables.ContainsKey(key))
                _variables.Add(key, value);
            else
                _variables[key] = value;

            LevelManager.LevelProgress.AddLevel(this);
        }

        /// <summary>
        /// Reports the level to progress only when a key was actually removed.
        /// </summary>
        public bool RemoveVariable(string key)
        {
            if (_variables.Remove(key))
            {
                LevelManager.LevelProgress.AddLevel(this);
                return true;
            }

            return false;
        }

        public string GetVariable(string key)
        {
            if(_variables.ContainsKey(key))
                return _variables[key];

            return null;
        }
    }
}

/*
 * Serializable group of levels with an ID, name and index, whose lock and completion flags write
 * through to the shared progress store and notify the active LevelConfig. Setting Lock records it
 * with LevelManager.LevelProgress, and unlocking also lets the config unlock the next group.
 * Setting IsComplete records it, and completing also clears the lock and fires the group-complete
 * callback. The internal _lock and _isComplete fields let LevelConfig change state without going
 * through these setters and their callbacks.
 */
using GALROTEC.LevelManager.Levels;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace GALROTEC.LevelManager.Groups
{
    [Serializable]
    public class Group
    {
        #region Properties  

        public string ID
        {
            get
            {
                return this._ID;
            }
        }

        public string Name
        {
            get
            {
                return this._name;
            }
        }
        /// <summary>
        /// LevelConfig treats this as the group's position in its group list when it picks the next
        /// group.
        /// </summary>
        public int Index
        {
            get
            {
                return this._index;
            }
        }

        public List<Level> Levels
        {
            get
            {
                return this._levels;
            }
        }

        public bool Lock
        {
            get
            {
                return this._lock;
            }

            set
            {
                this._lock = value;
                // Progress is recorded on every set, even when the value does not change.
                LevelManager.LevelProgress.SetUnlockGroup(this);

                if (!value)
                {
                    LevelManager.Config.OnGroupUnlock(this);
                }
            }
        }

        public bool IsComplete
        {
            get
            {
                return this._isComplete;
            }

            set
            {
                this._isComplete = value;
                LevelManager.LevelProgress.SetCompleteGroup(this);

                if (value)
                {
                    // Writes the backing field rather than Lock, so completing unlocks the group
                    // without recording the unlock or calling OnGroupUnlock.
                    this._lock = !value;
                    
                    if (value)
                    {
                        LevelManager.Config.OnGroupComplete(this);
                    }                           
                }
            }
        }        

        [SerializeField]
        private string _ID;
        [SerializeField]
        protected string _name;
        [SerializeField]
        private int _index;
        [SerializeField]
        protected List<Level> _levels;

        [SerializeField]
        internal bool _lock;
        [SerializeField]
        internal bool _isComplete;
        #endregion

        #region Public Methods
        public bool HasLevel(Level level)
        {
            return this._levels.Contains(level);
        }
        /// <summary>
        /// Adds without a duplicate check. LevelConfig.AddLevel calls HasLevel first.
        /// </summary>
        public void AddLevel(Level newLevel)
        {            
            this._levels.Add(newLevel);            
		}

        public void RemoveLevel(Level oldLevel)
        {
            // List.Remove drops only the first match and does nothing if the level is absent.
            this._levels.Remove(oldLevel);           
		}

        /// <summary>
        /// Throws ArgumentOutOfRangeException when index is outside the list.
        /// </summary>
        public void RemoveLevel(int index)
        {
            this._levels.RemoveAt(index);
        }

		#endregion
	}
}

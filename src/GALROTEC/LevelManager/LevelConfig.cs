/*
 * ScriptableObject asset that holds the ordered groups of levels and the rules for automatically
 * unlocking the next level or group. Assets are loaded from the LevelConfiguration Resources
 * folder. Setting IsActive to true clears the flag on every other asset there, and FindActive
 * returns a copy of the first active one. Group setters call OnGroupUnlock and OnGroupComplete,
 * and the level callbacks follow the same pattern. Depending on the chosen UnlockNextBehaviour,
 * these unlock the following level or group and record it through LevelManager.LevelProgress.
 */
using GALROTEC.LevelManager.Groups;
using GALROTEC.LevelManager.Levels;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace GALROTEC.LevelManager
{
    [ExecuteInEditMode]
    public class LevelConfig : ScriptableObject
    {
        #region Properties
        [SerializeField]
        private bool _isActive;
        [SerializeField]
        private List<Group> _groups;
        [SerializeField]
        private UnlockNextBehaviour _levelBehaviour;
        /// <summary>
        /// Bit mask over LevelType values. Bit n set means levels whose Type casts to n take part
        /// in automatic next-level unlocking.
        /// </summary>
        [SerializeField]
        private int _behaviourType;
        [SerializeField]
        private UnlockNextBehaviour _groupBehaviour;

        public string ID = string.Empty;
        public GameObject LoadingPrefab;

        public bool IsActive
        {
            get
            {
                return this._isActive;
            }

            set
            {
                this._isActive = value;

                if (value)
                {
                    this.DeactivateOthers();
                }
            }
        }
        public List<Group> Groups
        {
            get
            {
                return this._groups;
            }
        }

        public UnlockNextBehaviour LevelBehaviour
        {
            get
            {
                return this._levelBehaviour;
            }
        }

        public int BehaviourType
        {
            get
            {
                return this._behaviourType;
            }
        }

        public UnlockNextBehaviour GroupBehaviour
        {
            get
            {
                return this._groupBehaviour;
            }
        }
        #endregion


        #region Public Methods        
        /// <summary>
        /// With no group given, the level goes into the first group, which throws
        /// ArgumentOutOfRangeException if there are no groups. A duplicate is logged as an error
        /// rather than added.
        /// </summary>
        public void AddLevel(Level newLevel, Group group = null)
        {
            if (group == null)
            {
                group = this._groups[0];
            }

            if (!group.HasLevel(newLevel))
            {
                group.AddLevel(newLevel);
            }
            else
            {
                Debug.LogError("The level (" + newLevel.Name + ") already exist in the group (" + group.Name + ")");
            }
        }

        /// <summary>
        /// Removes the level from only the first group that holds it, and logs an error when no
        /// group does.
        /// </summary>
        public void RemoveLevel(Level oldLevel)
        {
            foreach (Group g in _groups)
            {
                if (g.HasLevel(oldLevel))
                {
                    g.RemoveLevel(oldLevel);
                    return;
                }
            }

            Debug.LogError("The level (" + oldLevel.Name + ") wasn't found.");
        }

        /// <summary>
        /// Gathers every level named levelName across all groups in list order. hasMany is true for
        /// two or more matches, and the result is the first match, or null when none match.
        /// </summary>
        public Level FindFirstForScene(string levelName, out bool hasMany)
        {
            List<Level> found = new List<Level>();
            foreach(Group g in _groups)
            {
                found.AddRange(g.Levels.Where(l => l.Name == levelName));
            }

            //Validate if there are more than one
            if(found.Count() > 1) {  hasMany = true; }
            else { hasMany = false; }

            return found.FirstOrDefault();
        }
        #endregion


        #region Private Methods        
        private void DeactivateOthers()
        {
            // LoadAll returns every LevelConfig in that Resources folder, which can include this
            // asset, hence the skip below.
            LevelConfig[] LevelConfigs = Resources.LoadAll<LevelConfig>("LevelConfiguration");
            foreach (LevelConfig c in LevelConfigs)
            {
                if (c == this)
                    continue;

                // Setting false here does not recurse, since only true calls DeactivateOthers.
                c.IsActive = false;
            }
        }

        public static LevelConfig FindActive()
        {
            LevelConfig result = null;
            LevelConfig[] LevelConfigs = Resources.LoadAll<LevelConfig>("LevelConfiguration");
            foreach (LevelConfig c in LevelConfigs)
            {
                if (c.IsActive)
                {
                    // Instantiate returns a copy, so runtime changes to the result leave the
                    // loaded asset untouched. With no active config, null is returned.
                    result = Instantiate(c);
                    break;
                }
            }

            return result;
        }

       

        internal void OnLevelUnlock(Level level)
        {
            // Example: a level whose Type casts to 2 gives mask 1<<2 = 4. With _behaviourType 5
            // (binary 101), 5 & 4 = 4 equals the mask, so the next level of that type is looked
            // up. With 3 (binary 011), 3 & 4 = 0 and nothing happens.
            if (_levelBehaviour == UnlockNextBehaviour.ON_BEFORE_UNLOCK &&
                (_behaviourType & (1 << (int)level.Type)) == (1 << (int)level.Type))
            {
                var nextLevel = this.FindNextLevel(level, level.Type);
                if (nextLevel != null)
                {
                    // Writes the lock field directly, then records the unlock with the progress
                    // store.
                    nextLevel._lock = false;
                    LevelManager.LevelProgress.SetUnlockLevel(nextLevel);
                }
            }
        }

        internal void OnLevelComplete(Level level)
        {
            // Same type-mask test as OnLevelUnlock, applied when a level is completed instead.
            if (_levelBehaviour == UnlockNextBehaviour.ON_BEFORE_COMPLETE &&
                (_behaviourType & (1 << (int)level.Type)) == (1 << (int)level.Type))
            {
                var nextLevel = this.FindNextLevel(level, level.Type);
                if (nextLevel != null)
                {
                    nextLevel._lock = false;
                    LevelManager.LevelProgress.SetUnlockLevel(nextLevel);
                }
            }
        }


        internal void OnGroupUnlock(Group group)
        {
            // Relies on Index matching the group's position in _groups. A group with Index 2
            // unlocks _groups[3] only if at least four groups exist, and the last group unlocks
            // nothing.
            if (_groupBehaviour == UnlockNextBehaviour.ON_BEFORE_UNLOCK &&
                group.Index + 1 < _groups.Count)
            {
                _groups[group.Index + 1]._lock = false;
                LevelManager.LevelProgress.SetUnlockGroup(_groups[group.Index + 1]);
            }
        }

        internal void OnGroupComplete(Group group)
        {
            if (_groupBehaviour == UnlockNextBehaviour.ON_BEFORE_COMPLETE &&
                group.Index + 1 < _groups.Count)
            {
                // Sets _lock rather than Lock, so the next group is unlocked without calling
                // OnGroupUnlock and cascading further.
                _groups[group.Index + 1]._lock = false;
                LevelManager.LevelProgress.SetUnlockGroup(_groups[group.Index + 1]);
            }
        }
        #endregion


        #region Enum
        /// <summary>
        /// NEVER turns off automatic unlocking. The other two choose whether unlocking or
        /// completing the previous item unlocks the next one.
        /// </summary>
        public enum UnlockNextBehaviour{ NEVER, ON_BEFORE_UNLOCK, ON_BEFORE_COMPLETE }
        
        #endregion
    }
}

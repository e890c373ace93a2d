/*
 * Keeps the current configuration's progress in a LevelConfigData and moves it to and from a save
 * backend as one string, keyed by the data name plus ':' and the config ID. Level and group
 * setters call the Set and Add methods here to update the last-played, last-unlocked and
 * last-completed references and to list each touched level and group once, by ID. Save and Load
 * must be called by the owner; nothing in this class saves on its own.
 */
using System.Linq;
using System.Collections.Generic;

using UnityEngine;

using GALROTEC.LevelManager.Progress.Data;
using GALROTEC.LevelManager.Progress.Save;
using GALROTEC.LevelManager.Groups;
using GALROTEC.LevelManager.Levels;

namespace GALROTEC.LevelManager.Progress
{
    public class LevelProgress
    {
        private LevelConfig _config;
        /// <summary>
        /// A struct held in a field, so calls on it change this field in place; the lists inside
        /// are set up in the constructor.
        /// </summary>
        private LevelConfigData _configData;
        private ISaveBackend _backend;

        public LevelProgress(LevelConfig config)
        {
            _config = config;
            _configData = new LevelConfigData();
            _configData.Groups = new List<Group>();
            _configData.Levels = new List<Level>();

            _backend = new AgeLinkerBacked();
        }

        /// <summary>
        /// Returns a copy of the struct; its lists and references are still shared with this
        /// instance.
        /// </summary>
        public LevelConfigData ConfigData
        {
            get
            {
                return _configData;
            }
        }

        public void Save()
        {
            _backend.Save(LevelConfigData.name + ":" + _config.ID, _configData.BuildSave());
        }

        public void Load()
        {
            string save = _backend.Load(LevelConfigData.name + ":" + _config.ID);

            // No save yet: seed defaults instead of parsing.
            if (save == null || save.Length == 0)
            {
                BuildDefaultConfig();
                Debug.LogWarning("The current configuration has no save data.");
            }
            else
                _configData.LoadSave(save, LevelManager.Config);
        }

        protected virtual void BuildDefaultConfig()
        {
            // The last unlocked and last completed level start as the same level, and the matching
            // group is taken from it.
            _configData.LastUnlockLevel = _configData.LastCompleteLevel = _config.FindNextLevel(_config.Groups[1].Levels[0]);
            _configData.LastUnlockGroup = _configData.LastCompleteGroup = _config.FindGroup(_configData.LastUnlockLevel);
        }

        public void SetUnlockLevel(Level level)
        {
            if (!level.Lock)
                _configData.LastUnlockLevel = level;

            AddLevel(level);
        }

        public void SetCompleteLevel(Level level)
        {
            if(level.IsComplete)
                _configData.LastCompleteLevel = level;

            AddLevel(level);
        }

        public void SetPlayedLevel(Level level)
        {
            _configData.LastPlayedLevel = level;
            _configData.LastPlayedGroup = LevelManager.Config.FindGroup(level);

            AddLevel(level);
            AddGroup(_configData.LastPlayedGroup);
        }

        public void AddLevel(Level level)
        {
            // Duplicates are detected by ID, not by reference.
            if (!_configData.Levels.Any(t => { return t.ID == level.ID; }))
                _configData.Levels.Add(level);
        }

        public void SetUnlockGroup(Group group)
        {
            if (!group.Lock)
                _configData.LastUnlockGroup = group;

            AddGroup(group);
        }

        public void SetCompleteGroup(Group group)
        {
            if(group.IsComplete)
                _configData.LastCompleteGroup = group;

            AddGroup(group);
        }

        private void AddGroup(Group group)
        {
            if (!_configData.Groups.Any(t => { return t.ID == group.ID; }))
                _configData.Groups.Add(group);
        }
    }
}

/*
 * Lazily created singleton holding the active level configuration, its progress store, and the
 * current group and level. The first access to Instance, or to any static property, builds it. The
 * constructor takes a copy of the active LevelConfig and creates a LevelProgress from it, or
 * throws UnityException when no config is active. A throw leaves _instance null, so the next
 * access tries again.
 */
using GALROTEC.LevelManager.Groups;
using GALROTEC.LevelManager.Levels;
using GALROTEC.LevelManager.Progress;
using UnityEngine;



namespace GALROTEC.LevelManager
{
    public class LevelManager
    {
        #region Properties

        private static LevelManager _instance;        
        private LevelConfig _config;
        private LevelProgress _levelProgress;
        private Group _currentGroup;
        private Level _currentLevel;

        public static LevelManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new LevelManager();
                }

                return _instance;
            }
        }

        public static LevelConfig Config
        {
            get
            {
                return Instance._config;
            }
        }
        public static LevelProgress LevelProgress
        {
            get
            {
                return Instance._levelProgress;
            }
        }

        public static Group CurrentGroup
        {
            get
            {
                return Instance._currentGroup;
            }
            set
            {
                Instance._currentGroup = value;
            }
        }
        public static Level CurrentLevel
        {
            get
            {
                // When no level is set but a group is, that group's first level becomes current
                // and stays set. A null or empty level list leaves it null.
                if (Instance._currentLevel == null && Instance._currentGroup != null)
                {
                    if(Instance._currentGroup.Levels != null && Instance._currentGroup.Levels.Count > 0)
                        Instance._currentLevel = Instance._currentGroup.Levels[0];
                }
                return Instance._currentLevel;
            }
            set
            {
                Instance._currentLevel = value;
            }
        }

        #endregion

        #region Private Methods
        private LevelManager()
        {
            var conf = LevelConfig.FindActive();
            if (conf != null)
            {
                _config = conf;
                StartManager();
            }
            else
            {
                throw new UnityException("The Level Manager can't be iniciate because the project hasn't an active configuration");
            }
        }
        
        /// <summary>
        /// Runs after _config is assigned, because LevelProgress is built from that config.
        /// </summary>
        private void StartManager()
        {
            this._levelProgress = new LevelProgress(_config);
        }
        #endregion
    }
}

/*
 * Resolves levels to Unity scenes and loads them, as extension methods on LevelManager. Each load
 * first writes the target level and its group into LevelManager's static CurrentLevel and
 * CurrentGroup, and only then hands the level's scene name to SceneManager. The asynchronous path
 * keeps its running operation in one static field shared by all callers, so a second async load is
 * refused while the first is unfinished.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

using GALROTEC.LevelManager.Progress;
using GALROTEC.LevelManager.Groups;
using GALROTEC.LevelManager.Levels;

namespace GALROTEC.LevelManager
{
    public static class LevelManagerExtension
    {
        private static AsyncOperation _loadLevelAsync;

        /// <summary>
        /// Looks up the level for the active scene by name and returns the first match; when the
        /// configuration has no such scene it returns null and, in play mode, logs an error.
        /// </summary>
        private static Level FindCurrentSceneLevel(this LevelManager manager)
        {
            bool isMany;

            string sceneName = string.Empty;
            // Outside play mode no scene name is read and nothing is logged.
            if (Application.isPlaying)
                sceneName = SceneManager.GetActiveScene().name;

            Level level = LevelManager.Config.FindFirstForScene(sceneName, out isMany);

            if (level != null)
            {
                // if the game is active, and this has many scenes
                if (Application.isPlaying && isMany)
                    Debug.Log("Level Manager: This was first scene opened. Assuming that this was '" + level.Name + "' level, but there are many scenes with this name. ");

                return level;
            }

            if (Application.isPlaying)
                Debug.LogError("Level Manager: Cannot find scene " + sceneName + " in the configuration. Is the level configuration broken or wrong configuration is active?");

            return null;
        }

        public static void LoadLevel(this LevelManager manager, Level level, LoadSceneMode mode = LoadSceneMode.Single)
        {
            LevelManager.CurrentLevel = level;
            LevelManager.CurrentGroup = LevelManager.Config.FindGroup(level);
            SceneManager.LoadScene(level.SceneInfo.sceneName, mode);
        }

        public static void LoadLevelAsync(this LevelManager manager, Level level, LoadSceneMode mode = LoadSceneMode.Single)
        {
            if (!CheckLevelLoading())
                return;

            if (LevelManager.Config.LoadingPrefab != null)
                GameObject.Instantiate(LevelManager.Config.LoadingPrefab);

            LevelManager.CurrentLevel = level;
            LevelManager.CurrentGroup = LevelManager.Config.FindGroup(level);

            _loadLevelAsync = SceneManager.LoadSceneAsync(level.SceneInfo.sceneName, mode);
        }

        private static bool CheckLevelLoading()
        {
            // Null before the first async load, so the first call always passes.
            if (_loadLevelAsync != null && !_loadLevelAsync.isDone)
            {
                Debug.LogWarning("You're already loading a level. Please make sure that your loading method is not executed more than once (e.g. in Update() function).");
                return false;
            }

            return true;
        }
    }
}

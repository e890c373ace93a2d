// Stand-in for the engine's player loop. The host (the start program, or a test) registers the
// scenes and prefabs that the engine would load from its assets, and runs the frames.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Player
    {
        /// <summary>The time step of the frames that Run and the touches of TouchScript take.</summary>
        internal const float FrameTime = 0.05f;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        /// <summary>Work that goes on over the frames (tweens); each returns false when it ends.</summary>
        internal static readonly List<Func<bool>> tickers = new List<Func<bool>>();
        internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static bool building, buildingPrefab;
        internal static string activeScene = string.Empty;
        internal static AsyncOperation pendingLoad;

        public static void RegisterScene(string name, Action build)
        {
            scenes[name] = build;
        }

        /// <summary>Builds a prefab as an asset that Resources.Load finds under that path.</summary>
        public static void RegisterPrefab(string path, Func<GameObject> build)
        {
            buildingPrefab = true;
            try
            {
                GameObject prefab = build();
                prefab.name = path.Split('/').Last();
                Resources.prefabs[path] = prefab;
            }
            finally
            {
                buildingPrefab = false;
            }
        }

        /// <summary>Starts the engine afresh, as a new start of the program: no objects, scenes,
        /// assets or plug-in state from before.</summary>
        public static void Reset()
        {
            foreach (GameObject root in objects.Where(o => o.transform.parent == null).ToList())
                Object.DestroyImmediate(root);
            destroyQueue.Clear();
            coroutines.Clear();
            tickers.Clear();
            scenes.Clear();
            Resources.prefabs.Clear();
            Resources.assets.Clear();
            pendingLoad = null;
            activeScene = string.Empty;
            Time.time = 0;
            Social.Active = null;
            GooglePlayGames.PlayGamesPlatform.Clear();
            MobileNativeDialog.Open = null;
        }

        public static void PressKey(KeyCode key)
        {
            Input.pressed.Add(key);
        }

        /// <summary>Runs frames for that many seconds of game time.</summary>
        public static void Run(float seconds)
        {
            for (float t = 0; t < seconds - 0.0001f; t += FrameTime)
                Frame(FrameTime);
        }

        /// <summary>One frame: scene loads asked for before, Start and Update, coroutines, tweens,
        /// coroutines that wait for the end of the frame, then the destroyed objects go.</summary>
        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;

            if (pendingLoad != null)
            {
                AsyncOperation load = pendingLoad;
                pendingLoad = null;
                LoadScene(load.sceneName);
                load.isDone = true;
            }

            List<MonoBehaviour> behaviours = Running().ToList();
            foreach (MonoBehaviour behaviour in behaviours.Where(b => !b.started && b.isActiveAndEnabled && !b.destroyed))
            {
                behaviour.started = true;
                behaviour.Send("Start");
            }
            foreach (MonoBehaviour behaviour in behaviours.Where(b => b.isActiveAndEnabled && !b.destroyed))
                behaviour.Send("Update");

            StepCoroutines(false);
            foreach (Func<bool> ticker in tickers.ToList())
                if (!ticker())
                    tickers.Remove(ticker);
            StepCoroutines(true);

            foreach (Object obj in destroyQueue.ToList())
                if (!obj.destroyed)
                    Object.DestroyImmediate(obj);
            destroyQueue.Clear();
            Input.pressed.Clear();
        }

        static IEnumerable<MonoBehaviour> Running()
        {
            return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(b => b.awoken && b.enabled);
        }

        static void StepCoroutines(bool endOfFrame)
        {
            coroutines.RemoveAll(c => c.done || c.owner.destroyed || !c.owner.gameObject.activeInHierarchy);
            foreach (Coroutine coroutine in coroutines.Where(c => c.endOfFrame == endOfFrame && Time.time >= c.resumeAt - 0.0001f).ToList())
                if (!coroutine.done && !coroutine.owner.destroyed && coroutine.owner.gameObject.activeInHierarchy)
                    coroutine.Step();
        }

        /// <summary>Runs Awake and OnEnable for the behaviours of this object and its children that
        /// have become active; held back while a scene or prefab is built.</summary>
        internal static void Wake(GameObject gameObject)
        {
            if (building || gameObject.isAsset || !gameObject.activeInHierarchy)
                return;
            foreach (MonoBehaviour behaviour in gameObject.GetComponentsInChildren<MonoBehaviour>())
            {
                if (behaviour.destroyed)
                    continue;
                if (!behaviour.awoken)
                {
                    behaviour.awoken = true;
                    behaviour.Send("Awake");
                }
                if (behaviour.enabled && !behaviour.onEnabled && behaviour.gameObject.activeInHierarchy)
                {
                    behaviour.onEnabled = true;
                    behaviour.Send("OnEnable");
                }
            }
        }

        internal static void LoadScene(string name)
        {
            Action build;
            if (!scenes.TryGetValue(name, out build))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been registered.");
                return;
            }
            foreach (GameObject root in objects.Where(o => o.transform.parent == null && !o.persistent).ToList())
                Object.DestroyImmediate(root);
            activeScene = name;
            building = true;
            try
            {
                build();
            }
            finally
            {
                building = false;
            }
            foreach (GameObject root in objects.Where(o => o.transform.parent == null).ToList())
                Wake(root);
        }
    }
}

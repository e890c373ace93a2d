// Stand-in for the engine's small services (UnityEngine): time, keys, log, application, screen,
// attributes, and the components for camera, canvas, animation, audio and particles.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    public enum KeyCode { Escape }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();

        public static bool multiTouchEnabled { get; set; }

        /// <summary>A key that the host presses is down, and held, for one frame.</summary>
        public static bool GetKeyDown(KeyCode key) { return pressed.Contains(key); }
        public static bool GetKey(KeyCode key) { return pressed.Contains(key); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
    }

    public enum SystemLanguage { Portuguese, Unknown }

    public static class Application
    {
        /// <summary>
        /// This is always true in this stub. Unity gives false in the editor outside play mode.
        /// </summary>
        public static bool isPlaying { get { return true; } }

        /// <summary>Read from the process's language (LANG), as the device's language.</summary>
        public static SystemLanguage systemLanguage
        {
            get
            {
                string lang = Environment.GetEnvironmentVariable("LANG") ?? string.Empty;
                return lang.StartsWith("pt") ? SystemLanguage.Portuguese : SystemLanguage.Unknown;
            }
        }
    }

    public static class Screen
    {
        public static int sleepTimeout { get; set; }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public class UnityException : Exception
    {
        public UnityException(string message) : base(message) { }
    }

    public enum FontStyle { Normal, Bold }
    public enum TextAnchor { UpperCenter }

    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute { }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class ContextMenu : Attribute
    {
        public ContextMenu(string itemName) { }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequireComponent : Attribute
    {
        public readonly Type type;

        public RequireComponent(Type type) { this.type = type; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public abstract class PropertyAttribute : Attribute { }

    public class Camera : MonoBehaviour
    {
        /// <summary>
        /// This stub returns the first Camera on any active object and ignores tags and the enabled
        /// flag. Unity returns the first enabled camera tagged MainCamera.
        /// </summary>
        public static Camera main { get { return FindObjectOfType<Camera>(); } }

        /// <summary>The host's screen is the world plane.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position) { return position; }
    }

    public class Canvas : MonoBehaviour { }

    /// <summary>Keeps the parameters and triggers set on it; there are no animation clips.</summary>
    public class Animator : MonoBehaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

        /// <summary>
        /// In this stub a trigger stays set, because nothing consumes it. In Unity a transition
        /// that uses the trigger resets it.
        /// </summary>
        public void SetTrigger(string name) { parameters[name] = true; }
        public void SetBool(string name, bool value) { parameters[name] = value; }
        public void SetInteger(string name, int value) { parameters[name] = value; }
        public bool GetBool(string name) { return parameters.ContainsKey(name) && (bool)parameters[name]; }
    }

    /// <summary>Keeps its clip, mute and volume, and writes a line for each sound it plays.</summary>
    public class AudioSource : MonoBehaviour
    {
        public AudioClip clip;
        public bool mute;
        public float volume = 1;

        public void Play()
        {
            if (clip != null)
                Write(clip);
        }

        public void PlayOneShot(AudioClip sound) { Write(sound); }

        void Write(AudioClip sound)
        {
            Console.WriteLine("[sound] " + name + ": " + sound.name + (mute ? " (muted)" : string.Empty));
        }
    }

    /// <summary>Alive for its duration after Play.</summary>
    public class ParticleSystem : MonoBehaviour
    {
        public float duration = 1;
        public bool enableEmission = true;
        float _stopsAt = float.MinValue;

        public void Play(bool withChildren = true)
        {
            foreach (ParticleSystem system in withChildren ? GetComponentsInChildren<ParticleSystem>() : new[] { this })
                system._stopsAt = Time.time + system.duration;
        }

        public bool IsAlive(bool withChildren = true)
        {
            return (withChildren ? GetComponentsInChildren<ParticleSystem>() : new[] { this }).Any(s => Time.time < s._stopsAt);
        }
    }

    public sealed class AsyncOperation
    {
        internal string sceneName;

        public bool isDone { get; internal set; }
    }
}

// Stand-in for the engine's assets: Resources reads the files under Resources/ beside the running
// program (.xml/.txt as TextAsset, .json as ScriptableObject, .png as Texture2D, .wav as AudioClip)
// and the prefabs that the host registers.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public static class Resources
    {
        internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        static readonly string[] extensions = { ".xml", ".txt", ".json", ".png", ".wav" };

        static string Folder { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            string folder = Path.Combine(Folder, path);
            if (!Directory.Exists(folder))
                return new T[0];
            return Directory.GetFiles(folder).OrderBy(f => f, StringComparer.Ordinal)
                .Select(f => Load(Path.Combine(path, Path.GetFileNameWithoutExtension(f)), typeof(T)) as T).Where(a => a != null).ToArray();
        }

        static Object Load(string path, Type type)
        {
            if (prefabs.ContainsKey(path))
                return prefabs[path];
            if (assets.ContainsKey(path))
                return assets[path];
            string file = extensions.Select(e => Path.Combine(Folder, path + e)).FirstOrDefault(File.Exists);
            if (file == null)
                return null;
            Object asset;
            switch (Path.GetExtension(file))
            {
                case ".json":
                    if (!typeof(ScriptableObject).IsAssignableFrom(type))
                        return null;
                    using (JsonDocument json = JsonDocument.Parse(File.ReadAllText(file)))
                        asset = (Object)Serialized.FromJson(json.RootElement, type);
                    break;
                case ".png":
                    byte[] png = File.ReadAllBytes(file);
                    asset = new Texture2D(BigEndian(png, 16), BigEndian(png, 20));
                    break;
                case ".wav":
                    // The clip is an empty object with no samples or length, unlike a Unity
                    // AudioClip.
                    asset = new AudioClip();
                    break;
                default:
                    asset = new TextAsset { text = File.ReadAllText(file) };
                    break;
            }
            asset.name = Path.GetFileNameWithoutExtension(file);
            assets[path] = asset;
            return asset;
        }

        static int BigEndian(byte[] bytes, int at)
        {
            return bytes[at] << 24 | bytes[at + 1] << 16 | bytes[at + 2] << 8 | bytes[at + 3];
        }
    }

    public class ScriptableObject : Object { }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    /// <summary>
    /// Holds only a width and a height, with no pixel data, where Unity's Texture2D holds its
    /// pixels.
    /// </summary>
    public class Texture2D : Object
    {
        public int width { get; private set; }
        public int height { get; private set; }

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class Sprite : Object
    {
        public float pixelsPerUnit { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            // The rect and pivot are ignored, and only the name and the pixels per unit are kept;
            // Unity's Sprite keeps both.
            return new Sprite { name = texture.name, pixelsPerUnit = pixelsPerUnit };
        }
    }

    public class AudioClip : Object { }
}

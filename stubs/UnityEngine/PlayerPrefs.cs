// Stand-in for the engine's PlayerPrefs: strings kept in a JSON file beside the program, or in the
// file that the PLAYERPREFS_FILE environment variable names, so that they last between starts.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, string> _prefs;
        static string _loadedFrom;

        static string FilePath
        {
            get { return Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.json"); }
        }

        static Dictionary<string, string> Prefs
        {
            get
            {
                if (_loadedFrom != FilePath)
                {
                    _loadedFrom = FilePath;
                    _prefs = File.Exists(_loadedFrom) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(_loadedFrom)) : new Dictionary<string, string>();
                }
                return _prefs;
            }
        }

        public static bool HasKey(string key) { return Prefs.ContainsKey(key); }

        public static string GetString(string key)
        {
            string value;
            return Prefs.TryGetValue(key, out value) ? value : string.Empty;
        }

        public static void SetString(string key, string value)
        {
            Prefs[key] = value;
            Write();
        }

        public static void DeleteAll()
        {
            Prefs.Clear();
            Write();
        }

        /// <summary>
        /// Called by each SetString and DeleteAll, so the file is rewritten at once; Unity instead
        /// keeps changes in memory until PlayerPrefs.Save or quit.
        /// </summary>
        static void Write()
        {
            File.WriteAllText(_loadedFrom, JsonSerializer.Serialize(_prefs));
        }
    }
}

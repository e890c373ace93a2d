/*
 * Turns level manager progress into one save string and back. BuildSave writes 'key:value' entries
 * joined by '||': the config ID, the IDs of the last completed, unlocked and played level and
 * group, then one entry listing each level and one listing each group, with items separated by
 * '|-|' and fields by ';'. LoadSave splits the same format, finds each ID in the given LevelConfig
 * and writes the saved lock and complete flags into those config objects, so progress lives on the
 * shared Level and Group instances. The Groups and Levels lists must be created before either
 * method runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using GALROTEC.LevelManager.Groups;
using GALROTEC.LevelManager.Levels;

namespace GALROTEC.LevelManager.Progress.Data
{
    public struct LevelConfigData
    {
        /// <summary>
        /// Prefix of the storage key; LevelProgress appends ':' and the config ID.
        /// </summary>
        public const string name = "__LevelManagerData__";

        private const string keyConfig = "_config_";
        private const string keyGroup = "_group_";
        private const string keyLevel = "_level_";

        private const string keyLastCompleteLevel = "@lastCompleteLevel@";
        private const string keyLastPlayedLevel = "@lastPlayedLevel@";
        private const string keyLastUnlockLevel = "@lastUnlockLevel@";

        private const string keyLastCompleteGroup = "@lastCompleteGroup@";
        private const string keyLastPlayedGroup = "@lastPlayedGroup@";
        private const string keyLastUnlockGroup = "@lastUnlockGroup@";

        /// <summary>
        /// References into the config's own objects; only their IDs are saved.
        /// </summary>
        public Level LastCompleteLevel, LastPlayedLevel, LastUnlockLevel;
        public Group LastCompleteGroup, LastPlayedGroup, LastUnlockGroup;

        public List<Group> Groups;
        public List<Level> Levels;

        public string BuildSave()
        {
            StringBuilder saveText = new StringBuilder();

            // The config entry is always written first, so the string is never empty when the
            // trailing '||' is trimmed at the end.
            saveText.Append(keyConfig + ":" + LevelManager.Config.ID + "||");

            if (LastCompleteLevel != null)
                saveText.Append(keyLastCompleteLevel + ":" + LastCompleteLevel.ID + "||");
            if (LastUnlockLevel != null)
                saveText.Append(keyLastUnlockLevel + ":" + LastUnlockLevel.ID + "||");
            if (LastPlayedLevel != null)
                saveText.Append(keyLastPlayedLevel + ":" + LastPlayedLevel.ID + "||");

            if (LastCompleteGroup != null)
                saveText.Append(keyLastCompleteGroup + ":" + LastCompleteGroup.ID + "||");
            if (LastUnlockGroup != null)
                saveText.Append(keyLastUnlockGroup + ":" + LastUnlockGroup.ID + "||");
            if (LastPlayedGroup != null)
                saveText.Append(keyLastPlayedGroup + ":" + LastPlayedGroup.ID + "||");

            // An empty Levels list writes no level entry at all.
            if (Levels.Count > 0)
            {
                saveText.Append(keyLevel + ":");

                foreach (Level level in Levels)
                {
                    // Flags are written with bool's ToString, giving True or False, which
                    // bool.Parse in LoadSave reads back.
                    saveText.Append("ID=" + level.ID + ";lock="+ level.Lock + ";complete=" + level.IsComplete);

                    if (level.Variables.Count > 0)
                        saveText.Append(";variables=" + level.Variables.Select(m => string.Format( "|$|{0}|@|{1}", m.Key, m.Value)).Aggregate((m1, m2) => m1 + m2).Substring(3)); // add shift. 3 is the size of separator, that's the first
                                                                                                                                                                                                                       // part of this
                    saveText.Append("|-|");
                }

                // Drops the '|-|' after the last level and closes the entry with '||'.
                saveText.Remove(saveText.Length - 3, 3);
                saveText.Append("||");
            }
            if (Groups.Count > 0)
            {
                saveText.Append(keyGroup + ":");

                foreach (Group group in Groups)
                    saveText.Append("ID=" + group.ID + ";lock=" + group.Lock + ";complete=" + group.IsComplete + "|-|");

                saveText.Remove(saveText.Length - 3, 3);
                saveText.Append("||");
            }

            // Trims the final '||'. Example: config 'c' with one unlocked, incomplete level 'a'
            // without variables and no groups gives
            // '_config_:c||_level_:ID=a;lock=False;complete=False'.
            saveText.Remove(saveText.Length - 2, 2);

            return saveText.ToString();
        }

        public void LoadSave(string save, LevelConfig config)
        {
            // Each entry is split on ":" and only part [1] is kept, so a value containing ":" is
            // cut short. An entry with no ":" throws. A "||" right after "|@" ends an empty
            // variable value, not an entry.
            var saveData = System.Text.RegularExpressions.Regex.Split(save, @"(?<!\|@)\|\|").ToDictionary(t => t.Split(new[] { ":" }, StringSplitOptions.None)[0], t => t.Split(new[] { ":" }, StringSplitOptions.None)[1]);

            if (saveData.ContainsKey(keyLevel))
            {
                string[] levelData = saveData[keyLevel].Split(new[] { "|-|" }, StringSplitOptions.None);
                Dictionary<string, string> level = null;
                Level configLevel = null;

                foreach (string data in levelData)
                {
                    // Each item becomes a field map, e.g. 'ID=a;lock=False;complete=False' gives
                    // the keys ID, lock and complete.
                    level = data.Split(';').ToDictionary(t => t.Split('=')[0], t => t.Split('=')[1]);
                    configLevel = config.FindLevelByID(level["ID"]);
                    // A level that the config no longer holds is skipped.
                    if (configLevel == null)
                        continue;

                    // Written straight to the fields so the Lock and IsComplete setters, with
                    // their progress updates and events, do not run during loading.
                    configLevel._lock = bool.Parse(level["lock"]);
                    configLevel._isComplete = bool.Parse(level["complete"]);

                    // Variable pairs were joined with '|$|' and each key and value with '|@|',
                    // mirroring BuildSave.
                    if (level.ContainsKey("variables"))
                        configLevel.Variables = level["variables"].Split(new[] { "|$|" }, StringSplitOptions.None).ToDictionary(t => t.Split(new[] { "|@|" }, StringSplitOptions.None)[0], t => t.Split(new[] { "|@|" }, StringSplitOptions.None)[1]);

                    // Listed already by the Variables setter above, or by an earlier load.
                    if (!Levels.Contains(configLevel))
                        Levels.Add(configLevel);
                }
            }

            if (saveData.ContainsKey(keyGroup))
            {
                string[] groupData = saveData[keyGroup].Split(new[] { "|-|" }, StringSplitOptions.None);
                Dictionary<string, string> group = null;
                Group configGroup = null;

                foreach (string data in groupData)
                {
                    group = data.Split(';').ToDictionary(t => t.Split('=')[0], t => t.Split('=')[1]);
                    configGroup = config.FindGroupByID(group["ID"]);

                    // Set on the fields, as for levels, bypassing the Lock and IsComplete
                    // properties.
                    configGroup._lock = bool.Parse(group["lock"]);
                    configGroup._isComplete = bool.Parse(group["complete"]);

                    // Listed already by an earlier load, such as the local one before the cloud's.
                    if (!Groups.Contains(configGroup))
                        Groups.Add(configGroup);
                }
            }

            // Each last-level and last-group reference is resolved by ID against the config; a key
            // missing from the save leaves the current value as it was.
            if (saveData.ContainsKey(keyLastCompleteLevel))
                LastCompleteLevel = config.FindLevelByID(saveData[keyLastCompleteLevel]);
            if (saveData.ContainsKey(keyLastUnlockLevel))
                LastUnlockLevel = config.FindLevelByID(saveData[keyLastUnlockLevel]);
            if (saveData.ContainsKey(keyLastPlayedLevel))
                LastPlayedLevel = config.FindLevelByID(saveData[keyLastPlayedLevel]);

            if (saveData.ContainsKey(keyLastCompleteGroup))
                LastCompleteGroup = config.FindGroupByID(saveData[keyLastCompleteGroup]);
            if (saveData.ContainsKey(keyLastUnlockGroup))
                LastUnlockGroup = config.FindGroupByID(saveData[keyLastUnlockGroup]);
            if (saveData.ContainsKey(keyLastPlayedGroup))
                LastPlayedGroup = config.FindGroupByID(saveData[keyLastPlayedGroup]);
        }
    }
}

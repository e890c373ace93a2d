/*
 * Extension lookups over a LevelConfig's groups and their levels, scanning groups in list order
 * and levels in each group's list order. Group lookups throw UnityException when nothing matches,
 * while level-by-ID and level-by-name lookups return null. FindNextLevel starts just after a level
 * inside its own group and continues into later groups. HasNext does the same from
 * LevelManager.CurrentGroup and CurrentLevel, so it depends on that shared static state being set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALROTEC.LevelManager.Groups;
using GALROTEC.LevelManager.Levels;
using UnityEngine;

namespace GALROTEC.LevelManager
{
    public static class LevelConfigExtension
    {
        public static Group FindGroupByID(this LevelConfig config, string groupId)
        {
            var found = config.Groups.Where(g => g.ID == groupId);

            if (found.Count() == 0)
            {
                throw new UnityException("The Group ID was not found");
            }

            return found.FirstOrDefault();
        }

        /// <summary>
        /// Matches on Name, but throws the same not-found message as the ID lookup.
        /// </summary>
        public static Group FindGroupByName(this LevelConfig config, string groupName)
        {
            var found = config.Groups.Where(g => g.Name == groupName);

            if (found.Count() == 0)
            {
                throw new UnityException("The Group ID was not found");
            }

            return found.FirstOrDefault();
        }

        /// <summary>
        /// Matches by level ID, not by reference, and returns the first group containing that ID.
        /// </summary>
        public static Group FindGroup(this LevelConfig config, Level groupLevel)
        {
            Group g = null;
            foreach (Group i in config.Groups)
            {
                if (i.Levels.Any(l => l.ID == groupLevel.ID))
                {
                    g = i;
                    break;
                }
            }

            if (g == null)
            {
                throw new UnityException("The Group ID was not found");
            }

            return g;
        }

        /// <summary>
        /// Concat builds a lazy chain, so groups and levels are read when the result is enumerated,
        /// not when this returns.
        /// </summary>
        public static IEnumerable<Level> GetLevelsType(this LevelConfig config, LevelType type)
        {
            IEnumerable<Level> levels = Enumerable.Empty<Level>();

            foreach (Group g in config.Groups)
            {
                levels = levels.Concat(config.GetLevelsType(type, g));
            }

            return levels;
        }

        public static IEnumerable<Level> GetLevelsType(this LevelConfig config, LevelType type, Group levelGroup)
        {
            var levels = levelGroup.Levels.Where(l => l.Type == type);
            return levels;
        }

        /// <summary>
        /// Returns null when no group holds the ID. On duplicate IDs, the earliest group in the
        /// list wins.
        /// </summary>
        public static Level FindLevelByID(this LevelConfig config, string id)
        {
            Level l = null;
            foreach (Group g in config.Groups)
            {
                l = g.Levels.FirstOrDefault(e => e.ID == id);
                if (l != null)
                    break;
            }

            return l;
        }

        public static Level FindLevelByName(this LevelConfig config, string name)
        {
            Level l = null;
            foreach (Group g in config.Groups)
            {
                l = g.Levels.FirstOrDefault(e => e.Name == name);
                if (l != null)
                    break;
            }

            return l;
        }

        public static Level FindNextLevel(this LevelConfig config, Level level)
        {
            return config.FindNextLevel(level, null);
        }

        /// <summary>
        /// Uses level.Index as the level's position in its group's list, and a null type matches
        /// any level. Example: a level at Index 3 in a five-level group checks only index 4 there.
        /// If that does not match, the scan continues from index 0 of each later non-empty group,
        /// and returns null if nothing matches. FindGroup throws UnityException when the level is
        /// in no group.
        /// </summary>
        public static Level FindNextLevel(this LevelConfig config, Level level, LevelType? type)
        {
            Group g = null;
            Level next = null;
            try
            {
                g = config.FindGroup(level);
                int j_Start = config.Groups.LastIndexOf(g);
                int i_Start = level.Index + 1;
                Level lvl = null;


                for (int j = j_Start; j < config.Groups.Count; j++)
                {
                    if (config.Groups[j].Levels.Count > 0)
                    {
                        for (int i = i_Start; i < config.Groups[j].Levels.Count; i++)
                        {
                            lvl = config.Groups[j].Levels[i];
                            if (!type.HasValue || lvl.Type == type.Value)
                            {
                                next = lvl;
                                break;
                            }
                        }

                        if (next != null)
                            break;
                        else
                            i_Start = 0;
                    }
                }

                return next;
            }
            catch (UnityException ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// True when a level of levelType follows the current level in the current group, or
        /// appears anywhere in a later group.
        /// </summary>
        public static bool HasNext(this LevelConfig config, LevelType levelType)
        {
            bool hasNext = false;

            // In later groups CurrentLevel is not found, so the inner scan starts at their first
            // level. With no current group in the list, every group is scanned.
            for (int i = Math.Max(0, config.Groups.LastIndexOf(LevelManager.CurrentGroup)); i < config.Groups.Count; i++)
            {
                hasNext = config.HasNext(levelType, config.Groups[i]);
                if (hasNext)
                    break;
            }

            return hasNext;
        }

        public static bool HasNext(this LevelConfig config, LevelType levelType, Group group)
        {
            bool hasNext = false;

            // LastIndexOf gives -1 when CurrentLevel is not in this group, so the scan starts at
            // 0. Example: a current level at index 2 of 4 checks only index 3.
            for (int j = group.Levels.LastIndexOf(LevelManager.CurrentLevel) + 1; j < group.Levels.Count; j++)
            {
                if (group.Levels[j].Type == levelType)
                {
                    hasNext = true;
                    break;
                }
            }

            return hasNext;
        }
    }
}

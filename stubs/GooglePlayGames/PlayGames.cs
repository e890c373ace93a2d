// Stand-in for the Play Games plug-in (a sign-in and cloud service, not rebuilt here): it becomes
// the active Social platform, signs in unless a test refuses it, records achievement progress and
// keeps saved games (data and played time) in memory.
using System;
using System.Collections.Generic;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform, ILocalUser
    {
        /// <summary>Set by a test's own call to make the next sign-ins fail.</summary>
        public static bool RefuseSignIn;
        /// <summary>The progress reported for each achievement.</summary>
        public static readonly Dictionary<string, double> Achievements = new Dictionary<string, double>();
        static readonly SavedGameClient _savedGames = new SavedGameClient();
        bool _authenticated;

        public static PlayGamesPlatform Instance { get; private set; }

        /// <summary>
        /// The configuration is ignored here, unlike the plug-in, which applies it; the first call
        /// makes the one instance, and later calls keep it.
        /// </summary>
        public static void InitializeInstance(PlayGamesClientConfiguration configuration)
        {
            if (Instance == null)
                Instance = new PlayGamesPlatform();
        }

        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        internal static void Clear()
        {
            Instance = null;
            RefuseSignIn = false;
            Achievements.Clear();
            _savedGames.games.Clear();
        }

        public ILocalUser localUser { get { return this; } }
        public bool authenticated { get { return _authenticated; } }
        public ISavedGameClient SavedGame { get { return _savedGames; } }

        /// <summary>
        /// The result depends only on RefuseSignIn and is handed back before Authenticate returns,
        /// with no Play Games sign-in as on the real platform.
        /// </summary>
        public void Authenticate(Action<bool> callback)
        {
            _authenticated = !RefuseSignIn;
            callback(_authenticated);
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Achievements[achievementID] = progress;
            Console.WriteLine("[achievement] " + achievementID + ": " + progress);
            callback?.Invoke(true);
        }
    }
}

namespace GooglePlayGames.BasicApi
{
    public enum DataSource { ReadCacheOrNetwork }

    public class PlayGamesClientConfiguration
    {
        public class Builder
        {
            public Builder EnableSavedGames() { return this; }
            public PlayGamesClientConfiguration Build() { return new PlayGamesClientConfiguration(); }
        }
    }
}

namespace GooglePlayGames.BasicApi.SavedGame
{
    public enum SavedGameRequestStatus { Success }
    public enum ConflictResolutionStrategy { UseLongestPlaytime }

    public interface ISavedGameMetadata
    {
        TimeSpan TotalTimePlayed { get; }
    }

    public interface ISavedGameClient
    {
        void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy, Action<SavedGameRequestStatus, ISavedGameMetadata> completedCallback);
        void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback);
        void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData, Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
    }

    public class SavedGameMetadataUpdate
    {
        internal TimeSpan playedTime;

        public class Builder
        {
            readonly SavedGameMetadataUpdate _update = new SavedGameMetadataUpdate();

            public Builder WithUpdatedPlayedTime(TimeSpan newPlayedTime)
            {
                _update.playedTime = newPlayedTime;
                return this;
            }

            /// <summary>
            /// The description is dropped; only the played time is kept.
            /// </summary>
            public Builder WithUpdatedDescription(string description) { return this; }
            public SavedGameMetadataUpdate Build() { return _update; }
        }
    }

    class SavedGame : ISavedGameMetadata
    {
        internal byte[] data = new byte[0];

        public TimeSpan TotalTimePlayed { get; internal set; }
    }

    class SavedGameClient : ISavedGameClient
    {
        internal readonly Dictionary<string, SavedGame> games = new Dictionary<string, SavedGame>();

        /// <summary>
        /// The data source and conflict strategy are ignored: a missing name becomes an empty save
        /// with zero played time, and the status is always Success, with no network or conflict as
        /// in the real client.
        /// </summary>
        public void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy, Action<SavedGameRequestStatus, ISavedGameMetadata> completedCallback)
        {
            if (!games.ContainsKey(filename))
                games[filename] = new SavedGame();
            completedCallback(SavedGameRequestStatus.Success, games[filename]);
        }

        public void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback)
        {
            completedCallback(SavedGameRequestStatus.Success, ((SavedGame)metadata).data);
        }

        public void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData, Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
        {
            SavedGame game = (SavedGame)metadata;
            game.data = updatedBinaryData;
            game.TotalTimePlayed = updateForMetadata.playedTime;
            callback(SavedGameRequestStatus.Success, game);
        }
    }
}

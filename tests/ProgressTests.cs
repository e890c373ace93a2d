/*
 * Checks several parts of the progress and config code. Progress is saved and loaded through
 * SaveManager and the cloud saved game. A failed sign-in offers a retry dialog. LevelConfig can
 * add, remove and find levels. Its unlock rules are switched by setting private fields through
 * reflection. Turning one config on turns the others off. Reusing one prefs file across
 * Play.ToMenu calls stands in for a restart of the game, while Play.Start with no file begins with
 * empty prefs.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using GALROTEC.LevelManager;
using GALROTEC.LevelManager.Groups;
using GALROTEC.LevelManager.Levels;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using UnityEngine;
using Xunit;

public class ProgressTests
{
    /// <summary>
    /// Name of the SaveManager variable that holds the serialized level progress.
    /// </summary>
    const string ProgressKey = "__LevelManagerData__:main";

    [Fact]
    public void ProgressLastsToTheNextStartAndLoadThenSaveGivesTheSameText()
    {
        string prefs = Play.NewPrefs();
        Play.ToMenu(prefs);
        Play.Level("1-2");
        Play.Do("tap 1 1", "tap 2 1", "tap 2 1");

        // Starting again with the same prefs file must bring back 1-2's completion, its stars and
        // the unlock of 2-1.
        Play.ToMenu(prefs);
        Assert.True(Play.Find("1-2").IsComplete);
        Assert.Equal("3", Play.Find("1-2").GetVariable("Stars"));
        Assert.False(Play.Find("2-1").Lock);

        string saved = SaveManager.Instance.GetVariable(ProgressKey);
        // Loading and then saving again must reproduce the stored text exactly.
        LevelManager.LevelProgress.Load();
        LevelManager.LevelProgress.Save();
        Assert.Equal(saved, SaveManager.Instance.GetVariable(ProgressKey));

        // A level the config no longer holds is skipped; an empty variable value loads as empty.
        SaveManager.Instance.SaveVariable("_config_:main||_level_:ID=gone;lock=False;complete=True|-|ID=level-1-1;lock=False;complete=False;variables=Note|@||$|Stars|@|1", ProgressKey);
        // The saved ID level-1-1 belongs to level 2-1, as the checks below read from there. In the
        // value, |@| joins a name to its value and |$| separates variables, so Note loads empty
        // and Stars loads 1.
        LevelManager.LevelProgress.Load();
        Assert.Equal("", Play.Find("2-1").GetVariable("Note"));
        Assert.Equal("1", Play.Find("2-1").GetVariable("Stars"));
    }

    [Fact]
    public void SignInLoadsTheLongerPlayedCloudSaveAndCommitWritesToTheCloud()
    {
        Play.ToMenu();
        Play.Find("1-1").AddVariable("Stars", "3");
        Play.Find("1-1").IsComplete = true;
        LevelManager.LevelProgress.Save();
        // Commit pushes the saved data to the cloud, and it is then read back as bytes to check
        // that 1-1's completion is there.
        SaveManager.Instance.Commit();
        byte[] cloud = null;
        PlayGamesPlatform.Instance.SavedGame.OpenWithAutomaticConflictResolution("save", DataSource.ReadCacheOrNetwork, ConflictResolutionStrategy.UseLongestPlaytime,
            (status, game) => PlayGamesPlatform.Instance.SavedGame.ReadBinaryData(game, (readStatus, data) => cloud = data));
        Assert.Contains("ID=level-0-1;lock=False;complete=True", Encoding.UTF8.GetString(cloud));

        // A fresh start with empty prefs; the cloud save is rewritten with one hour of play time,
        // so it wins under UseLongestPlaytime when the splash signs in.
        Play.Start();
        PlayGamesPlatform.InitializeInstance(new PlayGamesClientConfiguration.Builder().Build());
        ISavedGameClient client = PlayGamesPlatform.Instance.SavedGame;
        client.OpenWithAutomaticConflictResolution("save", DataSource.ReadCacheOrNetwork, ConflictResolutionStrategy.UseLongestPlaytime,
            (status, game) => client.CommitUpdate(game, new SavedGameMetadataUpdate.Builder().WithUpdatedPlayedTime(TimeSpan.FromHours(1)).Build(), cloud, (s, g) => { }));
        Player.Run(15);

        // After 15 seconds of start-up, 1-1's progress comes from the cloud, since the new prefs
        // file held none.
        Assert.True(Play.Find("1-1").IsComplete);
        Assert.Equal("3", Play.Find("1-1").GetVariable("Stars"));
    }

    [Fact]
    public void FailedSignInOffersARetry()
    {
        Play.Start();
        // With sign-in refused, start-up leaves the game service and cloud off and opens a failure
        // dialog.
        PlayGamesPlatform.RefuseSignIn = true;
        Player.Run(15);
        Assert.False(GameService.IsGameServiceEnabled());
        Assert.False(GameService.Service.CloudInitialized());
        Assert.Contains("[dialog] Sign-in failed", Play.Output.ToString());

        PlayGamesPlatform.RefuseSignIn = false;
        // Answering the dialog with the primary button retries sign-in, which now succeeds and
        // closes the dialog.
        MobileNativeDialog.Open.Answer(MNDialogResult.PRIMARY_BTN_TAPPED);
        Assert.True(GameService.IsGameServiceEnabled());
        Assert.Null(MobileNativeDialog.Open);
    }

    [Fact]
    public void LevelConfigAddsRemovesAndFindsLevels()
    {
        Play.ToMenu();
        LevelConfig config = LevelManager.Config;
        Level level = Play.Find("2-1");

        // Adding a level already present makes FindFirstForScene report more than one match.
        config.AddLevel(level);
        bool hasMany;
        Assert.Same(level, config.FindFirstForScene("2-1", out hasMany));
        Assert.True(hasMany);
        // Removing one copy leaves the level in world-2, and adding it there again only logs that
        // it already exists.
        config.RemoveLevel(level);
        Assert.Same(config.FindGroupByID("world-2"), config.FindGroup(level));
        config.AddLevel(level, config.FindGroupByID("world-2"));
        Assert.Contains("already exist", Play.Output.ToString());

        Assert.Null(config.FindLevelByID("nowhere"));
        // A missing ID gives null from FindLevelByID, but a missing name makes FindGroupByName
        // throw.
        Assert.Throws<UnityException>(() => config.FindGroupByName("nowhere"));
        LevelManager.CurrentGroup = null;
        Assert.True(config.HasNext(LevelType.LEVEL));
        Assert.Equal("2-1", config.FindNextLevel(Play.Find("1-2"), LevelType.LEVEL).Name);
        // Six levels are of type LEVEL.
        Assert.Equal(6, config.GetLevelsType(LevelType.LEVEL).Count());

        // LoadLevel switches the scene to Game at once and sets the current group to World 3.
        // Since 3-2 is the last level, no next level remains.
        LevelManager.Instance.LoadLevel(Play.Find("3-2"));
        Assert.Equal("Game", Play.Scene);
        Assert.Equal("World 3", LevelManager.CurrentGroup.Name);
        Assert.False(config.HasNext(LevelType.LEVEL));
    }

    [Fact]
    public void UnlockRulesFollowTheBehaviourAndTheTypeMask()
    {
        Play.ToMenu();
        LevelConfig config = LevelManager.Config;
        FieldInfo behaviour = typeof(LevelConfig).GetField("_levelBehaviour", BindingFlags.Instance | BindingFlags.NonPublic);
        FieldInfo mask = typeof(LevelConfig).GetField("_behaviourType", BindingFlags.Instance | BindingFlags.NonPublic);

        // Under the default rule, unlocking 1-2 leaves 2-1 locked, and completing 1-2 opens it.
        Play.Find("1-2").Lock = false;
        Assert.True(Play.Find("2-1").Lock);
        Play.Find("1-2").IsComplete = true;
        Assert.False(Play.Find("2-1").Lock);

        // With ON_BEFORE_UNLOCK, unlocking 2-2 opens 3-1 at once and records it as the last
        // unlocked level.
        behaviour.SetValue(config, LevelConfig.UnlockNextBehaviour.ON_BEFORE_UNLOCK);
        Play.Find("2-2").Lock = false;
        Assert.False(Play.Find("3-1").Lock);
        Assert.Equal("3-1", LevelManager.LevelProgress.ConfigData.LastUnlockLevel.Name);
        // Groups follow their own rule, ON_BEFORE_COMPLETE, then ON_BEFORE_UNLOCK.
        Group world2 = config.FindGroupByID("world-2"), world3 = config.FindGroupByID("world-3");
        world2.Lock = false;
        Assert.True(world3.Lock);
        world2.IsComplete = true;
        Assert.False(world3.Lock);
        world3.Lock = true;
        typeof(LevelConfig).GetField("_groupBehaviour", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(config, LevelConfig.UnlockNextBehaviour.ON_BEFORE_UNLOCK);
        world2.Lock = false;
        Assert.False(world3.Lock);

        // The mask now holds only the SCENE bit, so LEVEL-type levels no longer unlock the next
        // one: 3-2 stays locked.
        mask.SetValue(config, 1 << (int)LevelType.SCENE);
        Play.Find("3-1").Lock = false;
        Assert.True(Play.Find("3-2").Lock);
    }

    [Fact]
    public void TurningOneConfigOnTurnsTheOthersOff()
    {
        // A second config marked active is written next to the main one, and Player.Reset loads
        // both.
        string other = Path.Combine(AppContext.BaseDirectory, "Resources", "LevelConfiguration", "Other.json");
        File.WriteAllText(other, "{ \"ID\": \"other\", \"_isActive\": true, \"_groups\": [] }");
        try
        {
            Player.Reset();
            LevelConfig[] configs = Resources.LoadAll<LevelConfig>("LevelConfiguration");
            LevelConfig main = configs.Single(c => c.ID == "main");
            main.IsActive = true;
            Assert.False(configs.Single(c => c.ID == "other").IsActive);
            Assert.Equal("main", LevelConfig.FindActive().ID);
            // FindActive returns the main config by ID but as a different instance.
            Assert.NotSame(main, LevelConfig.FindActive());

            main.IsActive = false;
            Assert.Null(LevelConfig.FindActive());
        }
        finally
        {
            // The file is removed and the engine reset in all cases, so later tests see only the
            // main config.
            File.Delete(other);
            Player.Reset();
        }
    }
}

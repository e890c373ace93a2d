/*
 * Drives the level-select screen through Play's commands and checks four things: the world buttons
 * and their pop-ups, the level buttons with their stars and locks, which buttons load a level, and
 * the bonus world's star threshold. Each test starts from a fresh menu with a new prefs file.
 * Progress is set on the config before "click Play" builds the buttons. Each check then finds the
 * scene object by name and reads it.
 */
using System.Linq;
using GALROTEC.LevelManager;
using GALROTEC.LevelManager.UI.Components;
using GALROTEC.LevelManager.UI.Layout;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelSelectTests
{
    [Fact]
    public void WorldMapOpensAWorldsPopUpAndAPlayersScrollHidesIt()
    {
        Play.ToMenu();
        Play.Do("click Play");
        // In fresh progress World 2 is shut: its button is disabled and its second child is
        // inactive, while the same child of World 1 is active.
        GameObject world2 = GameObject.Find("World 2");
        Assert.False(world2.GetComponent<Button>().enabled);
        Assert.False(world2.transform.GetChild(1).gameObject.activeSelf);
        Assert.True(GameObject.Find("World 1").transform.GetChild(1).gameObject.activeSelf);

        // Clicking the disabled World 2 opens nothing, so Play.Text returns null because no
        // PopUpText object exists.
        Play.Do("click World 2");
        Assert.Null(Play.Text("PopUpText"));
        // Calling StartButtonClick(1) directly opens the pop-up at index 1, which the next check
        // shows is World 2's text, so only the button's disabled state stopped the click.
        Object.FindObjectOfType<TimeLineUI>().StartButtonClick(1);
        Assert.Equal("World 2: drag the tiles into place.", Play.Text("PopUpText"));

        ScrollRect scroll = Object.FindObjectOfType<ScrollRect>();
        // Single throws unless exactly one button holds level 1-2, the last open level in fresh
        // progress.
        Transform lastUnlocked = Object.FindObjectsOfType<LevelButton>().Single(b => b.Level.Name == "1-2").transform;
        // Scrolling away first means the position check below can only pass if opening World 1
        // scrolls back to its last open level.
        Play.Do("scroll 0 300", "click World 1");
        Assert.Equal("World 1: turn the tiles until every link meets.", Play.Text("PopUpText"));
        Assert.Equal(scroll.transform.position.y, lastUnlocked.position.y, 1);
        Assert.True(GameObject.Find("World 1").GetComponent<Animator>().GetBool("In"));

        // After a one-second wait, a player's own scroll closes the pop-up, so its text object is
        // gone.
        Play.Do("wait 1", "scroll 0 50");
        Assert.Null(Play.Text("PopUpText"));
    }

    [Fact]
    public void LevelButtonsShowProgressAndOnlyAnOpenLevelLoads()
    {
        Play.ToMenu();
        Play.Find("1-1").AddVariable("Stars", "2");
        Play.Find("1-1").IsComplete = true;
        Play.Do("click Play");

        LevelButtonStarts[] buttons = Object.FindObjectsOfType<LevelButtonStarts>();
        // The indexes below rely on the order FindObjectsOfType returns, which here matches level
        // numbers 1 to 6.
        Assert.Equal(new[] { "1", "2", "3", "4", "5", "6" }, buttons.Select(b => b.LevelNumberPosition.GetComponentInChildren<Text>().text));
        Assert.True(buttons[0].CompleteImage.activeSelf);
        // Two stars light the first two of the three star objects.
        Assert.Equal(new[] { true, true, false }, buttons[0].Stars.Select(s => s.activeSelf));
        // SetLevel with nulls leaves the button's level at 1-1.
        buttons[0].SetLevel(null, null);
        Assert.Equal("1-1", buttons[0].Level.Name);
        // Completing 1-1 opens the second button while the third stays locked.
        Assert.False(buttons[1].LockImage.activeSelf);
        Assert.True(buttons[2].LockImage.activeSelf);
        Assert.Equal(Object.FindObjectOfType<ScrollRect>().transform.position.y, buttons[1].transform.position.y, 1);

        // Clicking a locked button only logs the refusal; the scene does not change.
        Play.Do("click " + buttons[2].name);
        Assert.Contains("Scroll: locked", Play.Output.ToString());
        Assert.Equal("Level Select", Play.Scene);

        // Rebuilding the layout must not add buttons: six remain after 0.1 s.
        Object.FindObjectOfType<FreeLayout>().Build();
        Player.Run(0.1f);
        Assert.Equal(6, Object.FindObjectsOfType<LevelButtonStarts>().Length);

        Play.Do("click " + Object.FindObjectsOfType<LevelButtonStarts>()[1].name);
        Assert.Equal("Game", Play.Scene);
        Assert.Equal("1-2", LevelManager.CurrentLevel.Name);
    }

    [Fact]
    public void BonusWorldLoadsOnlyPastItsMinimumStars()
    {
        Play.ToMenu();
        Play.Find("1-1").AddVariable("Stars", "3");
        Play.Find("1-2").AddVariable("Stars", "3");
        Play.Find("2-1").AddVariable("Stars", "2");
        // The stars set total 3 + 3 + 2 = 8, which keeps the bonus world shut; the extra star on
        // 2-2 makes 9 and loads its first level, 3-1.
        Play.Do("click Play", "click BonusWorld");
        Assert.Equal("Level Select", Play.Scene);

        Play.Find("2-2").AddVariable("Stars", "1");
        Play.Do("click BonusWorld");
        Assert.Equal("Game", Play.Scene);
        Assert.Equal("3-1", LevelManager.CurrentLevel.Name);
    }
}

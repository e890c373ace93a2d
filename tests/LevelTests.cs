/*
 * Plays levels through Play's text commands and checks the grid's tiles, the move counter, the end
 * messages, saved stars, the order from level to level, and the pause and tutorial screens. For
 * each tile the checks read its side values, position and angle. Each test starts from a fresh
 * menu and loads a level by name. Play.Tile throws unless exactly one Square sits at the given
 * line and column. Play.Sides joins that tile's side values with spaces, so expected sides are
 * written as strings such as "0 0 1 3".
 */
using System.Linq;
using GALROTEC.LevelManager;
using GooglePlayGames;
using UnityEngine;
using Xunit;

public class LevelTests
{
    /// <summary>
    /// Expected position of a tile's parent when it rests in a cell: the cell position from
    /// Host.Cell, moved one unit along negative z.
    /// </summary>
    static Vector3 CellFront(int line, int column)
    {
        return (Vector3)Host.Cell(line, column) - Vector3.forward;
    }

    [Fact]
    public void LevelLoadsItsTilesBackgroundMusicNumberAndMoves()
    {
        Play.ToMenu();
        Play.Level("2-2");

        // Level 2-2 shows as number 4 and starts with 11 moves.
        Assert.Equal("4", Play.Text("Level"));
        Assert.Equal("11", Play.Text("MovesText"));
        Assert.Equal("Fase2", GameObject.Find("Background").GetComponent<UnityEngine.UI.Image>().sprite.name);
        Assert.Equal("Musica2", GameManager.Instance.GetComponent<AudioSource>().clip.name);
        Assert.Equal(3, Object.FindObjectsOfType<Square>().Length);
        Assert.Equal("0 0 1 3", Play.Sides(2, 3));
        Assert.Equal(CellFront(2, 3), Play.Tile(2, 3).transform.parent.position);
        Assert.Null(GameObject.Find("Tutorial_1_1(Clone)"));
    }

    [Theory]
    [InlineData("1-2", "tap 2 2", 2, 2, "1 0 0 0", 270)]
    [InlineData("1-2", "tap 1 1", 1, 1, "0 0 2 0", 180)]
    [InlineData("1-2", "tap 2 1", 2, 1, "1 0 0 2", 270)]
    [InlineData("2-1", "drag 3 0 1 3", 1, 3, "0 0 0 2", 0)]
    [InlineData("2-2", "drag 2 3 1 2", 1, 2, "0 0 1 3", 0)]
    [InlineData("3-1", "drag 0 0 0 1", 0, 1, "0 0 2 0", 0)]
    [InlineData("2-1", "drag 2 2 1 2", 1, 2, "1 2 0 0", 0)]
    [InlineData("3-1", "flick 3 1 up", 0, 1, "2 0 0 0", 0)]
    public void EachTileKindMakesItsMoveAndSpendsAMove(string level, string command, int line, int column, string sides, float angle)
    {
        Play.ToMenu();
        Play.Level(level);
        // The count is read before the command so that exactly one spent move can be checked.
        int moves = int.Parse(Play.Text("MovesText"));

        Play.Do(command);
        Assert.Equal(sides, Play.Sides(line, column));
        Assert.Equal(CellFront(line, column), Play.Tile(line, column).transform.parent.position);
        // eulerAngles.z lies in 0 to 360, so one tap from 0 reads 270; the comparison holds to one
        // decimal place.
        Assert.Equal(angle, Play.Tile(line, column).transform.parent.eulerAngles.z, 1);
        Assert.Equal(moves - 1, int.Parse(Play.Text("MovesText")));
    }

    [Fact]
    public void ProblemTileTurnsBackAfterItsCountdownUnlessItIsRight()
    {
        Play.ToMenu();
        Play.Level("3-2");
        // The first tap on the problem tile turns it to 270 and starts a timer showing 5.
        Play.Do("tap 1 2");
        Assert.Equal(270, Play.Tile(1, 2).transform.parent.eulerAngles.z, 1);
        Assert.Equal("5", Play.Text("Timer(Clone)"));

        // A second tap and a six-second wait let the countdown run out, and the tile turns back to
        // angle 0 with sides 0 2 3 0; the two taps leave 8 moves.
        Play.Do("tap 1 2", "wait 6");
        Assert.Equal(0, Play.Tile(1, 2).transform.parent.eulerAngles.z, 1);
        Assert.Equal("0 2 3 0", Play.Sides(1, 2));
        Assert.Equal("8", Play.Text("MovesText"));

        Play.Level("3-2");
        // With the problem tile turned into its right place the grid solves, the timer text clears
        // and the win message replaces the countdown.
        Play.Do("tap 1 1", "tap 2 2", "tap 1 2", "wait 1");
        Assert.Equal(string.Empty, Play.Text("Timer(Clone)"));
        Assert.Equal("Perfect! Three stars.", Play.Text("Message"));
    }

    [Fact]
    public void MovingOntoATakenCellIsRefusedAndEmptyCellsAndEdgesCountAsNoLinks()
    {
        Play.ToMenu();
        Play.Level("2-1");
        Grid grid = Object.FindObjectOfType<Grid>();
        Square draggable = Play.Tile(3, 0);

        // The drag onto the taken cell 2,2 is refused: the same tile stays at 3,0 in its old
        // position and the counter reads 10.
        Play.Do("drag 3 0 2 2");
        Assert.Same(draggable, Play.Tile(3, 0));
        Assert.Equal(CellFront(3, 0), draggable.transform.parent.position);
        Assert.Equal("10", Play.Text("MovesText"));
        // ChangeSquareCell also returns false when asked to move the tile to its own cell.
        Assert.False(grid.ChangeSquareCell(draggable, GameObject.Find("Cell 3-0").transform));

        // The tile at 0,2 fails its check until the tile from 2,2 is dragged to 1,2; the whole
        // grid is still unsolved afterwards.
        Assert.False(grid.CheckSquare(Play.Tile(0, 2)));
        Play.Do("drag 2 2 1 2");
        Assert.True(grid.CheckSquare(Play.Tile(0, 2)));
        Assert.False(grid.CheckGrid());
    }

    [Fact]
    public void SolvedGridWinsStarsThatAreSavedAndUnlocksTheNextLevel()
    {
        Play.ToMenu();
        Play.Level("1-2");
        // The three taps solve 1-2 and spawn particle effects at once; the results show after the
        // two-second wait.
        Play.Do("tap 1 1", "tap 2 1", "tap 2 1");
        Assert.NotEmpty(Object.FindObjectsOfType<CFX_AutoDestructShuriken>());

        Play.Do("wait 2");
        Assert.Equal("Perfect! Three stars.", Play.Text("Message"));
        Assert.True(GameObject.Find("Star 3").GetComponent<Animator>().GetBool("start"));
        Assert.Contains("SFX_Manager: star3", Play.Output.ToString());
        Assert.Equal("3", Play.Find("1-2").GetVariable("Stars"));
        Assert.True(Play.Find("1-2").IsComplete);
        Assert.False(Play.Find("2-1").Lock);
        // Progress is written to the prefs key _saveData as fields joined by ';', and the Stars
        // variable is joined to its value by |@|.
        Assert.Contains("ID=level-0-2;lock=False;complete=True;variables=Stars|@|3", PlayerPrefs.GetString("_saveData"));
        Assert.Equal(100, PlayGamesPlatform.Achievements["LevelComplete"]);
    }

    [Fact]
    public void AReplayWithFewerStarsKeepsTheHigherCount()
    {
        Play.ToMenu();
        Play.Find("1-2").AddVariable("Stars", "2");
        Play.Level("1-2");
        // Four taps on 2,2 make a full turn and spend four moves before the three solving taps.
        // The win earns one star, and the stored 2 is kept.
        Play.Do("tap 2 2", "tap 2 2", "tap 2 2", "tap 2 2", "tap 1 1", "tap 2 1", "tap 2 1");

        Assert.Equal("Linked! One star.", Play.Text("Message"));
        Assert.Equal("2", Play.Find("1-2").GetVariable("Stars"));
    }

    [Fact]
    public void RunningOutOfMovesLoses()
    {
        Play.ToMenu();
        Play.Level("1-2");
        // Eleven taps on 2,2 never solve the level and use up its moves.
        for (int i = 0; i < 11; i++)
            Play.Do("tap 2 2");

        Assert.Equal("Out of moves. Try again!", Play.Text("Message"));
        // A loss shows no Next button and saves no stars.
        Assert.Null(GameObject.Find("Next"));
        Assert.Contains("SFX_Manager: lose", Play.Output.ToString());
        Assert.Null(Play.Find("1-2").GetVariable("Stars"));
    }

    [Fact]
    public void NextGoesOnWithinAWorldThenToLevelSelectAndAfterTheLastLevelToEnd()
    {
        Play.ToMenu();
        Play.Level("1-1");
        // The tutorial on 1-1 must be dismissed before the taps count. Next stays inside world 1
        // and loads 1-2.
        Play.Do("click TutorialOk", "tap 0 1", "tap 0 1", "click Next", "wait 1");
        Assert.Equal("1-2", LevelManager.CurrentLevel.Name);

        // 1-2 is the last level of world 1, so Next returns to Level Select, completes world-1,
        // opens world-2 and saves unlockWorld as 2.
        Play.Do("tap 1 1", "tap 2 1", "tap 2 1", "click Next");
        Assert.Equal("Level Select", Play.Scene);
        Assert.True(LevelManager.Config.FindGroupByID("world-1").IsComplete);
        Assert.False(LevelManager.Config.FindGroupByID("world-2").Lock);
        Assert.Equal("2", SaveManager.Instance.GetVariable("unlockWorld"));

        // 3-2 is the last level, so Next goes to the End scene, which returns to Level Select
        // after 5 seconds.
        Play.Level("3-2");
        Play.Do("tap 1 1", "tap 2 2", "tap 1 2", "click Next");
        Assert.Equal("End", Play.Scene);
        Play.Do("wait 5");
        Assert.Equal("Level Select", Play.Scene);
    }

    [Fact]
    public void PauseHoldsTheTilesAndTheScreenReloadsOrLeaves()
    {
        Play.ToMenu();
        Play.Level("2-1");
        // While paused the drag is ignored, and the tile keeps its sides at 3,0.
        Play.Do("click Pause", "drag 3 0 1 3");
        Assert.True(Object.FindObjectOfType<PauseScreen>().IsPaused);
        Assert.Equal("0 0 0 2", Play.Sides(3, 0));

        Play.Do("click Pause", "drag 3 0 1 3");
        Assert.Equal("0 0 0 2", Play.Sides(1, 3));
        // Reload restarts the level, so the dragged tile is back at 3,0.
        Play.Do("click Reload");
        Assert.Equal("0 0 0 2", Play.Sides(3, 0));
        Play.Do("click Menu");
        Assert.Equal("Menu", Play.Scene);

        Play.Level("2-1");
        // Pressing escape during a level goes to Level Select.
        Play.Do("key escape");
        Assert.Equal("Level Select", Play.Scene);
    }

    [Fact]
    public void TutorialBlocksTheTilesUntilItsButtonIsPressed()
    {
        Play.ToMenu();
        Play.Level("1-1");
        Assert.StartsWith("Tap a tile to turn it.", Play.Text("Tutorial_1_1(Clone)"));

        // While the tutorial shows, the tap leaves the tile's sides unchanged at 0 0 0 1.
        Play.Do("tap 0 1");
        Assert.Equal("0 0 0 1", Play.Sides(0, 1));
        Play.Do("click TutorialOk", "tap 0 1");
        Assert.Equal("1 0 0 0", Play.Sides(0, 1));
        Assert.Null(GameObject.Find("Tutorial_1_1(Clone)"));
    }
}

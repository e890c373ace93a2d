/*
 * Runs one puzzle level. Start reads world and level numbers from the current level's args, and at
 * the end of the frame InitializeLevel loads the level, its music, background and optional
 * tutorial, sets the move budget and subscribes to every square. Each square interaction counts
 * down moves and checks the grid, ending either in OnLevelFinish, which scores stars and saves
 * progress, or in OnLevelLose. _currentMoves is the state shared by interaction, scoring and
 * losing. Releasing Escape and the public navigation methods leave the scene through the level
 * manager.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;
using GALROTEC.LevelManager;
using GALROTEC.LevelManager.Levels;


public class GameLevelManager : MonoBehaviour
{
    private GameLevel _currentLevel;
    /// <summary>
    /// Moves left: starts at the level's Moves plus 8, drops on each non-winning interaction, and
    /// decides the star count.
    /// </summary>
    private int _currentMoves;
    private int _defaultMoves;

    public GameObject LinkParticle;

	public Text LevelUI;
	public MovesGUI MovesUI;
    public Toggle AudioButton;
    public Grid GameGrid;
    public Image Background;
    private bool _isFinished;

    public VictoryWindow VictoryWindow;

    public RectTransform UICanvas;

	public GameObject sfxManager;
    public TouchScript.Layers.CameraLayer2D Camera2D;
    // Use this for initialization
	void Start()
	{
        // Args must hold at least two dash-separated integers, so 2-5 gives world 2 and level 5;
        // otherwise the parse or the index access in WaitGridReady throws.
        var actualLevelArgs = LevelManager.CurrentLevel.Args.Split('-');
		AudioButton.isOn = GameManager.IsAudioEnabled;
        StartCoroutine(this.WaitGridReady(actualLevelArgs));
	}

    private IEnumerator WaitGridReady(string[] levelProperties)
    {
        // Defers initialization to the end of the current frame.
        yield return new WaitForEndOfFrame();
        this.InitializeLevel(int.Parse(levelProperties[0]), int.Parse(levelProperties[1]));
    }

    /// <summary>
    /// True from an Escape press until its release; the release, not the press, triggers leaving.
    /// </summary>
    bool wait;
    void Update() {
        if (!wait)
            wait = Input.GetKeyDown(KeyCode.Escape);

        if (wait) {
            if (!Input.GetKey(KeyCode.Escape)) {
                wait = false;
                // Leaves to a level with a fixed ID in the active config.
                LoadLevel("faf0cd70-c382-472e-a7de-cfef16e33048");
            }
        }
    }

    public void InitializeLevel(int world, int level)
    {
        this._currentLevel = LevelUtil.LoadLevel(world, level);

        var levelProperties = LevelUtil.LoadLevelProperties(world, level, this._currentLevel.HasTutorial);

        GameManager.ChangeAudio(levelProperties.Music);

        // Builds a sprite over the whole texture with a centred pivot and the current sprite's
        // pixels per unit, so Background must already have a sprite.
        this.Background.sprite = Sprite.Create(levelProperties.Background,
            new Rect(0, 0, levelProperties.Background.width, levelProperties.Background.height),
                new Vector2(0.5f, 0.5f), this.Background.sprite.pixelsPerUnit);

        // Camera2D stays disabled until the first Button in the tutorial's hierarchy is clicked.
        if (this._currentLevel.HasTutorial)
        {
            var obj = GameObject.Instantiate(levelProperties.Tutorial);
            // worldPositionStays false keeps the prefab's layout values relative to the canvas.
            obj.GetComponent<RectTransform>().SetParent(this.UICanvas, false);

            obj.GetComponentInChildren<Button>().onClick.AddListener(delegate
            {
                this.Camera2D.enabled = true;
            });

            this.Camera2D.enabled = false;
        }

        int levelNumber = 0;
        // The displayed number is the count of levels in all earlier groups plus the one-based
        // index, minus 4: earlier groups of 10 and 12 levels with index 5 give 22 + 6 - 4 = 24.
        for (int i = 0; i < LevelManager.CurrentGroup.Index; i++)
        {
            levelNumber += LevelManager.Config.Groups[i].Levels.Count;
        }
        levelNumber += LevelManager.CurrentLevel.Index + 1 - 4;
		this.LevelUI.text = levelNumber.ToString();
        // The budget is the level's Moves plus 8, so 3 becomes 11.
        this._currentMoves = _currentLevel.Moves + 8;
        this._defaultMoves = this._currentMoves;
		MovesUI.Initialize(this._currentMoves);

        var squareList = this.GameGrid.Initialize(_currentLevel);

        foreach (var square in squareList)
        {
            // Each square reports back through OnSquareInteraction when an interaction finishes.
            square.OnInteractionFinish += OnSquareInteraction;
        }
    }

    private void CalculatePoints()
    {
        var numberOfStars = 1;

        // Stars come from moves left: up to 6 gives 1, 7 or 8 gives 2, and more gives 3 plus the
        // MaxMoves event when the game service is on. A level with Moves 3 starts at 11, so at
        // most two non-winning moves still earn three stars.
        if (_currentMoves <= 6)
            numberOfStars = 1;
        else if (_currentMoves <= 8)
            numberOfStars = 2;
        else
        {
            numberOfStars = 3;
            if (GameService.IsGameServiceEnabled() && _currentMoves > 8)
            {
                AchievementSystem.AchievementManager.DispatchEvent("MaxMoves");
            }
        }

        // The window shows the earned stars even when the saved record is higher.
        this.VictoryWindow.Show(numberOfStars);

        var currentLevelData = LevelManager.CurrentLevel;

        if (currentLevelData.Variables.ContainsKey("Stars"))
        {
            var savedNumberOfStars = int.Parse(currentLevelData.Variables["Stars"]);

            // A lower score keeps the saved one and skips StarComplete; an equal or higher score
            // is stored as a string.
            if (numberOfStars < savedNumberOfStars)
                return;
        }

        currentLevelData.AddVariable("Stars", numberOfStars.ToString());

        if (GameService.IsGameServiceEnabled())
        {
            AchievementSystem.AchievementManager.DispatchEvent("StarComplete");
        }
    }

    protected void OnLevelFinish()
    {
        // Input goes off first. Stars are computed before Save so the new Stars variable is part
        // of the saved progress, and Commit follows Save.
        this.Camera2D.enabled = false;
        _isFinished = true;
        this.CalculatePoints();
        LevelManager.CurrentLevel.IsComplete = true;
		LevelManager.LevelProgress.Save();
		SaveManager.Instance.Commit();

        if (GameService.IsGameServiceEnabled())
        {
            AchievementSystem.AchievementManager.DispatchEvent("LevelComplete");
        }
    }

    private void OnLevelLose()
    {
        this.Camera2D.enabled = false;
        // Reuses the victory window with zero stars for a loss.
        this.VictoryWindow.Show(0);
        _isFinished = true;
		sfxManager .GetComponent<SFXManager>().PlaySFX (10);
    }

    public void LoadNextLevel()
    {
        // Commits pending saves before the next scene is chosen.
        SaveManager.Instance.Commit();

        if (LevelManager.Config.HasNext( LevelType.LEVEL ) ) {
            Level levelTmp = LevelManager.Config.FindNextLevel( LevelManager.CurrentLevel, LevelType.LEVEL );
            // A next level with a lower Index than the current one is taken to start another
            // group: the current group is marked complete, the next level's group is unlocked, its
            // index is saved as unlockWorld, and the level select is loaded instead.
            if (levelTmp.Index < LevelManager.CurrentLevel.Index) {
                LevelManager.CurrentGroup.IsComplete = true;
                LevelManager.Config.FindGroup (levelTmp).Lock = false;
                LevelManager.LevelProgress.Save();
                SaveManager.Instance.SaveVariable(LevelManager.Config.FindGroup(levelTmp).Index.ToString(), "unlockWorld");
                SaveManager.Instance.Commit();

                LevelManager.Instance.LoadLevelAsync (LevelManager.Config.FindLevelByName("Level Select"));
            } else {
                LevelManager.Instance.LoadLevelAsync(levelTmp);
            }
        } else {
			// With no next level of type LEVEL, unlockWorld is set to 200, the group is marked
			// complete, progress is saved, and a level with a fixed ID is loaded.
			SaveManager.Instance.SaveVariable("200", "unlockWorld");
            LevelManager.CurrentGroup.IsComplete = true;
			LevelManager.LevelProgress.Save();
			SaveManager.Instance.Commit();
            LevelManager.Instance.LoadLevelAsync(LevelManager.Config.FindLevelByID("5d79e546-1fd9-456a-a532-2ddeab030980"));
        }
    }

    public void RealoadLevel()
    {
        LevelManager.Instance.LoadLevelAsync(LevelManager.CurrentLevel);
    }

    public void LoadLevel(string LevelID) {
        LevelManager.Instance.LoadLevelAsync(LevelManager.Config.FindLevelByID(LevelID));
    }

    public void ToogleAudio()
    {
        GameManager.ChangeAudioEnabled(this.AudioButton.isOn);
    }

    public void OnSquareInteraction(Square square)
    {
        // The displayed counter drops on every interaction, including the winning one;
        // _currentMoves drops only when the grid is unsolved.
        this.MovesUI.ChangesMoves(-1);
        GameGrid.ShowLinkParticle(LinkParticle, square);

        if (GameGrid.CheckGrid())
        {
            OnLevelFinish();
        }
        else
        {
            _currentMoves--;
            // Clamped at 0, so the loss fires on the interaction that reaches zero.
            if (_currentMoves < 0)
                _currentMoves = 0;

            if (this._currentMoves <= 0)
            {
                OnLevelLose();
            }
        }
    }

    public void PauseChange(bool pause)
    {
        // SendMessage calls OnPause on every component of the grid's object; with no receiver,
        // Unity logs an error because no SendMessageOptions is passed.
        this.GameGrid.gameObject.SendMessage("OnPause", pause);
        if (!pause)
            GameManager.ChangeAudioVolume(1f);
        else
            GameManager.ChangeAudioVolume(0.2f);
    }
}

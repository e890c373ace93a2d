// The host's part of the start: the scenes and prefabs that the engine would load from the game's
// assets, built from components, serialized fields and button targets; none of the game's logic.
using System;
using System.Reflection;
using GALROTEC.LevelManager;
using GALROTEC.LevelManager.Levels;
using GALROTEC.LevelManager.UI.Components;
using GALROTEC.LevelManager.UI.Extender;
using GALROTEC.LevelManager.UI.Layout;
using TouchScript.Layers;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds each scene and prefab in code: Register gives Player one builder per scene name and per
/// resource path, and each call of a builder makes new objects with their fields and listeners set
/// as an asset would hold them.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// The level select's ID: the menu's Play button, the victory window's Back button and
    /// EndLevelManager all pass this one value.
    /// </summary>
    public const string LevelSelectID = "faf0cd70-c382-472e-a7de-cfef16e33048";
    /// <summary>
    /// World units per cell; cell positions, cell and tile colliders and side offsets all use it,
    /// so the 4x4 board spans 4 * 5.4 = 21.6 units each way, with cell centres from -8.1 to 8.1.
    /// </summary>
    public const float CellSize = 5.4f;
    /// <summary>
    /// Cells go on layer 8 and tile squares on layer 9; square types 5 to 9 get 1 &lt;&lt; 8 = 256
    /// as cellLayer, a mask that holds the cell layer alone.
    /// </summary>
    public const int CellLayer = 8, TileLayer = 9;

    public static void Register()
    {
        // Prefabs are registered along with the scenes because BuildLevelSelect and BuildGame call
        // Resources.Load on their paths.
        RegisterPrefabs();
        Player.RegisterScene("Splash", BuildSplash);
        Player.RegisterScene("Menu", BuildMenu);
        Player.RegisterScene("Level Select", BuildLevelSelect);
        Player.RegisterScene("Game", BuildGame);
        Player.RegisterScene("End", BuildEnd);
    }

    static void BuildSplash()
    {
        Make("GameManager").AddComponent<GameManager>();
        Splash splash = Make("Splash").AddComponent<Splash>();
        splash.splashes = new[] { NewSprite(), NewSprite() };
        splash.GetComponent<Image>().color = new Color(1, 1, 1, 0);
    }

    static void BuildMenu()
    {
        Transform canvas = Make("Canvas").AddComponent<Canvas>().transform;
        Make("Title", canvas).AddComponent<LocalizationText>().TextKey = "menuTitle";
        GameObject play = Make("Play", canvas);
        play.AddComponent<Button>().onClick.AddListener(() => GameManager.ChangeScene(LevelSelectID));
        Make("Label", play.transform).AddComponent<LocalizationText>().TextKey = "menuPlay";
    }

    static void BuildLevelSelect()
    {
        // CameraLayer2D is TouchScript's layer that hits 2D colliders through this camera, such as
        // the bonus world's 100 x 100 box.
        Make("Main Camera").AddComponent<Camera>().gameObject.AddComponent<CameraLayer2D>();
        Transform canvas = Make("Canvas").AddComponent<Canvas>().transform;

        FreeLayout layout = Make("Scroll", canvas).AddComponent<FreeLayout>();
        // FreeLayout brings its own ScrollRect and ScrollRectExtender, so both are fetched with
        // GetComponent rather than added.
        ScrollRect scroll = layout.GetComponent<ScrollRect>();
        // Content is the transform that ScrollRectExtender moves when it brings a point to the
        // middle of the view.
        scroll.content = (RectTransform)Make("Content", layout.transform).transform;
        layout.Config = LevelManager.Config;
        // A bit mask: 0xE is 1110 in binary, so bits 1, 2 and 3 are set and bit 0 is clear.
        layout.Groups = 0xE;
        // 1 << (int)LevelType.LEVEL = 1 << 1 = 2, so only entries of type LEVEL pass and SCENE
        // entries such as the menu are left out.
        layout.LevelType = 1 << (int)LevelType.LEVEL;
        layout.ButtonPrefab = Resources.Load<GameObject>("UI/LevelButton");
        layout.LookType = BaseLayout.LookLevelType.LAST_UNLOCK;
        // The renderer's type name goes in a private field, so it is set through reflection; if no
        // field of that name exists, Set returns with no change and no error.
        Set(layout, "_levelRenderAssemblyName", "GALROTEC.LevelManager.UI.Renderer.SimpleNumberLevelRenderer");
        layout.Build();

        TimeLineUI timeLine = Make("TimeLine", canvas).AddComponent<TimeLineUI>();
        timeLine.Scroll = scroll;
        timeLine.ScrollExtender = layout.GetComponent<ScrollRectExtender>();
        timeLine.LevelLayout = layout;
        timeLine.ClickAudio = NewClip("click");
        timeLine.PopUp = Make("PopUp", canvas);
        timeLine.PopUpAnchor = (RectTransform)timeLine.PopUp.transform;
        timeLine.PopUpText = Make("PopUpText", timeLine.PopUp.transform).AddComponent<Text>();
        timeLine.PopUp.SetActive(false);
        // Each world adds its WorldProperties entry in the same order as its button, so entry
        // world - 1 belongs to the button named World + world; the buttons stand at x = 200, 400
        // and 600, y = 400.
        for (int world = 1; world <= 3; world++)
        {
            GameObject button = Make("World " + world, timeLine.transform);
            button.transform.position = new Vector3(world * 200, 400, 0);
            // button is declared inside the loop, so each lambda holds its own button and
            // OnButtonClick gets the one clicked, not the last one made.
            button.AddComponent<Button>().onClick.AddListener(() => timeLine.OnButtonClick(button.GetComponent<Button>()));
            Make("Label", button.transform).AddComponent<Text>().text = "World " + world;
            Make("Open", button.transform).AddComponent<Text>().text = "open";
            timeLine.WorldsPropertie.Add(new WorldProperties { SquareButton = button.AddComponent<Animator>(), LocalizationsText = "world" + world + "Text" });
        }

        GameObject bonus = Make("BonusWorld", canvas);
        bonus.transform.position = new Vector3(0, -300, 0);
        bonus.AddComponent<Text>().text = "Bonus world";
        bonus.AddComponent<BoxCollider2D>().size = new Vector2(100, 100);
        BonusWorld bonusWorld = bonus.AddComponent<BonusWorld>();
        bonusWorld.LevelName = "3-1";
        bonusWorld.MinimumStars = 8;
    }

    static void BuildGame()
    {
        GameObject camera = Make("Main Camera");
        camera.AddComponent<Camera>();
        GameObject sfx = Make("SFX_Manager");
        // PlaySFX picks a clip by index, so the order of these eleven names is the mapping: rotate
        // is 1, flick 4, star1 to star3 are 6 to 8 and lose is 10.
        sfx.AddComponent<SFXManager>().Clips = Array.ConvertAll(
            new[] { "sfx0", "rotate", "drag", "drop", "flick", "step", "star1", "star2", "star3", "sfx9", "lose" }, NewClip);

        Grid grid = Make("Grid").AddComponent<Grid>();
        for (int line = 0; line < 4; line++)
        {
            for (int column = 0; column < 4; column++)
            {
                GameObject cell = Make("Cell " + line + "-" + column, grid.transform);
                cell.layer = CellLayer;
                // Lines grow downwards and columns rightwards: cell 0-0 is at (-8.1, 8.1) and cell
                // 3-3 at (8.1, -8.1), since (0 - 1.5) * 5.4 = -8.1; this matches Grid's steps,
                // where the top neighbour is at line - 1.
                cell.transform.position = new Vector3((column - 1.5f) * CellSize, (1.5f - line) * CellSize, 0);
                BlockLocation location = cell.AddComponent<BlockLocation>();
                location.line = line;
                location.column = column;
                cell.AddComponent<BoxCollider2D>().size = new Vector2(CellSize, CellSize);
            }
        }

        Transform canvas = Make("Canvas").AddComponent<Canvas>().transform;
        GameLevelManager manager = Make("GameLevelManager").AddComponent<GameLevelManager>();
        manager.Camera2D = camera.AddComponent<CameraLayer2D>();
        manager.sfxManager = sfx;
        manager.GameGrid = grid;
        manager.UICanvas = (RectTransform)canvas;
        manager.LinkParticle = Resources.Load<GameObject>("Effects/LinkParticle");
        manager.Background = Make("Background", canvas).AddComponent<Image>();
        manager.Background.sprite = NewSprite();
        manager.LevelUI = Make("Level", canvas).AddComponent<Text>();
        manager.MovesUI = Make("Moves", canvas).AddComponent<MovesGUI>();
        Make("MovesText", manager.MovesUI.transform).AddComponent<Text>();
        manager.AudioButton = Make("Audio", canvas).AddComponent<Toggle>();
        // isOn is not used: each change of the toggle calls ToogleAudio once.
        manager.AudioButton.onValueChanged.AddListener(isOn => manager.ToogleAudio());

        GameObject panel = Make("VictoryPanel", canvas);
        VictoryWindow victory = Make("Victory", panel.transform).AddComponent<VictoryWindow>();
        victory.sfxManager = sfx;
        victory.VictoryText = Make("Message", victory.transform).AddComponent<Text>();
        victory.StarsMessage = new[] { "starsMessage0", "starsMessage1", "starsMessage2", "starsMessage3" };
        victory.Stars = new[] { Make("Star 1", victory.transform).AddComponent<Animator>(), Make("Star 2", victory.transform).AddComponent<Animator>(), Make("Star 3", victory.transform).AddComponent<Animator>() };
        victory.NextButton = Make("Next", victory.transform);
        victory.NextButton.AddComponent<Button>().onClick.AddListener(manager.LoadNextLevel);
        victory.BackButton = Make("Back", victory.transform).AddComponent<Button>();
        // Back goes through the manager's LoadLevel with the level select's ID, not through
        // GameManager.ChangeScene as the menu's button does.
        victory.BackButton.onClick.AddListener(() => manager.LoadLevel(LevelSelectID));
        manager.VictoryWindow = victory;
        // The inactive panel also hides the victory window inside it; the manager keeps only the
        // window, not the panel.
        panel.SetActive(false);

        PauseScreen pause = Make("PauseScreen", canvas).AddComponent<PauseScreen>();
        // IsPaused is read after OnPausedSelected returns, so PauseChange gets the state that the
        // click has just set.
        AddButton("Pause", pause.transform, () => { pause.OnPausedSelected(); manager.PauseChange(pause.IsPaused); });
        AddButton("Reload", pause.transform, pause.OnRealoadSelected);
        AddButton("Menu", pause.transform, pause.OnMenuSelected);
        AddButton("Sound", pause.transform, pause.OnSoundSelected);
    }

    static void BuildEnd()
    {
        EndLevelManager end = Make("EndLevelManager").AddComponent<EndLevelManager>();
        end.Tempo = 5;
        end.LevelSelectID = LevelSelectID;
        Transform canvas = Make("Canvas").AddComponent<Canvas>().transform;
        Make("Message", canvas).AddComponent<LocalizationText>().TextKey = "endMessage";
    }

    static void RegisterPrefabs()
    {
        Player.RegisterPrefab("UI/LevelButton", () =>
        {
            GameObject root = Make("Level");
            ((RectTransform)root.transform).sizeDelta = new Vector2(100, 100);
            LevelButtonStarts button = root.AddComponent<LevelButtonStarts>();
            button.LockImage = Make("Lock", root.transform);
            button.LockImage.AddComponent<Text>().text = "locked";
            button.CompleteImage = Make("Complete", root.transform);
            button.CompleteImage.AddComponent<Text>().text = "complete";
            button.CompleteImage.SetActive(false);
            button.Stars = new GameObject[3];
            for (int i = 0; i < 3; i++)
            {
                button.Stars[i] = Make("Star " + (i + 1), root.transform);
                button.Stars[i].AddComponent<Text>().text = "*";
                button.Stars[i].SetActive(false);
            }
            button.LevelNumberPosition = (RectTransform)Make("Number", root.transform).transform;
            button.LockSelectAudio = NewClip("locked");
            button.UnlockSelectAudio = NewClip("select");
            return root;
        });

        Player.RegisterPrefab("Effects/LinkParticle", () =>
        {
            GameObject root = Make("LinkParticle");
            root.AddComponent<ParticleSystem>().duration = 1;
            root.AddComponent<CFX_AutoDestructShuriken>();
            root.AddComponent<CFX_ShurikenThreadFix>();
            return root;
        });

        Player.RegisterPrefab("Squares/Timer", () => Make("Timer").AddComponent<Text>().gameObject);

        Player.RegisterPrefab("Cenario/Tutoriais/Tutorial_1_1", () =>
        {
            GameObject root = Make("Tutorial");
            root.AddComponent<LocalizationText>().TextKey = "tutorial1";
            // Adding HideOnClick brings the Button it requires; Target is the tutorial's root, so
            // the OK button hides the whole tutorial.
            Make("TutorialOk", root.transform).AddComponent<HideOnClick>().Target = root;
            return root;
        });

        for (int type = 1; type <= 9; type++)
        {
            // id is a new variable on each pass: a for loop has one type variable for all passes,
            // so lambdas that captured it would all see 10, its value after the loop.
            int id = type;
            Player.RegisterPrefab("Squares/SquareBody" + id, () => BuildSquare(id));
        }
    }

    /// <summary>The body turns and moves; children 0-3 are its sides, child 4 holds the behaviour.</summary>
    static GameObject BuildSquare(int type)
    {
        GameObject body = Make("SquareBody" + type);
        for (int side = 0; side < 4; side++)
        {
            GameObject sideObject = Make("Side " + side, body.transform);
            // Each side sits half a cell from the centre, clockwise from the top: side 0 at (0,
            // 2.7), side 1 at (2.7, 0), side 2 at (0, -2.7), side 3 at (-2.7, 0).
            sideObject.transform.localPosition = new Vector3(side % 2 == 0 ? 0 : (2 - side) * CellSize / 2, side % 2 == 1 ? 0 : (1 - side) * CellSize / 2, 0);
            sideObject.AddComponent<Animator>();
        }

        // Made after the four sides, so it is child 4; Grid.Initialize reaches its Square through
        // GetComponentInChildren.
        GameObject square = Make("Square", body.transform);
        square.layer = TileLayer;
        square.AddComponent<Square>();
        square.AddComponent<BoxCollider2D>().size = new Vector2(CellSize, CellSize);
        // Each type adds a Square and at most two more behaviours; a type outside 1 to 9 would
        // leave a bare Square, though RegisterPrefabs only asks for 1 to 9.
        switch (type)
        {
            case 1: square.AddComponent<RotatableSquare>(); break;
            case 2: square.AddComponent<VerticalSquare>(); break;
            case 3: square.AddComponent<BombSquare>().TimesToExplod = 3; break;
            case 4:
                square.AddComponent<RotatableSquare>();
                ProblemSquare problem = square.AddComponent<ProblemSquare>();
                problem.BackTime = 5;
                problem.TimesPrefab = Resources.Load<GameObject>("Squares/Timer");
                // BodyImage goes on the body, the parent, not on the square object.
                problem.BodyImage = body.AddComponent<Image>();
                problem.NewColor = new Color(1, 0.4f, 0.4f, 1);
                break;
            case 5: square.AddComponent<DraggableSquare>().cellLayer = 1 << CellLayer; break;
            case 6: square.AddComponent<DiagonalSquare>().cellLayer = 1 << CellLayer; break;
            case 7:
                EdgeSquare edge = square.AddComponent<EdgeSquare>();
                edge.cellLayer = 1 << CellLayer;
                edge.MaxVelocity = new Vector2(1, 1);
                break;
            case 8:
                StepSquare step = square.AddComponent<StepSquare>();
                step.cellLayer = 1 << CellLayer;
                step.MaxSteps = 1;
                break;
            case 9:
                FlickerSquare flicker = square.AddComponent<FlickerSquare>();
                flicker.cellLayer = 1 << CellLayer;
                flicker.velocity = 40;
                break;
        }
        return body;
    }

    /// <summary>
    /// worldPositionStays false keeps the new object's local values, so it starts at its parent's
    /// origin; a null parent leaves it at the scene root.
    /// </summary>
    static GameObject Make(string name, Transform parent = null)
    {
        GameObject gameObject = new GameObject(name);
        gameObject.transform.SetParent(parent, false);
        return gameObject;
    }

    static void AddButton(string name, Transform parent, UnityEngine.Events.UnityAction action)
    {
        Make(name, parent).AddComponent<Button>().onClick.AddListener(action);
    }

    static Sprite NewSprite()
    {
        // A blank 64 x 64 texture with the pivot in the middle at 100 pixels per unit, so the
        // sprite is 0.64 units wide.
        return Sprite.Create(new Texture2D(64, 64), new Rect(0, 0, 64, 64), new Vector2(0.5f, 0.5f), 100);
    }

    static AudioClip NewClip(string name)
    {
        return new AudioClip { name = name };
    }

    /// <summary>Sets a serialized private field, as the engine does when it loads the scene.</summary>
    static void Set(object target, string field, object value)
    {
        // GetField with DeclaredOnly looks at one class only, and a base class's private fields
        // never show on the derived type, so the loop climbs BaseType until it finds a match; if
        // none matches, nothing changes.
        for (Type type = target.GetType(); type != null; type = type.BaseType)
        {
            FieldInfo info = type.GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
            if (info != null)
            {
                info.SetValue(target, value);
                return;
            }
        }
    }
}

/// <summary>A button target that the engine's asset holds: the click hides Target, which
/// Instantiate points at the copy, as it does a persistent SetActive(false) call.</summary>
[RequireComponent(typeof(Button))]
public class HideOnClick : MonoBehaviour
{
    public GameObject Target;

    void Awake()
    {
        // Target is read at click time, so the hidden object is whatever Target holds then.
        GetComponent<Button>().onClick.AddListener(() => Target.SetActive(false));
    }
}

/*
 * Tests of the game's components and effect scripts, run on the Player frame loop. The constructor
 * calls Player.Reset and sends console output to a new StringWriter, and xUnit makes a new
 * instance for each test, so each test starts with no objects and an empty output. Most tests
 * build objects with New, add components, then step time with Player.Frame (one frame) or
 * Player.Run (frames of 0.05 s) and check positions, flags, texts or whether objects were
 * destroyed. The array, pop-up, moves and drag tests call component methods directly and run no
 * frames.
 */
using System.IO;
using System.Reflection;
using Malee;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class ComponentTests
{
    class Numbers : ReorderableArray<int> { }

    /// <summary>
    /// worldPositionStays is false, so the new object sits at local zero under its parent, which
    /// puts it at the parent's world position; a null parent leaves it a root object.
    /// </summary>
    static GameObject New(string name, Transform parent = null)
    {
        GameObject gameObject = new GameObject(name);
        gameObject.transform.SetParent(parent, false);
        return gameObject;
    }

    public ComponentTests()
    {
        Player.Reset();
        // The Drag test compares this writer's text, so each test needs its own writer.
        System.Console.SetOut(Output = new StringWriter());
    }

    StringWriter Output;

    [Fact]
    public void AutoDestructShurikenRemovesOrHidesTheEffectOnceItsParticlesDie()
    {
        GameObject effect = New("Effect");
        effect.AddComponent<ParticleSystem>().Play();
        effect.AddComponent<CFX_AutoDestructShuriken>();
        GameObject hidden = New("Hidden");
        hidden.AddComponent<ParticleSystem>().Play();
        hidden.AddComponent<CFX_AutoDestructShuriken>().OnlyDeactivate = true;

        // Run(0.6) steps twelve 0.05 s frames; both effects must still be there at this point.
        Player.Run(0.6f);
        Assert.True(effect != null && hidden.activeSelf);
        Player.Run(1);
        // After 1.6 s in all, the first effect has been destroyed, and a destroyed engine object
        // compares equal to null; the OnlyDeactivate one is switched off but still exists.
        Assert.True(effect == null);
        Assert.False(hidden.activeSelf);
        Assert.True(hidden != null);
    }

    [Fact]
    public void ShurikenThreadFixHoldsTheEmissionForOneFrameThenPlays()
    {
        GameObject effect = New("Effect");
        ParticleSystem child = New("Child", effect.transform).AddComponent<ParticleSystem>();
        effect.AddComponent<ParticleSystem>();
        effect.AddComponent<CFX_ShurikenThreadFix>();
        Assert.False(child.enableEmission);

        // One 0.05 s frame runs Start and Update, after which the child emits and counts as alive.
        Player.Frame(0.05f);
        Assert.True(child.enableEmission);
        Assert.True(child.IsAlive());
    }

    [Fact]
    public void RotateTranslateAndOrbitMoveByTheirSpeedPerSecond()
    {
        CFX_AutoRotate rotate = New("Rotate").AddComponent<CFX_AutoRotate>();
        rotate.rotation = new Vector3(0, 0, 90);
        CFX_Demo_Translate translate = New("Translate").AddComponent<CFX_Demo_Translate>();
        CFX_Demo_RotateCamera orbit = New("Orbit").AddComponent<CFX_Demo_RotateCamera>();
        orbit.rotationCenter = New("Centre").transform;
        orbit.transform.position = new Vector3(10, 0, 0);
        orbit.speed = 90;

        Player.Run(1);
        // Run(1) is twenty 0.05 s frames. At 90 degrees a second about z, the angle ends at 90.
        // The translator, left at its defaults, has moved 30 along z.
        Assert.Equal(90, rotate.transform.localEulerAngles.z, 1);
        Assert.Equal(30, translate.transform.position.z, 1);
        // A quarter turn at 90 degrees a second about the centre at the origin carries the orbiter
        // from (10, 0, 0) to (0, 0, -10).
        Assert.Equal(0, orbit.transform.position.x, 1);
        Assert.Equal(-10, orbit.transform.position.z, 1);

        // rotating is a static flag, so it pauses every orbiter. It is set back before the assert,
        // so that a failing assert does not leave it false for other tests.
        CFX_Demo_RotateCamera.rotating = false;
        Player.Run(1);
        CFX_Demo_RotateCamera.rotating = true;
        // z is still -10 after another second, which shows the orbit stayed paused.
        Assert.Equal(-10, orbit.transform.position.z, 1);
    }

    [Fact]
    public void AutodestructWhenNoChildrenWaitsForTheLastChild()
    {
        GameObject parent = New("Parent");
        GameObject child = New("Child", parent.transform);
        parent.AddComponent<CFX_AutodestructWhenNoChildren>();
        // While the child exists, the parent survives a frame.
        Player.Frame(0.05f);
        Assert.True(parent != null);

        // DestroyImmediate removes the child at once. During the next frame the component sees no
        // children, and the parent is gone once that frame's queued destroys run.
        Object.DestroyImmediate(child);
        Player.Frame(0.05f);
        Assert.True(parent == null);
    }

    [Fact]
    public void InspectorHelpUnlocksFromItsContextMenu()
    {
        CFX_InspectorHelp help = New("Help").AddComponent<CFX_InspectorHelp>();
        help.Locked = true;
        // Unlock is non-public, so it is found and called through reflection with the NonPublic
        // flag.
        typeof(CFX_InspectorHelp).GetMethod("Unlock", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(help, null);
        Assert.False(help.Locked);
    }

    [Fact]
    public void DeatechParentMovesItsObjectUnderTheCanvas()
    {
        GameObject canvas = New("Canvas");
        canvas.AddComponent<Canvas>();
        GameObject panel = New("Panel", canvas.transform);
        // The panel is placed before the item is made, so the item starts at (3, 4, 0) in the
        // world. After it is moved under the canvas, it must keep that world position.
        panel.transform.position = new Vector3(3, 4, 0);
        GameObject item = New("Item", panel.transform);
        item.AddComponent<DeatechParent>();

        Player.Frame(0.05f);
        Assert.Same(canvas.transform, item.transform.parent);
        Assert.Equal(new Vector3(3, 4, 0), item.transform.position);
    }

    [Fact]
    public void ReorderableArrayAddsRemovesAndIndexes()
    {
        Numbers numbers = new Numbers();
        numbers.Add(1);
        numbers.Add(2);
        numbers.Add(3);
        // Removing 2 leaves [1, 3], and removing the absent 9 changes nothing. Setting index 1
        // then gives [1, 4].
        numbers.Remove(2);
        numbers.Remove(9);
        numbers[1] = 4;
        Assert.Equal(new[] { 1, 4 }, numbers.Array);

        ReorderableAttribute attribute = new ReorderableAttribute("Title");
        // A ReorderableAttribute built with only a title allows adding, removing and dragging.
        Assert.True(attribute.add && attribute.remove && attribute.draggable);
        Assert.Equal("Title", attribute.headerNameProperty);
    }

    [Fact]
    public void EditorPopUpCountsMovesButNotBelowZero()
    {
        EditorPopUp popUp = New("PopUp").AddComponent<EditorPopUp>();
        popUp.MovesText = popUp.gameObject.AddComponent<Text>();
        popUp.ShowPopUp();
        // A move below zero is refused, so the text is still empty. Then 0 + 2 - 1 gives 1.
        popUp.ChangeMoves(-1);
        Assert.Equal(string.Empty, popUp.MovesText.text);
        popUp.ChangeMoves(2);
        popUp.ChangeMoves(-1);
        Assert.Equal("1", popUp.MovesText.text);
    }

    [Fact]
    public void MovesGuiCountsDownAndWarnsWhenMovesRunLow()
    {
        MovesGUI moves = New("Moves").AddComponent<MovesGUI>();
        // The Text is put on a child because the moves text is looked up with
        // GetComponentInChildren.
        New("Text", moves.transform).AddComponent<Text>();
        Animator animator = moves.GetComponent<Animator>();
        // Trace from 9. One move leaves 8, and halfMoves is still off. The next leaves 7, which
        // turns halfMoves on while finalMoves stays off. Two more leave 5, which is shown in the
        // text and turns finalMoves on.
        moves.Initialize(9);
        moves.ChangesMoves(-1);
        Assert.False(animator.GetBool("halfMoves"));
        moves.ChangesMoves(-1);
        Assert.True(animator.GetBool("halfMoves"));
        Assert.False(animator.GetBool("finalMoves"));
        moves.ChangesMoves(-2);
        Assert.Equal("5", moves.GetComponentInChildren<Text>().text);
        Assert.True(animator.GetBool("finalMoves"));
    }

    [Fact]
    public void DragLogsOnceWhenThePointerRisesPastTenPixels()
    {
        Drag drag = New("Drag").AddComponent<Drag>();
        drag.OnBeginDrag(new PointerEventData { position = new Vector2(0, 0) });
        // A rise of exactly 10 pixels logs nothing. 11 goes past it and logs once, and 30 adds
        // nothing more.
        drag.OnDrag(new PointerEventData { position = new Vector2(0, 10) });
        Assert.Equal(string.Empty, Output.ToString());
        drag.OnDrag(new PointerEventData { position = new Vector2(0, 11) });
        drag.OnDrag(new PointerEventData { position = new Vector2(0, 30) });
        Assert.Equal("Fuuuuu" + System.Environment.NewLine, Output.ToString());
    }

    [Fact]
    public void LevelGeneratorToggleSenderFindsTheDraggableSquare()
    {
        // The square is found by this object name. One frame lets the sender's start-up code run
        // before the check.
        GameObject square = New("Arrastavel");
        LevelGeneratorToggleSender sender = New("Sender").AddComponent<LevelGeneratorToggleSender>();
        Player.Frame(0.05f);
        Assert.Same(square, sender.square);
    }
}

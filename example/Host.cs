// The host's input and output: the typed commands reach the game as the engine's touches, clicks
// and keys would, and the state of the scene is printed after each.
using System;
using System.Linq;
using TouchScript;
using TouchScript.Gestures;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Host
{
    /// <summary>Time that each command lets pass after its action, so that moves and turns end.</summary>
    public const float Settle = 0.5f;

    public static void Start()
    {
        Scenes.Register();
        SceneManager.LoadScene("Splash");
    }

    /// <summary>Runs one typed command; false for a command it does not know.</summary>
    public static bool Do(string command)
    {
        // Splitting drops empty entries, so repeated spaces never shift word positions: "tap  1 2"
        // gives tap, 1, 2.
        string[] words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // The words after the command, read as integers, with 0 for any that do not parse. A
        // command with too few words throws IndexOutOfRangeException, which the reading loop
        // prints as an error.
        int[] numbers = words.Skip(1).Select(w => int.TryParse(w, out int n) ? n : 0).ToArray();
        switch (words.FirstOrDefault())
        {
            // Wait returns before the Settle run below, so only the given seconds pass. Invariant
            // culture reads "0.5" the same on any system.
            case "wait": Player.Run(float.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture)); return true;
            case "click": Click(string.Join(" ", words.Skip(1))); break;
            case "tap": TouchInput.Tap(Cell(numbers[0], numbers[1])); break;
            case "drag": TouchInput.Drag(Cell(numbers[0], numbers[1]), Cell(numbers[2], numbers[3])); break;
            case "flick": TouchInput.Flick(Cell(numbers[0], numbers[1]), Direction(words[3])); break;
            // Any key other than escape falls through to default and returns false.
            case "key" when words[1] == "escape": Player.PressKey(KeyCode.Escape); break;
            case "scroll":
                // This moves the content of the first ScrollRect found, by a local offset, at once
                // and without a tween.
                Transform content = UnityEngine.Object.FindObjectOfType<ScrollRect>().content;
                content.localPosition = content.localPosition + new Vector3(numbers[0], numbers[1], 0);
                break;
            case "answer":
                // With no dialog open, nothing is answered, but the Settle time still runs.
                MobileNativeDialog.Open?.Answer(words[1] == "primary" ? MNDialogResult.PRIMARY_BTN_TAPPED : MNDialogResult.SECONDARY_BTN_TAPPED);
                break;
            default: return false;
        }
        // With FrameTime 0.05, Settle 0.5 runs about ten frames.
        Player.Run(Settle);
        return true;
    }

    /// <summary>A Button or Toggle, or else the TapGesture, of the active object of that name.</summary>
    public static void Click(string name)
    {
        GameObject target = GameObject.Find(name);
        if (target == null)
        {
            Console.WriteLine("Nothing named " + name + " here.");
            return;
        }
        Button button = target.GetComponent<Button>();
        Toggle toggle = target.GetComponent<Toggle>();
        // The Button is tried before the Toggle, so a target with both only clicks. The tap goes
        // to the target's world position, where the front-most collider's gesture takes it, which
        // may not be the target's own.
        if (button != null && button.isActiveAndEnabled && button.interactable)
            button.onClick.Invoke();
        else if (toggle != null && toggle.isActiveAndEnabled && toggle.interactable)
            toggle.isOn = !toggle.isOn;
        else if (target.GetComponent<TapGesture>() != null)
            TouchInput.Tap(target.transform.position);
    }

    /// <summary>The world point of a cell of the Grid.</summary>
    public static Vector2 Cell(int line, int column)
    {
        // First throws InvalidOperationException when no cell has that line and column.
        return UnityEngine.Object.FindObjectsOfType<BlockLocation>().First(c => c.line == line && c.column == column).transform.position;
    }

    static Vector2 Direction(string name)
    {
        // Any word other than up, down or left gives right.
        return name == "up" ? new Vector2(0, 1) : name == "down" ? new Vector2(0, -1) : name == "left" ? new Vector2(-1, 0) : new Vector2(1, 0);
    }

    public static void Print()
    {
        Console.WriteLine("scene: " + SceneManager.GetActiveScene().name);
        // Empty texts are skipped.
        foreach (Text text in UnityEngine.Object.FindObjectsOfType<Text>().Where(t => t.text.Length > 0))
            Console.WriteLine("  text " + Path(text.transform) + ": " + text.text);
        foreach (Square square in UnityEngine.Object.FindObjectsOfType<Square>())
            Console.WriteLine("  tile " + square.currentLine + " " + square.currentColumn + " " + square.transform.parent.name.Replace("(Clone)", "") + " sides " + string.Join(" ", square.sides));
        GameManager music = UnityEngine.Object.FindObjectOfType<GameManager>();
        // Without a GameManager in the scene, no music line is printed.
        if (music != null)
        {
            AudioSource source = music.GetComponent<AudioSource>();
            Console.WriteLine("  music " + (source.clip == null ? "none" : source.clip.name) + (source.mute ? ", muted" : "") + ", volume " + source.volume);
        }
    }

    static string Path(Transform transform)
    {
        // The names from the root down, such as Canvas/Panel/Title.
        return transform.parent == null ? transform.name : Path(transform.parent) + "/" + transform.name;
    }
}

/*
 * Drives the game from lines of text. Start registers both scenes, sets the bundle identifier,
 * loads the connecting scene and runs one frame; Command then turns each line into engine calls,
 * input axes or UI clicks. Clicks, key presses and pause changes are followed by Step, so their
 * effects, a scene switch included, are in place before the next command. Screen and Label read
 * the live objects back out as text.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using CnControls;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The engine's part: registers the scenes, loads the first, and carries out the typed commands.
/// </summary>
public static class Host
{
    public static void Start()
    {
        Engine.Reset();
        Engine.RegisterScene("connecting", ConnectingScene.Load);
        Engine.RegisterScene("game", GameScene.Load);
        Application.bundleIdentifier = "com.example.tanks";
        Engine.LoadScene("connecting");
        Engine.Frame();
    }

    /// <summary>Carries out one command line; false at quit.</summary>
    public static bool Command(string line)
    {
        // Splits only at the first space, so "move 1 -0.5" gives the verb "move" and the rest "1
        // -0.5"; a blank line yields no parts and an empty verb, which does nothing.
        var parts = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        var verb = parts.Length > 0 ? parts[0] : string.Empty;
        var rest = parts.Length > 1 ? parts[1] : string.Empty;
        switch (verb)
        {
            case "":
                break;
            case "quit":
                return false;
            case "wait":
                // Runs the engine for the first number, in seconds; a missing or unreadable number
                // gives 0.
                Engine.Run(Number(rest, 0));
                break;
            case "type":
                Type(rest);
                break;
            case "click":
                Click(rest);
                Step();
                break;
            case "move":
                // A missing Y becomes 0.
                CnInputManager.SetAxis("Horizontal", Number(rest, 0));
                CnInputManager.SetAxis("Vertical", Number(rest, 1));
                break;
            case "look":
                CnInputManager.SetAxis("LookHorizontal", Number(rest, 0));
                CnInputManager.SetAxis("LookVertical", Number(rest, 1));
                break;
            // "key escape" is the only key form recognised; any other key falls through to the
            // help text.
            case "key" when rest == "escape":
                Engine.PressKey(KeyCode.Escape);
                Step();
                break;
            case "pause":
            case "resume":
                // The verb decides the direction: "pause" passes true and "resume" false.
                Engine.Pause(verb == "pause");
                Step();
                break;
            case "screen":
                Console.Write(Screen());
                break;
            default:
                Console.WriteLine("Commands: wait S, type TEXT, click NAME, move X Y, look X Y, key escape, pause, resume, screen, quit");
                break;
        }
        return true;
    }

    /// <summary>One frame, and the first frame of a scene it loads, which runs its Start calls.</summary>
    private static void Step()
    {
        var scene = Engine.SceneName;
        Engine.Frame();
        // The scene name is compared before and after the frame to tell whether a new scene was
        // loaded.
        if (Engine.SceneName != scene)
        {
            Engine.Frame();
        }
    }

    private static float Number(string text, int index)
    {
        var words = text.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Parses with the invariant culture, so "0.5" reads the same everywhere; for "1 -0.5",
        // index 1 gives -0.5, and a missing or unreadable word gives 0.
        return words.Length > index && float.TryParse(words[index], NumberStyles.Float, CultureInfo.InvariantCulture, out var v) ? v : 0;
    }

    private static void Type(string text)
    {
        // The first panel found receives the text.
        var panel = UnityEngine.Object.FindObjectsOfType<ChooseNamePanel>().FirstOrDefault();
        if (panel == null)
        {
            Console.WriteLine("There is no name field on the screen.");
            return;
        }
        panel.Name.text = text;
    }

    private static void Click(string name)
    {
        // An open platform dialog takes the click first when the name matches its button label.
        if (PlatformDialog.Open != null && name == PlatformDialog.ButtonLabel)
        {
            PlatformDialog.Submit();
            return;
        }
        // Matches either the object name or the shown label; if several match, the first one found
        // wins.
        var button = UnityEngine.Object.FindObjectsOfType<Button>()
            .FirstOrDefault(b => b.enabled && b.interactable && (b.name == name || Label(b) == name));
        if (button == null)
        {
            Console.WriteLine("No button '" + name + "' can be clicked.");
            return;
        }
        // Runs the persistent listeners as well, such as the menu button's SetActive(true).
        button.onClick.Invoke();
    }

    /// <summary>The button's text, else its icon, else the text of the row it stands in.</summary>
    public static string Label(Button button)
    {
        var text = button.GetComponentInChildren<Text>();
        if (text != null)
        {
            return text.text;
        }
        var image = button.GetComponent<Image>();
        if (image != null && image.sprite != null)
        {
            return image.sprite.name;
        }
        var parent = button.transform.parent;
        // The row fallback covers buttons with neither text nor sprite, such as the skill upgrade
        // button.
        return parent == null ? string.Empty : parent.GetComponentInChildren<Text>()?.text ?? string.Empty;
    }

    /// <summary>What a player would see.</summary>
    public static string Screen()
    {
        var s = new StringBuilder();
        var camera = UnityEngine.Camera.main;
        // Used to leave out text lying outside the screen.
        var onScreen = new Rect(0, 0, UnityEngine.Screen.width, UnityEngine.Screen.height);
        s.AppendLine("--- " + Engine.SceneName + " at " + Time.time.ToString("F2", CultureInfo.InvariantCulture) + " s, camera at " + (Vector2)camera.transform.position);
        foreach (var b in UnityEngine.Object.FindObjectsOfType<UnityEngine.Behaviour>().Where(b => b.enabled))
        {
            // The position is left out at the origin and for sprites.
            var at = b.transform.position == Vector3.zero || b is SpriteRenderer ? string.Empty : " at " + (Vector2)b.transform.position;
            var path = b.transform.parent == null ? b.name : b.transform.parent.name + "/" + b.name;
            switch (b)
            {
                // Empty or off-screen text is skipped, sliders are always listed, and buttons only
                // when interactable.
                case Text text when text.text.Length > 0 && onScreen.Contains(text.transform.position):
                    s.AppendLine("text " + path + at + ": " + text.text);
                    break;
                case Slider slider:
                    s.AppendLine("slider " + path + at + ": " + slider.value + " of " + slider.maxValue);
                    break;
                case Button button when button.interactable:
                    s.AppendLine("button " + button.name + " [" + Label(button) + "]");
                    break;
                case SpriteRenderer sprite when sprite.sprite != null:
                    s.AppendLine("sprite " + sprite.name + ": " + sprite.sprite.name);
                    break;
                case LeaderArrowControl arrow:
                    s.AppendLine(arrow.Arrow.gameObject.activeSelf
                        ? "leader arrow at " + (Vector2)arrow.Arrow.position + " turned " + arrow.Arrow.rotation.zAngle.ToString("F0", CultureInfo.InvariantCulture)
                        : "leader arrow hidden");
                    break;
            }
        }
        // An open dialog is listed last, with its button label.
        if (PlatformDialog.Open != null)
        {
            s.AppendLine("dialog: " + PlatformDialog.Open + " [" + PlatformDialog.ButtonLabel + "]");
        }
        return s.ToString();
    }
}

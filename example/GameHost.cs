// The start's host: does the engine's part over the real game (player loop, input, a text screen).
// The console program and the tests drive the game through this one class.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Each command method returns null when it did its work, or a one-line message saying why nothing
/// happened, and Execute hands that text back for printing. Wait, Drag, Release, Swipe and Back
/// advance the game with Host.Frame, while Click, SetToggle, Slide and Tilt only change state, so a
/// following wait or frame is needed to see what they cause.
/// </summary>
public class GameHost
{
    /// <summary>
    /// Wait turns seconds into frames at this rate, so 0.3 seconds runs 15 frames.
    /// </summary>
    public const int FramesPerSecond = 50;

    /// <summary>
    /// Static, so within one process content registration runs only for the first GameHost, while
    /// every later host still resets the world and loads the first scene.
    /// </summary>
    static bool registered;

    /// <summary>
    /// The stick a drag is in progress on, null between drags; Drag sets it and Release clears it.
    /// </summary>
    JoyStick dragged;
    /// <summary>
    /// The last offset sent, so Release ends the drag where the pointer last was.
    /// </summary>
    float dragX;

    /// <summary>
    /// Starts the game as a launch of the program would: a fresh world, saves read from dataPath
    /// (the program's own folder when null), and the first scene loaded.
    /// </summary>
    public GameHost(string dataPath = null)
    {
        if (dataPath != null)
        {
            // Set ahead of Host.Reset and the first scene load, which follow it.
            Host.PersistentDataPath = dataPath;
        }
        Host.Reset();
        if (!registered)
        {
            GameContent.Register();
            registered = true;
        }
        Host.LoadFirstScene("FirstScene");
    }

    public bool Quit
    {
        // Wait stops running frames as soon as this turns true, and the console loop in Program
        // ends on it.
        get { return Host.QuitRequested; }
    }

    public void Wait(float seconds)
    {
        // Any request runs at least one frame: 0 or negative seconds give 0 frames after rounding,
        // and Max raises that to 1.
        int frames = Mathf.Max(1, Mathf.RoundToInt(seconds * FramesPerSecond));
        // A quit inside the loop ends the wait early, so fewer frames than asked may run.
        for (int i = 0; i < frames && !Quit; i++)
        {
            Host.Frame();
        }
    }

    /// <summary>The n-th active Button of that name, 0 first, in screen order.</summary>
    public Button FindButton(string name, int n = 0)
    {
        return Find<Button>(name, n);
    }

    public string Click(string name, int n = 0)
    {
        // Only an active button is found, and n picks among buttons of the same name in the order
        // Find collects them.
        Button button = FindButton(name, n);
        if (button == null)
        {
            return "no active button " + name;
        }
        // A button that is not interactable is refused, as a player could not press it either.
        if (!button.interactable)
        {
            return name + " is not interactable";
        }
        // The listeners run at once without a frame, so what they change shows only after the next
        // Wait or frame.
        button.onClick.Invoke();
        return null;
    }

    public string SetToggle(string name, bool on)
    {
        Toggle toggle = Find<Toggle>(name, 0);
        if (toggle == null)
        {
            return "no active toggle " + name;
        }
        // Only the first active toggle of that name is set; Unity raises onValueChanged only when
        // the value actually changes.
        toggle.isOn = on;
        return null;
    }

    public string Slide(string name, float value)
    {
        Slider slider = Find<Slider>(name, 0);
        if (slider == null)
        {
            return "no active slider " + name;
        }
        // Unity clamps the value to the slider's range and raises onValueChanged when it changes.
        slider.value = value;
        return null;
    }

    public void Tilt(float x)
    {
        // Only x is set, and it stays until the next Tilt; no frame runs here.
        Host.Acceleration = new Vector3(x, 0f, 0f);
    }

    /// <summary>Drags the on-screen stick DX pixels from where the drag began, then runs a frame.</summary>
    public string Drag(float dx)
    {
        // The first Drag after a release picks the first active JoyStick of any name and begins
        // the drag at offset 0; later calls keep moving the same stick.
        if (dragged == null)
        {
            dragged = Find<JoyStick>(null, 0);
            if (dragged == null)
            {
                return "no active stick";
            }
            dragX = 0f;
            dragged.OnBeginDrag(Pointer(0f));
        }
        // DX counts from where the drag began, not from the last call: Drag 50 then Drag 80 puts
        // the pointer at x 480, not 530.
        dragX = dx;
        dragged.OnDrag(Pointer(dragX));
        Host.Frame();
        return null;
    }

    public void Release()
    {
        // A frame runs even when no drag is open.
        if (dragged != null)
        {
            dragged.OnEndDrag(Pointer(dragX));
            dragged = null;
        }
        Host.Frame();
    }

    PointerEventData Pointer(float x)
    {
        PointerEventData data = new PointerEventData(EventSystem.current);
        // The pointer always sits at height 100 and only its x changes, so drags are horizontal; x
        // 0 is 400.
        data.position = new Vector2(400f + x, 100f);
        return data;
    }

    /// <summary>One finger moves DX, DY pixels over the screen: began, moved and ended, a frame each.</summary>
    public void Swipe(float dx, float dy)
    {
        // Swipes always start at (400, 300); dx 100, dy 0 ends at (500, 300), with the whole delta
        // reported in the one Moved frame.
        Vector2 start = new Vector2(400f, 300f);
        Vector2 end = start + new Vector2(dx, dy);
        // The mouse position follows the finger, so code that reads the mouse instead of touches
        // sees the same start and end.
        Host.MousePosition = start;
        Touch(TouchPhase.Began, start, Vector2.zero);
        Host.MousePosition = end;
        Touch(TouchPhase.Moved, end, new Vector2(dx, dy));
        Touch(TouchPhase.Ended, end, Vector2.zero);
        // Cleared after the Ended frame so no touch lingers into later frames; the mouse stays at
        // the end point.
        Host.Touches.Clear();
    }

    void Touch(TouchPhase phase, Vector2 position, Vector2 delta)
    {
        Touch touch = new Touch();
        touch.phase = phase;
        touch.position = position;
        touch.deltaPosition = delta;
        // The list holds just this touch, so each frame sees one finger in one phase.
        Host.Touches.Clear();
        Host.Touches.Add(touch);
        Host.Frame();
    }

    /// <summary>The back key (Escape, the Android back button) for one frame.</summary>
    public void Back()
    {
        Host.PressKey(KeyCode.Escape);
        Host.Frame();
    }

    /// <summary>
    /// The open UI, root by root: each active Button, Toggle, Slider, Image and Text, then one line
    /// of the 3D scene.
    /// </summary>
    public string Show()
    {
        StringBuilder sb = new StringBuilder();
        if (UiManager.Instance != null)
        {
            // The four roots are always listed in this order, each under its bracketed name, even
            // when one holds nothing active.
            Transform[] roots = { UiManager.Instance.PageRoot, UiManager.Instance.SecondaryInterface, UiManager.Instance.TopBarRoot, UiManager.Instance.PopupRoot };
            foreach (Transform root in roots)
            {
                sb.AppendLine("[" + root.name + "]");
                Describe(root, sb);
            }
        }
        // The scene line is added even when no UiManager exists, so Show always gives at least one
        // line.
        sb.AppendLine(Scene());
        // TrimEnd drops the last line break, leaving no empty line at the end.
        return sb.ToString().TrimEnd();
    }

    /// <summary>
    /// Depth-first in child order; an inactive child is skipped with its whole subtree, and one
    /// object can give several lines, for example a button that also carries text.
    /// </summary>
    void Describe(Transform t, StringBuilder sb)
    {
        for (int i = 0; i < t.childCount; i++)
        {
            Transform child = t.GetChild(i);
            if (!child.gameObject.activeSelf)
            {
                continue;
            }
            Button button = child.GetComponent<Button>();
            Toggle toggle = child.GetComponent<Toggle>();
            Slider slider = child.GetComponent<Slider>();
            Text text = child.GetComponent<Text>();
            Image image = child.GetComponent<Image>();
            if (button != null)
            {
                sb.AppendLine("  button " + child.name + (button.interactable ? "" : " (not interactable)"));
            }
            if (toggle != null)
            {
                sb.AppendLine("  toggle " + child.name + " " + (toggle.isOn ? "on" : "off"));
            }
            if (slider != null)
            {
                sb.AppendLine("  slider " + child.name + " " + Num(slider.value) + " of " + Num(slider.maxValue));
            }
            // A Button's own Image is not listed separately; a partly filled image shows its fill,
            // for example 0.25 prints as "25%".
            if (image != null && button == null)
            {
                sb.AppendLine("  image " + child.name + (image.fillAmount < 1f ? " " + Num(image.fillAmount * 100f) + "%" : ""));
            }
            if (text != null && !string.IsNullOrEmpty(text.text))
            {
                // Line breaks become " / " so each text stays on one output line.
                sb.AppendLine("  text " + child.name + ": " + text.text.Replace("\n", " / "));
            }
            Describe(child, sb);
        }
    }

    string Scene()
    {
        // The run scene is checked first, so it wins when both managers exist; speed is the z part
        // of m_speed.
        if (GameSceneManager.instance != null)
        {
            GameSceneManager game = GameSceneManager.instance;
            CarInfo car = game.Car;
            return "run: car at " + Vec(car.transform.position) + ", speed " + Num(car.m_speed.z) + ", HP " + car.HP + "/" + car.MaxHp
                + ", zombies " + game.ZombiesInScene.Count + ", obstacles " + game.ObstacleInScene.Count
                + (GlobalData.instance.isGaming ? "" : ", not moving");
        }
        if (DisplayManager.instance != null)
        {
            DisplayManager display = DisplayManager.instance;
            // Gives the name of the first active child under each garage root and the camera's
            // local position and focus angles.
            return "garage: car " + ActiveChild(display.CarParent) + ", gun " + ActiveChild(display.WeaponRoot)
                + ", camera at " + Vec(display.SceneCamera.transform.localPosition)
                + ", focus angles " + Vec(display.CameraFocus.transform.localEulerAngles);
        }
        return "scene: loading";
    }

    static string ActiveChild(Transform parent)
    {
        // The name of the first active child, or "none" when no child is active.
        for (int i = 0; i < parent.childCount; i++)
        {
            if (parent.GetChild(i).gameObject.activeSelf)
            {
                return parent.GetChild(i).name;
            }
        }
        return "none";
    }

    static string Num(float f)
    {
        // At most two decimals and a point in any locale: 3.14159 prints "3.14", 2 prints "2".
        return f.ToString("0.##", CultureInfo.InvariantCulture);
    }

    static string Vec(Vector3 v)
    {
        return "(" + Num(v.x) + ", " + Num(v.y) + ", " + Num(v.z) + ")";
    }

    /// <summary>The n-th active component T on an object of that name (any name when null), in screen order.</summary>
    public T Find<T>(string name, int n) where T : Component
    {
        // Every match under every root is gathered before picking, so n counts across roots; an n
        // at or past the count gives null.
        List<T> found = new List<T>();
        foreach (GameObject root in Host.Roots())
        {
            Collect(root.transform, name, found);
        }
        return n < found.Count ? found[n] : null;
    }

    static void Collect<T>(Transform t, string name, List<T> found) where T : Component
    {
        // An inactive object stops the search below it as well, so components under it are never
        // found.
        if (!t.gameObject.activeSelf)
        {
            return;
        }
        T component = t.GetComponent<T>();
        // A null name matches any object, which is how Drag finds the stick.
        if (component != null && (name == null || t.name == name))
        {
            found.Add(component);
        }
        for (int i = 0; i < t.childCount; i++)
        {
            Collect(t.GetChild(i), name, found);
        }
    }

    /// <summary>Runs one command of the start and gives what it prints, or null.</summary>
    public string Execute(string line)
    {
        // Empty entries are dropped, so extra spaces are harmless and a blank line returns null.
        string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return null;
        }
        switch (words[0])
        {
            case "wait":
                Wait(Arg(words, 1));
                return null;
            case "click":
                return Click(words[1], words.Length > 2 ? int.Parse(words[2]) : 0);
            case "toggle":
                // Any word other than "on" turns the toggle off.
                return SetToggle(words[1], words[2] == "on");
            case "slide":
                return Slide(words[1], Arg(words, 2));
            case "tilt":
                Tilt(Arg(words, 1));
                return null;
            case "drag":
                return Drag(Arg(words, 1));
            case "release":
                Release();
                return null;
            case "swipe":
                Swipe(Arg(words, 1), Arg(words, 2));
                return null;
            case "back":
                Back();
                return null;
            case "show":
                return Show();
            default:
                // "quit" is listed for the console; Program stops on it before Execute is called,
                // so it would land here.
                return "unknown command: " + words[0] + " (wait S, click NAME [N], toggle NAME on|off, slide NAME V, tilt X, drag DX, release, swipe DX DY, back, show, quit)";
        }
    }

    static float Arg(string[] words, int i)
    {
        // Invariant culture, so "0.5" parses the same in any locale.
        return float.Parse(words[i], CultureInfo.InvariantCulture);
    }
}

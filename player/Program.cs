// The start: does the part of Unity's player on the engine stand-in. It loads the main scene, runs
// the loop at 60 frames per simulated second and reads one command a line from standard input
// (see README) until the input ends or the game quits.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// One frame is 1/60 second of game time, so wait 1 runs 60 frames and wait 0.5 runs 30.
    /// </summary>
    const float FrameTime = 1f / 60;

    /// <summary>
    /// Reset comes before Launch so the scene starts from an empty engine. A command that throws is
    /// reported and the loop reads the next line; reflection wraps exceptions from invoked methods,
    /// so the inner exception's message is shown when there is one. If input ends first, Quit is
    /// called once here.
    /// </summary>
    public static void Main()
    {
        Engine.Reset();
        Launch();
        string line;
        while (!Engine.quit && (line = Console.ReadLine()) != null)
            try
            {
                Run(line);
            }
            catch (Exception e)
            {
                Console.WriteLine("Error: " + (e.InnerException ?? e).Message);
            }
        if (!Engine.quit)
            Engine.Quit();
    }

    /// <summary>
    /// The Exit scene and the resources are registered before the main scene is loaded, so scripts
    /// that load either during start-up find them; one frame then runs before the first command is
    /// read.
    /// </summary>
    public static void Launch()
    {
        Engine.RegisterScene("Exit", MainScene.BuildExit);
        MainScene.RegisterResources();
        Engine.LoadScene(MainScene.Build);
        Frame();
    }

    public static void Run(string command)
    {
        // Runs of spaces are ignored, and a blank line does nothing. A command missing its
        // arguments throws on the array index or the number parse, which Main prints as an error.
        string[] w = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0)
            return;
        switch (w[0])
        {
            case "wait":
                Wait(Number(w[1]));
                break;
            case "key":
                // The key name must be a KeyCode member such as Alpha1; it is held for one frame
                // only, because Frame clears it.
                Engine.key = Enum.Parse<KeyCode>(w[1]);
                Frame();
                break;
            case "tap":
                // A tap is a single frame with the button both pressed and held at that screen
                // point.
                Engine.mousePosition = new Vector3(Number(w[1]), Number(w[2]));
                Engine.mouseDown = Engine.mouseHeld = true;
                Frame();
                break;
            case "drag":
                // A drag runs 31 frames, i from 0 to 30, moving between the points in steps of
                // 1/30: drag 0 0 300 0 moves 10 pixels a frame. Only the first frame has
                // mouseDown, and the release is the cleared state after the last frame.
                Vector3 from = new Vector3(Number(w[1]), Number(w[2])), to = new Vector3(Number(w[3]), Number(w[4]));
                for (int i = 0; i <= 30 && !Engine.quit; i++)
                {
                    Engine.mousePosition = Vector3.Lerp(from, to, i / 30f);
                    Engine.mouseDown = i == 0;
                    Engine.mouseHeld = true;
                    Frame();
                }
                break;
            case "click":
                // Everything after the method name is joined back with single spaces into one
                // argument, so an argument can contain spaces; with no fourth word the argument is
                // null.
                Click(w[1], w[2], w.Length > 3 ? string.Join(" ", w.Skip(3)) : null);
                break;
            case "pointerup":
                // Each pointer-up handler on the object is called directly, with dragging false.
                foreach (IPointerUpHandler handler in Find(w[1]).GetComponents<IPointerUpHandler>())
                    handler.OnPointerUp(new PointerEventData { dragging = false });
                break;
            case "background":
                Engine.Pause(true);
                break;
            case "foreground":
                Engine.Pause(false);
                break;
            case "show":
                Show();
                break;
            case "quit":
                Engine.Quit();
                break;
            default:
                Console.WriteLine("Unknown command: " + command);
                break;
        }
    }

    static float Number(string text)
    {
        // Invariant culture, so 0.5 parses the same whatever the machine's locale.
        return float.Parse(text, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Input set by a command lasts exactly one frame and is then cleared, so key, tap and drag do
    /// not carry over into a following wait.
    /// </summary>
    static void Frame()
    {
        Engine.Frame(FrameTime);
        Engine.key = KeyCode.None;
        Engine.mouseDown = Engine.mouseHeld = false;
    }

    /// <summary>In the background no frame runs; only the clock goes on.</summary>
    static void Wait(float seconds)
    {
        // While paused no frame runs and the clock moves by the full time. Otherwise the frame
        // count is rounded: wait 0.5 runs 30 frames, and a wait under half a frame runs none. The
        // frame loop stops early if a frame quits the game.
        if (Engine.paused)
            Engine.AdvanceClock(seconds);
        else
            for (int i = 0; i < Math.Round(seconds / FrameTime) && !Engine.quit; i++)
                Frame();
    }

    /// <summary>The first part of the path names an object anywhere in the scene, the rest its
    /// descendants.</summary>
    public static GameObject Find(string path)
    {
        // Roots are tried in turn, each matching by its own name or by its first descendant of
        // that name; the first root holding a match decides the answer, and if the rest of the
        // path is not under that match the result is null. So Canvas/HUD/Cash finds the root
        // Canvas, then HUD/Cash below it, and Theme_3/Locked/Price finds Theme_3 wherever it is.
        string[] parts = path.Split('/');
        foreach (GameObject root in Engine.Roots)
        {
            Transform t = root.name == parts[0] ? root.transform : Utility.RecursiveSearch(root.transform, parts[0]);
            if (t != null)
                return parts.Length == 1 ? t.gameObject : t.Find(string.Join("/", parts.Skip(1)))?.gameObject;
        }
        return null;
    }

    /// <summary>What a button's OnClick does: METHOD on each component of the object that has it.</summary>
    static void Click(string path, string method, string arg)
    {
        GameObject target = Find(path);
        // An unknown path prints a message rather than throwing.
        if (target == null)
        {
            Console.WriteLine("No object " + path);
            return;
        }
        // Every public instance method with the given name on every script of the object is tried,
        // so if several components or overloads match, each one is called. One with no parameters
        // runs only when no argument was given; one with a single parameter runs when an argument
        // was given or the parameter is optional, in which case Type.Missing lets reflection pass
        // its default.
        foreach (MonoBehaviour b in target.GetComponents<MonoBehaviour>())
            foreach (MethodInfo m in b.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance))
            {
                ParameterInfo[] p = m.GetParameters();
                if (m.Name == method && p.Length == 0 && arg == null)
                    m.Invoke(b, null);
                else if (m.Name == method && p.Length == 1 && (arg != null || p[0].IsOptional))
                    m.Invoke(b, new[] { Argument(arg, p[0].ParameterType) });
            }
    }

    static object Argument(string arg, Type type)
    {
        // No argument gives Type.Missing, a component type is found as the path of an object and
        // then that object's component, an enum is parsed by member name, and anything else goes
        // through Convert with invariant culture, so 0.5 becomes a float.
        if (arg == null)
            return Type.Missing;
        if (typeof(Component).IsAssignableFrom(type))
            return Find(arg).GetComponent(type);
        if (type.IsEnum)
            return Enum.Parse(type, arg);
        return Convert.ChangeType(arg, type, CultureInfo.InvariantCulture);
    }

    /// <summary>The screen as text: the open menus, then each active UI object that is not inside a
    /// closed menu, with its text, picture, colour, transparency and place.</summary>
    static void Show()
    {
        GameObject canvas = Find("Canvas");
        // Without a Canvas, as in the Exit scene, only the root names are listed.
        if (canvas == null)
        {
            Console.WriteLine("Scene " + string.Join(", ", Engine.Roots.Select(r => r.name)));
            return;
        }
        IEnumerable<string> open = canvas.GetComponentsInChildren<Menu>().Where(m => m.IsOpen).Select(m => m.name);
        Console.WriteLine("Open menus: " + string.Join(", ", open));
        Console.WriteLine("Camera at " + Camera.main.transform.position + ", bottom edge at " + CameraManager.origin.y.ToString("0.##"));
        ShowTree(canvas.transform, 0);
    }

    static void ShowTree(Transform t, int depth)
    {
        GameObject g = t.gameObject;
        Menu menu = g.GetComponent<Menu>();
        // An inactive object or a closed menu ends the walk for its whole subtree, so children of
        // a hidden panel do not print.
        if (!g.activeSelf || (menu && !menu.IsOpen))
            return;
        string line = new string(' ', depth * 2) + g.name;
        Text text = g.GetComponent<Text>();
        Graphic graphic = g.GetComponent<Graphic>();
        Image image = g.GetComponent<Image>();
        CanvasGroup group = g.GetComponent<CanvasGroup>();
        Button button = g.GetComponent<Button>();
        CanvasScaler scaler = g.GetComponent<CanvasScaler>();
        // Each detail is added only when it differs from the usual default: colour other than
        // white, fill or alpha under 1, a disabled button, a scaler, or a non-zero local position
        // shown as x and y.
        if (text)
            line += " \"" + text.text.Replace("\n", " / ") + "\"";
        if (image && image.sprite)
            line += " [" + image.sprite.name + "]";
        if (graphic && graphic.color != Color.white)
            line += " " + graphic.color;
        if (image && image.fillAmount < 1)
            line += " fill " + image.fillAmount.ToString("0.00");
        if (group && group.alpha < 1)
            line += " alpha " + group.alpha.ToString("0.00");
        if (button && !button.interactable)
            line += " (disabled)";
        if (scaler)
            line += " scale " + scaler.scaleFactor.ToString("0.##");
        if (t.localPosition != Vector3.zero)
            line += " at " + (Vector2)t.localPosition;
        Console.WriteLine(line);
        for (int i = 0; i < t.childCount; i++)
            ShowTree(t.GetChild(i), depth + 1);
    }
}

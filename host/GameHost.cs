// The start: does Unity's part for the game — registers the scenes and prefabs, loads scene 0, plays
// frames of the player loop — and runs the console commands (see README.md / DESIGN.md).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Keeps one game session between commands: Start builds it, and each Run call executes one command
/// line and reports the console text printed meanwhile. Once Finished is true, further commands are
/// not expected.
/// </summary>
public class GameHost
{
    // What was printed while the game started (scene 0 loaded and its first frame played).
    public string StartOutput { get; private set; }

    // True once the game has quit (the quit command, or the game called Application.Quit).
    public bool Finished { get; private set; }

    // Starts the game with its own data folder (save file and PlayerPrefs) and server-data folder
    // (null: the SDK's default), loading the named scene (null: scene 0).
    public static GameHost Start(string dataFolder, string serverDataFolder = null, string scene = null)
    {
        GameHost host = new GameHost();
        host.StartOutput = Capture(() =>
        {
            // The engine is reset before the data paths are set and before the prefabs and scenes
            // are registered, and all of that happens before LoadScene, because loading a scene
            // needs it registered.
            EngineHost.Reset();
            Directory.CreateDirectory(dataFolder);
            EngineHost.DataPath = Path.GetFullPath(dataFolder);
            GOS_AppHelper.ServerDataPath = serverDataFolder == null ? null : Path.GetFullPath(serverDataFolder);
            Prefabs.Register();
            Scenes.Register();
            if (scene == null)
                SceneManager.LoadScene(0);
            else
                SceneManager.LoadScene(scene);
            // One frame is played so that what the loaded scene prints on its first frame also
            // ends up in StartOutput.
            EngineHost.Tick();
        });
        return host;
    }

    // Runs one command line and returns what was printed meanwhile (the game's own lines included).
    public string Run(string commandLine)
    {
        return Capture(() =>
        {
            Execute(commandLine.Trim());
            // Catches a quit the game asked for itself during the command. The !Finished test
            // keeps an explicit quit command from sending the quit a second time.
            if (EngineHost.QuitRequested && !Finished)
                Quit();
        });
    }

    /// <summary>
    /// Redirects Console.Out into a buffer while the action runs. An exception is written into that
    /// same buffer, because the catch runs before the finally restores the real console, so callers
    /// get the error as text instead of a throw.
    /// </summary>
    static string Capture(Action action)
    {
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        try
        {
            action();
        }
        catch (Exception e)
        {
            Console.WriteLine(e.ToString());
        }
        finally
        {
            Console.SetOut(console);
        }
        return output.ToString();
    }

    /// <summary>
    /// Blank lines and lines starting with '#' do nothing. The command is the text before the first
    /// space, and the rest is trimmed: "tap  A/B  OnClick" gives "tap" and "A/B  OnClick".
    /// </summary>
    void Execute(string line)
    {
        if (line.Length == 0 || line.StartsWith("#"))
            return;
        int space = line.IndexOf(' ');
        string command = space < 0 ? line : line.Substring(0, space);
        string rest = space < 0 ? string.Empty : line.Substring(space + 1).Trim();

        switch (command)
        {
            case "wait":
                // A missing or malformed number throws FormatException here, which Capture prints
                // as output. The invariant culture keeps "0.5" parsing the same on every machine.
                Wait(float.Parse(rest, CultureInfo.InvariantCulture));
                break;
            case "show":
                Show();
                break;
            case "tap":
                Tap(rest);
                break;
            case "type":
                TypeText(rest);
                break;
            case "gui":
                // The label is set and then one frame is played, so the frame's GUI code can see
                // the press.
                EngineHost.PressedGuiLabel = rest;
                Frame();
                break;
            case "back":
                EngineHost.PressKey(KeyCode.Escape);
                Frame();
                break;
            // Pause and resume only send the event and play no frame.
            case "pause":
                EngineHost.SendPause(true);
                break;
            case "resume":
                EngineHost.SendPause(false);
                break;
            case "quit":
                Quit();
                break;
            default:
                Console.WriteLine("unknown command: " + command);
                break;
        }
    }

    void Quit()
    {
        EngineHost.SendQuit();
        Finished = true;
    }

    // ---- time ----

    static int FrameRate
    {
        // A targetFrameRate of zero or less means none is set, so 30 frames a second is assumed.
        get { return Application.targetFrameRate > 0 ? Application.targetFrameRate : 30; }
    }

    void Wait(float seconds)
    {
        // At 30 fps, "wait 1.5" gives 45 frames. The loop stops early once the game asks to quit.
        int frames = (int)Math.Round(seconds * FrameRate);
        for (int i = 0; i < frames && !EngineHost.QuitRequested; i++)
            Frame();
    }

    static void Frame()
    {
        EngineHost.Tick();
    }

    // ---- tap and type ----

    void Tap(string rest)
    {
        // The whole text is tried as a path first, which gives a world tap, so object names
        // containing spaces still resolve. Only when that fails is the last word split off as a
        // method name: "UI/Win/OkBtn OnOk" gives the path "UI/Win/OkBtn" and the method "OnOk".
        GameObject target = Find(rest);
        if (target != null)
        {
            TapWorld(rest, target);
            return;
        }

        int space = rest.LastIndexOf(' ');
        string path = space < 0 ? rest : rest.Substring(0, space);
        target = Find(path);
        // A single word that names no object has no method part, so it is reported as a missing
        // object.
        if (space < 0 || target == null)
        {
            Console.WriteLine("no object " + path);
            return;
        }
        TapButton(path, target, rest.Substring(space + 1));
    }

    // As the NGUI button (or toggle) on the object would: the method of the nearest script, on the
    // object or above it, that has it.
    void TapButton(string path, GameObject target, string method)
    {
        // Inactive objects and disabled UIButtons are refused with a message, and nothing is
        // invoked.
        if (!target.activeInHierarchy)
        {
            Console.WriteLine(path + " is not on screen");
            return;
        }
        UIButton button = target.GetComponent<UIButton>();
        if (button != null && !button.isEnabled)
        {
            Console.WriteLine(path + " is disabled");
            return;
        }

        MonoBehaviour script = null;
        MethodInfo found = null;
        // Climbs from the tapped object through its parents. On each object the scripts are tried
        // in component order, and the first one that has the method wins.
        for (Transform t = target.transform; t != null && found == null; t = t.parent)
        {
            foreach (MonoBehaviour candidate in SceneKit.Scripts(t.gameObject))
            {
                found = FindMethod(candidate.GetType(), method);
                if (found != null)
                {
                    script = candidate;
                    break;
                }
            }
        }
        if (found == null)
        {
            Console.WriteLine("no method " + method + " at " + path);
            return;
        }

        // For a toggle, the toggle is turned on and made UIToggle.current while the method runs,
        // so handlers that read UIToggle.current see it. The previous value is put back in the
        // finally, even when the method throws.
        UIToggle toggle = target.GetComponent<UIToggle>();
        UIToggle previous = UIToggle.current;
        if (toggle != null)
        {
            toggle.Set(true, false);
            UIToggle.current = toggle;
        }
        try
        {
            // Called with no arguments. A throw inside the game method arrives wrapped in
            // TargetInvocationException, so its inner exception is the one printed.
            found.Invoke(script, null);
        }
        catch (TargetInvocationException e)
        {
            Console.WriteLine(e.InnerException.ToString());
        }
        finally
        {
            if (toggle != null)
                UIToggle.current = previous;
        }
        // One frame is played after the call so its effects show up before the next command.
        Frame();
    }

    static MethodInfo FindMethod(Type type, string name)
    {
        // Each class level is searched with DeclaredOnly, and the search stops before
        // MonoBehaviour, so only the game's own classes are searched. Type.EmptyTypes limits
        // matches to parameterless overloads, public or not.
        for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
        {
            MethodInfo m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic
                | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            if (m != null)
                return m;
        }
        return null;
    }

    // Pointer down on the object's collider one frame, up the next (the building reads Input).
    void TapWorld(string path, GameObject target)
    {
        BoxCollider2D box = target.GetComponent<BoxCollider2D>();
        Camera camera = Camera.main;
        if (box == null || camera == null)
        {
            Console.WriteLine(box == null ? path + " has no collider" : "no main camera");
            return;
        }
        // The screen point comes from the object's position, not the collider's centre, and z is
        // dropped.
        Vector3 screen = camera.WorldToScreenPoint(target.transform.position);
        screen.z = 0f;
        EngineHost.SetPointer(screen, true, false);
        Frame();
        EngineHost.SetPointer(screen, false, true);
        Frame();
    }

    // The input is the object of the shortest leading part of the line that has a UIInput.
    void TypeText(string rest)
    {
        // Tries each space as the split point, from the left, so the shortest leading path with a
        // UIInput wins. "W/Name hello world" tries "W/Name" first, and its input gets "hello
        // world". A line without any space never enters the loop.
        for (int space = rest.IndexOf(' '); space > 0; space = rest.IndexOf(' ', space + 1))
        {
            GameObject target = Find(rest.Substring(0, space));
            UIInput input = target == null ? null : target.GetComponent<UIInput>();
            if (input != null)
            {
                input.value = rest.Substring(space + 1);
                return;
            }
        }
        Console.WriteLine("no input in: " + rest);
    }

    // ---- paths: names from a scene root joined by '/', "name#n" for the n-th of same-named siblings ----

    public static GameObject Find(string path)
    {
        // Surrounding whitespace and slashes are ignored, so "/Root/A/" finds the same object as
        // "Root/A". The first part that matches nothing makes the whole lookup return null.
        string[] parts = path.Trim().Trim('/').Split('/');
        List<Transform> level = new List<Transform>();
        foreach (GameObject root in EngineHost.RootObjects)
            level.Add(root.transform);

        Transform found = null;
        foreach (string part in parts)
        {
            found = Pick(level, part);
            if (found == null)
                return null;
            // Children includes inactive objects, so hidden objects can be found too, though
            // tapping them is then refused.
            level = SceneKit.Children(found);
        }
        return found == null ? null : found.gameObject;
    }

    /// <summary>
    /// A "#n" suffix counts only when '#' is not the first character and the rest parses as an
    /// integer. Otherwise the whole part, '#' included, is the name. "Item#2" is the third sibling
    /// named "Item". The index only counts down on siblings whose name matches.
    /// </summary>
    static Transform Pick(List<Transform> candidates, string part)
    {
        string name = part;
        int index = 0;
        int hash = part.LastIndexOf('#');
        if (hash > 0 && int.TryParse(part.Substring(hash + 1), out index))
            name = part.Substring(0, hash);
        else
            index = 0;
        foreach (Transform t in candidates)
        {
            if (t.name == name && index-- == 0)
                return t;
        }
        return null;
    }

    /// <summary>
    /// Produces paths that Find resolves back to t. A "#n" suffix is added only when siblings share
    /// the name: with roots A, B, A, the second A becomes "A#1" and B stays "B".
    /// </summary>
    public static string PathOf(Transform t)
    {
        List<string> parts = new List<string>();
        for (; t != null; t = t.parent)
        {
            List<Transform> siblings = new List<Transform>();
            if (t.parent == null)
            {
                foreach (GameObject root in EngineHost.RootObjects)
                    siblings.Add(root.transform);
            }
            else
                siblings = SceneKit.Children(t.parent);
            int count = 0, index = 0;
            foreach (Transform s in siblings)
            {
                if (s.name != t.name)
                    continue;
                if (s == t)
                    index = count;
                count++;
            }
            parts.Insert(0, count > 1 ? t.name + "#" + index : t.name);
        }
        return string.Join("/", parts);
    }

    // ---- show ----

    // Each active window under the UI root: its labels' text and what can be tapped in it; then the
    // music that plays, the building's floors and the world objects that can be tapped.
    void Show()
    {
        GameObject uiRoot = GameObject.Find(Constants.UIRoot);
        if (uiRoot != null)
        {
            foreach (Transform child in SceneKit.Children(uiRoot.transform))
            {
                if (child.gameObject.activeInHierarchy && child.GetComponent<UIElement>() != null)
                    ShowWindow(child);
            }
        }

        // SceneKit.All searches only active objects. Playing looping sources count as music.
        foreach (AudioSource source in SceneKit.All<AudioSource>())
        {
            if (source.isPlaying && source.loop)
                Console.WriteLine("music " + source.clip.name);
        }

        // Each step to the building is null-checked, so scenes without a MainApplication or a
        // building just skip the floor list.
        List<MainApplication> apps = SceneKit.All<MainApplication>();
        MainApplication app = apps.Count > 0 ? apps[0] : null;
        Building building = app == null || app.main == null ? null : app.main.CurrentBuilding;
        if (building != null)
        {
            // The floors are sorted on a copy, leaving the building's own cacheFloors order
            // untouched.
            List<Floor> floors = new List<Floor>(building.cacheFloors);
            floors.Sort((a, b) => a.MyFloor.CompareTo(b.MyFloor));
            foreach (Floor floor in floors)
                Console.WriteLine("floor " + FloorName(floor.MyFloor) + ": " + floor.State + ", level " + floor.Level);
        }

        // Without an argument, GetComponentsInChildren skips inactive objects, so only visible
        // world colliders that are enabled and not inside a window are listed, each with its
        // scripts' type names.
        foreach (GameObject root in EngineHost.RootObjects)
        {
            foreach (BoxCollider2D box in root.GetComponentsInChildren<BoxCollider2D>())
            {
                if (!box.enabled || InWindow(box.transform))
                    continue;
                string what = string.Empty;
                foreach (MonoBehaviour script in SceneKit.Scripts(box.gameObject))
                    what += " " + script.GetType().Name;
                Console.WriteLine("world " + PathOf(box.transform) + (what.Length > 0 ? " (" + what.Trim() + ")" : string.Empty));
            }
        }
    }

    static bool InWindow(Transform t)
    {
        for (; t != null; t = t.parent)
        {
            // A UIElement counts as a window unless a UIManager sits on the same object.
            if (t.GetComponent<UIElement>() != null && t.GetComponent<UIManager>() == null)
                return true;
        }
        return false;
    }

    static string FloorName(int floor)
    {
        switch (floor)
        {
            case Constants.SpecialFloorRoof: return "roof";
            case Constants.SpecialFloorIdolRoom: return "idol room";
            case Constants.SpecialFloorUnderGround: return "underground";
            case Constants.SpecialFloorLobby: return "lobby";
            default: return floor.ToString();
        }
    }

    static void ShowWindow(Transform window)
    {
        Console.WriteLine("window " + window.name);
        string prefix = PathOf(window) + "/";
        foreach (UILabel label in window.GetComponentsInChildren<UILabel>())
        {
            if (string.IsNullOrEmpty(label.text))
                continue;
            string path = PathOf(label.transform);
            // Label paths are shown relative to the window. A label on the window object itself is
            // listed under the window's name, and newlines are escaped to keep one line per label.
            path = path.Length > prefix.Length ? path.Substring(prefix.Length) : window.name;
            Console.WriteLine("  " + path + ": " + label.text.Replace("\n", "\\n"));
        }
        // The window itself is included. Anything with a UIButton, a UIToggle or any Collider2D is
        // listed as tappable, with its full path, so it can be pasted into a tap command.
        foreach (Transform t in window.GetComponentsInChildren<Transform>())
        {
            UIButton button = t.GetComponent<UIButton>();
            UIToggle toggle = t.GetComponent<UIToggle>();
            if (button == null && toggle == null && t.GetComponent<Collider2D>() == null)
                continue;
            StringBuilder line = new StringBuilder("  tap " + PathOf(t));
            if (button != null && !button.isEnabled)
                line.Append(" (disabled)");
            if (toggle != null && toggle.value)
                line.Append(" (on)");
            Console.WriteLine(line.ToString());
        }
    }
}

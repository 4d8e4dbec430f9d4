/*
 * Runs the built game from text commands and records what it shows. Start resets Host, routes its
 * log, sound, vibration and screenshot events into Print, registers the scenes and loads scene 0.
 * Command turns one script line into a tap, toggle, swipe, key hold, wait or inspection, and each
 * of these advances Host by whole frames through Frame. After every frame, CheckScreen rebuilds a
 * one-line text of the visible UI and prints it only when it has changed, so Lines holds changes
 * rather than every frame. After Quit, HasQuit blocks commands and frames until the next Start.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// The host's side of a run: starts the built game, turns commands into input, runs frames and
// prints what the player sees and hears. The tests drive the game through it too.
public static class Game
{
    public const string DefaultPrefsPath = "playerprefs.json";

    // Every line printed since Start, and where each one also goes (the console in the program).
    public static readonly List<string> Lines = new List<string>();
    /// <summary>
    /// Print calls this after storing the line in Lines; when it is null, lines are only kept in
    /// the list.
    /// </summary>
    public static Action<string> Output;
    /// <summary>
    /// Only Quit sets this and only Start clears it; while it is true, Command returns false and
    /// Frame does nothing.
    /// </summary>
    public static bool HasQuit { get; private set; }

    /// <summary>
    /// Start resets this to null, and ScreenText never returns null, so the first screen of every
    /// run is always printed, even an empty one.
    /// </summary>
    static string lastScreen;

    // A clean engine, the build's scenes, then scene 0 as the built game starts.
    public static void Start(string prefsPath = DefaultPrefsPath, int? seed = null)
    {
        // Game code that formats or parses numbers without naming a culture then behaves the same
        // on every machine.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        // Removes any handlers left by an earlier Start, so a second run in the same process does
        // not print every event twice.
        Unhook();
        Host.Reset();
        Host.PrefsPath = prefsPath;
        Lines.Clear();
        lastScreen = null;
        HasQuit = false;
        Host.Logged += OnLogged;
        Host.Played += OnPlayed;
        Host.Vibrated += OnVibrated;
        Host.ScreenshotTaken += OnScreenshot;
        // The scene builders must be registered before Host.Start asks for scene 0.
        Scenes.Register();
        // Seeding happens before the first scene starts, so anything random it does already
        // follows the seed; without a seed, the generator is left as it is.
        if (seed.HasValue)
            UnityEngine.Random.InitState(seed.Value);
        Host.Start(0);
        CheckScreen();
    }

    /// <summary>
    /// Returns false once the game has quit, including when this very line caused the quit, so a
    /// script runner knows to stop. Blank lines and lines starting with # are skipped without being
    /// echoed.
    /// </summary>
    public static bool Command(string line)
    {
        if (HasQuit)
            return false;
        line = line.Trim();
        if (line.Length == 0 || line.StartsWith("#"))
            return true;
        // Null separators split on any whitespace, and RemoveEmptyEntries drops the gaps, so "key
        // Space   2" becomes key, Space, 2.
        string[] parts = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        // The words after the command are joined back with single spaces, so "look Answer Text"
        // searches for the name "Answer Text"; arg is null when there is no second word.
        string arg = parts.Length > 1 ? string.Join(" ", parts, 1, parts.Length - 1) : null;
        Print("> " + line);
        switch (parts[0].ToLowerInvariant())
        {
            case "wait":
                // A missing or malformed number makes float.Parse throw out of Command instead of
                // printing a message.
                Wait(Number(arg));
                break;
            case "tap":
                if (!Tap(arg))
                    Print("no button " + arg);
                break;
            case "toggle":
                if (!Flip(arg))
                    Print("no toggle " + arg);
                break;
            case "swipe":
                Swipe(arg);
                break;
            case "key":
                // The key name is matched to KeyCode ignoring case, so "key space" works; an
                // optional third word gives the hold time in seconds.
                HoldKey((KeyCode)Enum.Parse(typeof(KeyCode), parts[1], true), parts.Length > 2 ? Number(parts[2]) : 0f);
                break;
            case "offline":
                // The offline and online commands change only what
                // Application.internetReachability reports; they do not run a frame.
                Application.internetReachability = NetworkReachability.NotReachable;
                break;
            case "online":
                Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
                break;
            case "seed":
                UnityEngine.Random.InitState(int.Parse(arg, CultureInfo.InvariantCulture));
                break;
            case "load":
                SceneManager.LoadScene(int.Parse(arg, CultureInfo.InvariantCulture));
                // Lets the new scene run one frame, so CheckScreen prints its screen before the
                // next command.
                Frame();
                break;
            case "look":
                Look(arg);
                break;
            case "quit":
                Quit();
                break;
            default:
                Print("unknown command: " + line);
                break;
        }
        // Game code can ask to quit during any frame that this command ran, for example from an
        // Exit button. The request is handled here, so the app closes the same way as the quit
        // command.
        if (Host.QuitRequested)
            Quit();
        return !HasQuit;
    }

    // Application.Quit, then the app closes: every object is destroyed (OnDestroy saves).
    public static void Quit()
    {
        if (HasQuit)
            return;
        Application.Quit();
        // Printed before Host.Shutdown, so anything the objects log while being destroyed appears
        // after "quit".
        Print("quit");
        Host.Shutdown();
        HasQuit = true;
    }

    public static void Frame()
    {
        if (HasQuit)
            return;
        Host.Frame();
        CheckScreen();
    }

    public static void Wait(float seconds)
    {
        // Rounds to the nearest whole frame: with a 0.02 s step, "wait 1" runs 50 frames. The loop
        // also stops early if the game asks to quit partway through.
        int frames = (int)Math.Round(seconds / Host.Step);
        for (int i = 0; i < frames && !Host.QuitRequested; i++)
            Frame();
    }

    // Presses the active button named name; a touch takes a frame.
    public static bool Tap(string name)
    {
        Button button = FindButton(name);
        if (button == null)
            return false;
        // The click listeners are called directly, so the button's interactable flag and pointer
        // events play no part.
        button.onClick.Invoke();
        Frame();
        return true;
    }

    public static bool Flip(string name)
    {
        Toggle toggle = FindActive<Toggle>(name);
        if (toggle == null)
            return false;
        // Setting isOn raises onValueChanged, which runs the persistent calls that Scenes attached
        // to the toggle.
        toggle.isOn = !toggle.isOn;
        Frame();
        return true;
    }

    // Drags the pointer 300 px from the screen centre over four frames, then releases it.
    public static void Swipe(string direction)
    {
        Vector2 dir;
        switch ((direction ?? "").ToLowerInvariant())
        {
            case "left": dir = new Vector2(-1, 0); break;
            case "right": dir = new Vector2(1, 0); break;
            case "up": dir = new Vector2(0, 1); break;
            case "down": dir = new Vector2(0, -1); break;
            default: throw new ArgumentException("swipe left, right, up or down");
        }
        // The pointer goes down at the centre, moves 75 px per frame for four frames, then is
        // released at the 300 px point, so six frames run in all. A right swipe on a 1920×1080
        // screen goes from (960, 540) to (1260, 540).
        Vector2 centre = new Vector2(Screen.width / 2f, Screen.height / 2f);
        Host.SetPointer(centre, true);
        Frame();
        for (int i = 1; i <= 4; i++)
        {
            Host.SetPointer(centre + dir * (75f * i), true);
            Frame();
        }
        Host.SetPointer(centre + dir * 300f, false);
        Frame();
    }

    // Holds key for seconds (one frame if 0), then releases it for a frame.
    public static void HoldKey(KeyCode key, float seconds = 0f)
    {
        // Max(1, …) makes sure the key is held for at least one frame, so a press with 0 seconds
        // is still seen; the release gets one more frame.
        int frames = Math.Max(1, (int)Math.Round(seconds / Host.Step));
        Host.SetKey(key, true);
        for (int i = 0; i < frames && !Host.QuitRequested; i++)
            Frame();
        Host.SetKey(key, false);
        Frame();
    }

    public static void Look(string name)
    {
        // Prints every active match, or, if none is active, only the first inactive one, so many
        // pooled copies with the same name do not flood the output.
        List<GameObject> found = FindAll(name);
        List<GameObject> active = found.FindAll(go => go.activeInHierarchy);
        if (active.Count > 0)
            found = active;
        else if (found.Count > 1)
            found.RemoveRange(1, found.Count - 1);
        if (found.Count == 0)
            Print("no object " + name);
        foreach (GameObject go in found)
            Print("look " + Describe(go));
    }

    // Active state, position, rotation, scale, set animator parameters and material floats.
    public static string Describe(GameObject go)
    {
        StringBuilder sb = new StringBuilder(go.name);
        sb.Append(go.activeInHierarchy ? ": active" : ": inactive");
        sb.Append(", pos ").Append(V(go.transform.position));
        sb.Append(", rot ").Append(V(go.transform.eulerAngles));
        sb.Append(", scale ").Append(V(go.transform.localScale));
        Animator animator = go.GetComponent<Animator>();
        if (animator != null)
        {
            List<string> set = new List<string>();
            // Only these parameter names are checked, and only those that are true are listed
            // between the brackets.
            foreach (string p in new[] { "GameOn", "gameOver", "Jump", "Attack", "Run" })
                if (animator.GetBool(Animator.StringToHash(p)))
                    set.Add(p);
            sb.Append(", animator [").Append(string.Join(" ", set)).Append("] speed ").Append(F(animator.speed));
            if (!animator.enabled)
                sb.Append(" (stopped)");
        }
        // The search includes inactive children, so a pickup whose renderer sits on a child Mesh
        // object is still reported.
        Renderer renderer = go.GetComponentInChildren<Renderer>(true);
        if (renderer != null)
        {
            if (!renderer.enabled)
                sb.Append(", hidden");
            if (renderer.material != null)
                sb.Append(", _MotionAmount ").Append(F(renderer.material.GetFloat("_MotionAmount")));
        }
        Rigidbody body = go.GetComponent<Rigidbody>();
        // Spin is left out while the body is still, to keep idle lines short.
        if (body != null && body.angularVelocity != Vector3.zero)
            sb.Append(", spin ").Append(V(body.angularVelocity));
        Image image = go.GetComponent<Image>();
        if (image != null)
            sb.Append(", fill ").Append(F(image.fillAmount));
        string text = TextOf(go);
        if (text != null)
            sb.Append(", text \"").Append(text).Append('"');
        return sb.ToString();
    }

    // The screen: active texts in hierarchy order, active buttons as [Name], toggles with their state.
    public static string ScreenText()
    {
        List<string> items = new List<string>();
        foreach (GameObject root in Host.SceneRoots)
            Collect(root.transform, items);
        return string.Join(" | ", items);
    }

    /// <summary>
    /// Stopping at an object that is not activeSelf hides its whole subtree, which matches
    /// activeInHierarchy because the walk starts at the scene roots.
    /// </summary>
    static void Collect(Transform t, List<string> items)
    {
        GameObject go = t.gameObject;
        if (!go.activeSelf)
            return;
        string text = TextOf(go);
        if (!string.IsNullOrEmpty(text))
            items.Add(text);
        Button button = go.GetComponent<Button>();
        // Buttons are listed by object name, not by their label, so the [Start] shown on screen is
        // exactly what "tap Start" accepts.
        if (button != null)
            items.Add("[" + go.name + "]");
        Toggle toggle = go.GetComponent<Toggle>();
        if (toggle != null)
            items.Add("[" + go.name + (toggle.isOn ? ": on]" : ": off]"));
        for (int i = 0; i < t.childCount; i++)
            Collect(t.GetChild(i), items);
    }

    /// <summary>
    /// TextMeshPro is checked before legacy Text, and newlines become spaces so every screen stays
    /// on one line. Returns "" for empty text and null when there is no text component; Collect
    /// skips both, and Describe prints an empty text as "".
    /// </summary>
    static string TextOf(GameObject go)
    {
        TextMeshProUGUI tmp = go.GetComponent<TextMeshProUGUI>();
        if (tmp != null)
            return (tmp.text ?? "").Replace('\n', ' ');
        Text text = go.GetComponent<Text>();
        if (text != null)
            return (text.text ?? "").Replace('\n', ' ');
        return null;
    }

    // Every live scene object, in hierarchy order, active or not.
    public static List<GameObject> All()
    {
        List<GameObject> list = new List<GameObject>();
        foreach (GameObject root in Host.SceneRoots)
            Flatten(root.transform, list);
        return list;
    }

    static void Flatten(Transform t, List<GameObject> list)
    {
        list.Add(t.gameObject);
        for (int i = 0; i < t.childCount; i++)
            Flatten(t.GetChild(i), list);
    }

    public static List<GameObject> FindAll(string name)
    {
        // An exact, case-sensitive match on the object name.
        return All().FindAll(go => go.name == name);
    }

    // The first active object named name, else the first inactive one, else null.
    public static GameObject Find(string name)
    {
        List<GameObject> found = FindAll(name);
        GameObject active = found.Find(go => go.activeInHierarchy);
        return active != null ? active : (found.Count > 0 ? found[0] : null);
    }

    public static Button FindButton(string name)
    {
        // Takes the first active object with this name that has a Button, so the buttons of a
        // hidden panel never match and Command prints "no button".
        foreach (GameObject go in FindAll(name))
        {
            Button button = go.GetComponent<Button>();
            if (go.activeInHierarchy && button != null)
                return button;
        }
        return null;
    }

    /// <summary>
    /// Uses the same rule as FindButton, but for any component type; Flip uses it for toggles.
    /// </summary>
    public static T FindActive<T>(string name) where T : Component
    {
        foreach (GameObject go in FindAll(name))
            if (go.activeInHierarchy && go.GetComponent<T>() != null)
                return go.GetComponent<T>();
        return null;
    }

    public static void CheckScreen()
    {
        string screen = ScreenText();
        if (screen == lastScreen)
            return;
        lastScreen = screen;
        Print("screen: " + screen);
    }

    public static void Print(string text)
    {
        // The stamp is unscaled time, eight characters wide with two decimals, for example "[
        // 1.50] > tap Start"; a changed Time.timeScale does not affect it.
        string line = string.Format(CultureInfo.InvariantCulture, "[{0,8:F2}] {1}", Time.unscaledTime, text);
        Lines.Add(line);
        if (Output != null)
            Output(line);
    }

    static void Unhook()
    {
        Host.Logged -= OnLogged;
        Host.Played -= OnPlayed;
        Host.Vibrated -= OnVibrated;
        Host.ScreenshotTaken -= OnScreenshot;
    }

    static void OnLogged(string line) { Print("log: " + line); }
    static void OnPlayed(AudioClip clip) { Print("♪ " + clip.name); }
    static void OnVibrated() { Print("bzz (vibration)"); }
    static void OnScreenshot(string path) { Print("screenshot: " + path); }

    static float Number(string s)
    {
        return float.Parse(s, CultureInfo.InvariantCulture);
    }

    static string F(float f)
    {
        // -0f also compares equal to 0f; assigning 0f turns negative zero into positive zero, so
        // "-0" is never printed.
        if (f == 0f)
            f = 0f;
        // Prints at most two decimals and no trailing zeros: 1.50 becomes "1.5" and 2 becomes "2".
        return f.ToString("0.##", CultureInfo.InvariantCulture);
    }

    static string V(Vector3 v)
    {
        return "(" + F(v.x) + ", " + F(v.y) + ", " + F(v.z) + ")";
    }
}

/*
 * Drives the game from text. Main seeds the random source, registers the scenes and loads the
 * menu. It then feeds each input line to Run, which splits off a command word and takes the rest
 * of the line as its argument. Run passes frames, keys, touches and contacts to EngineStandIn,
 * invokes clicked buttons directly and prints state through Show; a false return prints the usage
 * line. Contacts pair the runner held by the game component on Main Camera with the first enabled
 * collider of the given name.
 */
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Does the engine's part: loads the menu, then reads one command a line from standard input and
/// runs frames, hands over keys, touches, contacts and clicks, or shows the screen.
/// </summary>
public static class Program
{
    /// <summary>
    /// Printed whenever Run returns false: an unknown command, "frames" with a negative or
    /// non-numeric count, "key" with nothing after it, or "touch" without exactly two numbers.
    /// </summary>
    const string Usage = "commands: frames N | key K | touch X Y | hit NAME | leave NAME | enter NAME | click NAME | show";

    public static void Main()
    {
        // A fixed seed, so that a play given twice runs the same.
        UnityEngine.Random.InitState(3);
        // The scenes and resources are registered before the first Load, which asks for the menu
        // by its build index.
        Scenes.Register();
        // Any URL the game opens comes out as an "open <url>" line instead.
        EngineStandIn.UrlOpened = url => Console.WriteLine("open " + url);
        EngineStandIn.Load(Scenes.Menu);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // A count of 2 keeps everything after the first word together, so "touch 1.5 2" gives
            // "touch" and "1.5 2"; the remainder can keep extra spaces, which the Trim below
            // removes.
            string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            // A blank or all-space line gives no words and is skipped without printing the usage
            // line.
            if (words.Length == 0) continue;
            string arg = words.Length > 1 ? words[1].Trim() : "";
            if (!Run(words[0], arg)) Console.WriteLine(Usage);
        }
    }

    static bool Run(string command, string arg)
    {
        switch (command)
        {
            // The guard makes a bad count fall out of the switch, so "frames -1" or "frames ten"
            // returns false.
            case "frames" when int.TryParse(arg, out int n) && n >= 0:
                EngineStandIn.Frames(n);
                return true;
            case "key" when arg != "":
                EngineStandIn.Press(arg);
                return true;
            case "touch":
                string[] xy = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                // Both numbers are read in the invariant culture, so "touch 1.5 2" works in any
                // locale while "touch 1,5 2" fails and returns false.
                if (xy.Length != 2 || !float.TryParse(xy[0], NumberStyles.Float, CultureInfo.InvariantCulture, out float x)
                    || !float.TryParse(xy[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float y)) return false;
                EngineStandIn.Touch(x, y);
                return true;
            case "hit":
            case "leave":
            case "enter":
                var runner = Runner();
                var other = Collider(arg);
                // A missing runner or collider prints a reason but still returns true, so no usage
                // line follows it.
                if (runner == null || other == null)
                {
                    Console.WriteLine(runner == null ? "no runner in this scene" : "no active object " + arg + " with a collider");
                    return true;
                }
                // "enter" goes to Trigger, the other two to Hit and Leave; the runner is always
                // the first of the pair.
                if (command == "hit") EngineStandIn.Hit(runner, other);
                else if (command == "leave") EngineStandIn.Leave(runner, other);
                else EngineStandIn.Trigger(runner, other);
                return true;
            case "click":
                var button = GameObject.Find(arg)?.GetComponent<Button>();
                if (button == null) Console.WriteLine("no active button " + arg);
                else if (button.interactable) button.onClick.Invoke();
                return true;
            case "show":
                Show();
                return true;
        }
        return false;
    }

    /// <summary>
    /// Gives null when there is no Main Camera, when the camera has no game component or when the
    /// game holds no runner.
    /// </summary>
    static GameObject Runner()
    {
        var cam = GameObject.Find("Main Camera");
        var g = cam == null ? null : cam.GetComponent<game>();
        return g == null || g.runner == null ? null : g.runner;
    }

    /// <summary>The first active object of that name whose collider is on, as the physics would meet it.</summary>
    public static GameObject Collider(string name)
    {
        // Takes the first match in the order FindObjectsOfType returns; a disabled collider is
        // passed over even if its object has the name.
        foreach (var c in UnityEngine.Object.FindObjectsOfType<Collider2D>())
            if (c.enabled && c.gameObject.name == name) return c.gameObject;
        return null;
    }

    static void Show()
    {
        var scene = SceneManager.GetActiveScene();
        Console.WriteLine("scene " + scene.buildIndex + " (" + scene.name + ")");
        // A Text is listed only if it is enabled and OnEnabledCanvas finds no disabled Canvas on
        // it or above it.
        foreach (var text in UnityEngine.Object.FindObjectsOfType<Text>())
            if (text.enabled && OnEnabledCanvas(text.transform))
                Console.WriteLine("  " + text.name + ": " + text.text);
        var cam = GameObject.Find("Main Camera");
        if (cam == null) return;
        var g = cam.GetComponent<game>();
        // Distance and time scale print with two decimals in the invariant culture, e.g. 3.5 as
        // "3.50"; the runner part prints "-" when no runner is set.
        if (g != null)
            Console.WriteLine("  distance " + g.distance.ToString("0.00", CultureInfo.InvariantCulture) + ", side " + (g.up ? "up" : "down")
                + ", runner at " + (g.runner == null ? "-" : g.runner.transform.position + " moving " + g.runner.GetComponent<Rigidbody2D>().velocity)
                + ", time scale " + Time.timeScale.ToString("0.00", CultureInfo.InvariantCulture));
        // Printed even without a game component, so the menu scene still shows its camera colour.
        Console.WriteLine("  background " + cam.GetComponent<Camera>().backgroundColor);
    }

    /// <summary>
    /// Walks from t up through its parents; one disabled Canvas anywhere on the chain hides the
    /// text, and reaching the root without one gives true.
    /// </summary>
    static bool OnEnabledCanvas(Transform t)
    {
        for (; t != null; t = t.parent)
        {
            var canvas = t.GetComponent<Canvas>();
            if (canvas != null && !canvas.enabled) return false;
        }
        return true;
    }
}

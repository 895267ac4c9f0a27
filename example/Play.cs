// The start: the engine's part. It builds the house scene (House.Build), wakes it and plays it
// from commands typed on standard input, one a line:
//   wait S | click OBJECT METHOD [N] | stick H V | tap OBJECT | show | quit
// Settings: HOUSE_PREFS names the PlayerPrefs file, HOUSE_SHEETS the cloud's sheet folder.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

public static class Play
{
    /// <summary>
    /// Points PlayerPrefs at prefsFile and turns the ad kit's YouTube setting on. It sets the
    /// cloud's sheet folder (a sheets folder beside the program unless HOUSE_SHEETS is set) and
    /// starts the cloud's first load.
    /// </summary>
    public static void Setup(string prefsFile)
    {
        PlayerPrefs.path = prefsFile;
        GBNHZinit.youtubeEnabled = true;
        LANRIDORCloud.folder = Environment.GetEnvironmentVariable("HOUSE_SHEETS") ?? Path.Combine(AppContext.BaseDirectory, "sheets");
        LANRIDORCloud.Update();
    }

    static void Main()
    {
        Setup(Environment.GetEnvironmentVariable("HOUSE_PREFS") ?? Path.Combine(AppContext.BaseDirectory, "prefs.txt"));
        Engine.Load(House.Build);
        Console.WriteLine("House Escape. Commands: wait S, click OBJECT METHOD [N], stick H V, tap OBJECT, show, quit");
        string line;
        // Reads until input ends or a line reads quit, with spaces around it ignored. Engine.Quit
        // runs either way.
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
            Command(line);
        Engine.Quit();
    }

    public static void Command(string line)
    {
        // Splits on single spaces and drops empties, so repeated spaces are fine. A blank line
        // gives no words, which FirstOrDefault turns into null, and the null case ignores it.
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        try
        {
            switch (w.FirstOrDefault())
            {
                case null:
                    break;
                case "wait":
                    // wait S runs the engine for S seconds; "wait 0.5" reads with a dot in any
                    // culture.
                    Engine.Run(Number(w[1]));
                    break;
                case "stick":
                    // Each axis is clamped to -1..1 and held until the next stick: "stick 3 -0.5"
                    // sets Horizontal 1 and Vertical -0.5.
                    CrossPlatformInputManager.SetAxis("Horizontal", Math.Clamp(Number(w[1]), -1, 1));
                    CrossPlatformInputManager.SetAxis("Vertical", Math.Clamp(Number(w[2]), -1, 1));
                    break;
                case "click":
                    // The optional fourth word is N, an integer read in the current culture.
                    // Without it, Click gets null.
                    Click(w[1], w[2], w.Length > 3 ? int.Parse(w[3]) : (int?)null);
                    break;
                case "tap":
                    Tap(w[1]);
                    break;
                case "show":
                    Show();
                    break;
                default:
                    Console.WriteLine("Unknown command: " + w[0]);
                    break;
            }
        }
        catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException)
        {
            // A missing word (IndexOutOfRangeException) or a number that does not parse
            // (FormatException) prints the usage. Other exceptions are not caught here.
            Console.WriteLine("Usage: wait S | click OBJECT METHOD [N] | stick H V | tap OBJECT | show | quit");
        }
    }

    /// <summary>
    /// Invariant culture, so a dot is always the decimal sign.
    /// </summary>
    static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    /// <summary>An object that shows: active in the scene.</summary>
    static GameObject Find(string name)
    {
        // The first Transform with that name wins. A repeated name such as Title, Money or Energy
        // gives whichever one the search reaches first.
        var found = UnityEngine.Object.FindObjectsOfType<Transform>().FirstOrDefault(t => t.name == name);
        if (found == null) Console.WriteLine("Nothing called " + name + " shows");
        return found?.gameObject;
    }

    /// <summary>What a UI button's click does, in one frame.</summary>
    static void Click(string name, string method, int? n)
    {
        var target = Find(name);
        if (target == null) return;
        // Only behaviours on the named object itself count, not those on its children, and the
        // first one with a public method of that name is used. GetMethod throws
        // AmbiguousMatchException when a type has several public methods of that name, and that is
        // not caught.
        var behaviour = target.GetComponentsInChildren<MonoBehaviour>().Where(b => b.gameObject == target)
            .Select(b => (b, m: b.GetType().GetMethod(method))).FirstOrDefault(p => p.m != null);
        var m = behaviour.m;
        var parameters = m?.GetParameters();
        // The method must take no argument when N is absent and exactly one when N is given. For
        // "click X M 2", M needs one parameter, and 2 is converted to that parameter's type, such
        // as float.
        if (m == null || parameters.Length > 1 || parameters.Length != (n == null ? 0 : 1))
        {
            Console.WriteLine(name + " has no click " + method + (n == null ? "" : " " + n));
            return;
        }
        m.Invoke(behaviour.b, n == null ? null : new[] { Convert.ChangeType(n.Value, parameters[0].ParameterType) });
        // One frame runs after the call, so its effects show before the next command.
        Engine.Frame();
    }

    /// <summary>A finger on the screen where the object shows, for one frame.</summary>
    static void Tap(string name)
    {
        var target = Find(name);
        if (target == null) return;
        // The player camera maps the object's world position to a screen point, and the tap lands
        // there.
        Input.Tap(PlayerController.Instance.cam.WorldToScreenPoint(target.transform.position));
        Engine.Frame();
    }

    /// <summary>
    /// Adds alpha only when it is below 1, with up to two decimals: 0.3 prints " alpha 0.3", and 1
    /// prints nothing.
    /// </summary>
    static string Alpha(Color c) => c.a < 1 ? " alpha " + c.a.ToString("0.##", CultureInfo.InvariantCulture) : "";

    /// <summary>
    /// Prints the time scale, each active canvas panel with its shown texts and images, each active
    /// room's contents, and the sounds playing.
    /// </summary>
    static void Show()
    {
        Console.WriteLine("time scale " + Time.timeScale);
        var canvas = CanvasManager.Instance.transform;
        for (int i = 0; i < canvas.childCount; i++)
        {
            var panel = canvas.GetChild(i).gameObject;
            // Panels are picked by their own active flag and items inside by activeInHierarchy, so
            // a hidden child and everything under it are skipped.
            if (!panel.activeSelf) continue;
            // Each Graphic is read as a Text or else cast to Image. Texts print quoted, with line
            // breaks shown as "; ". Images print their fill to two decimals, their alpha and their
            // sprite name.
            var items = panel.GetComponentsInChildren<Graphic>().Where(g => g.gameObject.activeInHierarchy).Select(g => g is Text t
                ? g.name + " \"" + t.text.Replace("\n", "; ") + "\"" + Alpha(g.color)
                : g.name + " fill " + ((Image)g).fillAmount.ToString("0.00", CultureInfo.InvariantCulture) + Alpha(g.color) + (((Image)g).sprite == null ? "" : " " + ((Image)g).sprite.name));
            Console.WriteLine(panel.name + ": " + string.Join(", ", items));
        }
        var fog = DoorsFogManager.Instance;
        var bot = UnityEngine.Object.FindObjectOfType<BotController>();
        for (int r = 0; r < fog.rooms.Length; r++)
        {
            // Rooms whose root is inactive are skipped entirely.
            if (!fog.rooms[r].activeSelf) continue;
            // Lists furniture with its world position, marked when its Marker shows, then each
            // door on either side of the room. Open wins over locked and locked over closed, and
            // the open icon is checked before the locked icon.
            var things = fog.rooms[r].GetComponentsInChildren<RoomObject>().Select(o => o.name + " " + o.transform.position + (o.pointObj.activeSelf ? " marked" : ""))
                .Concat(UnityEngine.Object.FindObjectsOfType<DoorObj>().Where(d => d.room1 == r || d.room2 == r)
                    .Select(d => d.name + (d.isOpen ? " open" : d.isLock ? " locked" : " closed") + (d.openObj.activeSelf ? ", open icon" : d.closeObj.activeSelf ? ", locked icon" : "")));
            // The player and the maniac are placed by RoomOf on their positions, not by room
            // triggers. Blood means a child named Blood(Clone). The maniac is prepended after the
            // player, so it comes first when both are in the room.
            if (House.RoomOf(PlayerController.Instance.transform.position) == r)
                things = things.Prepend("Player " + PlayerController.Instance.transform.position + " " + PlayerController.Instance.currentState
                    + (PlayerController.Instance.GetComponentsInChildren<Transform>().Any(t => t.name == "Blood(Clone)") ? ", blood" : ""));
            // Rotators in the room, found by RoomOf, with their y turn in whole degrees.
            things = things.Concat(UnityEngine.Object.FindObjectsOfType<Rotator>().Where(d => House.RoomOf(d.transform.position) == r)
                .Select(d => d.name + " " + d.transform.position + " turned " + d.transform.rotation.eulerAngles.y.ToString("0", CultureInfo.InvariantCulture)));
            if (House.RoomOf(bot.transform.position) == r)
                things = things.Prepend("Maniac " + bot.transform.position + (bot.lineOfSight.status == LineOfSight.Status.Alerted ? " ALERT" : ""));
            Console.WriteLine("Room " + House.rooms[r] + ": " + string.Join(", ", things));
        }
        var sound = SoundManager.Instance;
        // Only sources playing at a volume above 0 are listed, by object name.
        var playing = sound.GetComponentsInChildren<AudioSource>().Where(s => s.isPlaying && s.volume > 0).Select(s => s.name);
        Console.WriteLine("Sounds: " + string.Join(", ", playing));
    }
}

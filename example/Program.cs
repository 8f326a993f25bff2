/*
 * Drives the game from text: Main boots the "main" scene, then reads standard input one line at a
 * time until the input ends or Host.quit is set. Run splits each line into words and hands them to
 * Do, which finds objects or scripts and acts as a tap, key, message, slider drag, audio level or
 * printout would. A command that Do accepts is followed by one frame of Step seconds. One it
 * rejects prints a reason and runs no frame, so game time moves only on accepted commands.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The start: does the engine's host part. Loads scene "main", then reads one command a line and
/// turns it into what a player or the engine does, running a frame after each, until the input ends
/// or the game quits.
/// </summary>
public static class Program
{
    /// <summary>
    /// Seconds per frame. At time scale 1 this equals Host's fixed step, so each frame runs one
    /// FixedUpdate.
    /// </summary>
    const float Step = 0.02f;

    public static void Main()
    {
        Boot();
        string line;
        while (!Host.quit && (line = Console.ReadLine()) != null) Run(line);
    }

    public static void Boot()
    {
        // Builders must be registered before Start, which looks "main" up in Host.scenes.
        Scenes.Register();
        Host.Start("main");
        // Start has already run Awake and Start on the new scene; this frame gives it a first
        // FixedUpdate and Update before any command is read.
        Host.Frame(Step);
    }

    public static void Run(string line)
    {
        // Runs of spaces count as one separator. A blank line gives no words, so it skips Do and
        // the frame.
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        try
        {
            if (w.Length > 0 && Do(w)) Host.Frame(Step);
        }
        catch (Exception e)
        {
            // Bad numbers or KeyCode names throw FormatException or ArgumentException and echo the
            // line; any other exception prints in full, and the loop goes on to the next line.
            Console.WriteLine(e is FormatException || e is ArgumentException ? "bad value: " + line : e.ToString());
        }
    }

    /// <summary>An active object by name or tag; a clone answers to the name of its prefab.</summary>
    public static GameObject Find(string name) =>
        Host.Live().FirstOrDefault(g => g.name == name || g.name == name + "(Clone)" || g.tag == name);

    static bool Do(string[] w)
    {
        string arg = w.Length > 1 ? w[1] : "";
        // Tries the first argument alone, then all remaining words joined, so names with spaces
        // work: "show Main Camera" falls back to "Main Camera" unless something answers to "Main".
        GameObject g = Find(arg) ?? Find(string.Join(" ", w.Skip(1)));
        switch (w[0])
        {
            case "click":
                string[] part = arg.Split('.');
                // The argument reads as Type.Method; the first enabled live script of that type is
                // the target, called with one int when a third word is given.
                MonoBehaviour script = Host.Live().SelectMany(x => x.GetComponents<MonoBehaviour>())
                    .FirstOrDefault(b => b.enabled && b.GetType().Name == part[0]);
                object[] args = w.Length > 2 ? new object[] { int.Parse(w[2]) } : new object[0];
                // && binds tighter than ||, so Say runs when the script is missing, the argument
                // has no single dot, or Host.Call finds no method of that name and argument count.
                return script != null && part.Length == 2 && Host.Call(script, part[1], args, out _) || Say("no button " + arg);
            case "press":
                if (g == null) return Say("no active object " + arg);
                foreach (IPointerDownHandler h in g.GetComponents<IPointerDownHandler>()) h.OnPointerDown(new PointerEventData());
                return true;
            case "release":
                if (g == null) return Say("no active object " + arg);
                foreach (IPointerUpHandler h in g.GetComponents<IPointerUpHandler>()) h.OnPointerUp(new PointerEventData());
                return true;
            case "key":
                // Press only queues the key; returning true makes Run's frame the one in which it
                // is down.
                Host.Press(Enum.Parse<KeyCode>(arg));
                return true;
            case "wait":
                // Runs one frame short because Run adds the last: "wait 1" gives 1/0.02 = 50, so i
                // = 1..49 here and the 50th from Run.
                for (int i = 1; i < Math.Round(Number(arg) / Step); i++) Host.Frame(Step);
                return true;
            case "send":
                if (g == null || w.Length < 3) return Say("no active object " + arg);
                // The fourth word becomes the Collider of the object it names, or stays a string
                // when there is no such object or Collider; with three words the method gets no
                // arguments.
                object other = w.Length < 4 ? null : (object)Find(w[3])?.GetComponent<Collider>() ?? w[3];
                Host.Send(g, w[2], other == null ? new object[0] : new[] { other });
                return true;
            case "slide":
                ScrollPfPos scroll = Host.Live().Select(x => x.GetComponent<ScrollPfPos>()).FirstOrDefault(s => s != null);
                if (scroll == null) return Say("no active slider");
                scroll.sliderPf.value = Number(arg);
                // Called directly after the value is set, so the scroll reacts to the new
                // position.
                scroll.sliderChange();
                return true;
            case "beat":
                // GetSpectrumData copies this one level into the first sample; with no live
                // "music" object this throws and Run prints the exception.
                GameObject.Find("music").GetComponent<AudioSource>().bands = new[] { Number(arg) };
                return true;
            case "show":
                if (w.Length == 1)
                {
                    Console.WriteLine("scene " + SceneManager.GetActiveScene().name);
                    foreach (GameObject root in Host.Live().Where(x => x.transform.parent == null).ToArray()) Show(root.transform, "");
                }
                else if (g == null) return Say("no active object " + arg);
                else Show(g.transform, "");
                return true;
            default:
                return Say("unknown command " + w[0]);
        }
    }

    /// <summary>
    /// Invariant culture, so "0.5" parses the same under any machine locale.
    /// </summary>
    static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    static bool Say(string line)
    {
        Console.WriteLine(line);
        // False makes Run skip the frame for a rejected command.
        return false;
    }

    /// <summary>An active object and its active children, each with its Text, Animator parameters,
    /// Camera field of view or switched-off Collider.</summary>
    static void Show(Transform t, string indent)
    {
        // An inactive object hides its whole subtree.
        if (!t.gameObject.activeSelf) return;
        Console.WriteLine(indent + t.gameObject.name + " " + t.localPosition + string.Concat(t.gameObject.GetComponents<Component>().Select(c => c switch
        {
            Text x => " \"" + x.text + "\"",
            Animator a => " " + a,
            Camera m => " fov " + m.fieldOfView.ToString("F2"),
            Collider { enabled: false } => " collider off",
            _ => "",
        })));
        // Each level of children prints two spaces deeper.
        for (int i = 0; i < t.childCount; i++) Show(t.GetChild(i), indent + "  ");
    }
}

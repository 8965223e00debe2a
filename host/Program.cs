/*
 * Drives the game without a screen. The main loop loads scene 0 through the scene table. Each pass
 * then runs at most one queued input frame, at most one typed command and one engine frame, and
 * sleeps out the rest of the frame budget. A background thread feeds standard input into a
 * blocking queue. The loop takes from that queue only after the loaded scene has had a frame, no
 * touch frames are pending and any wait has passed. Commands reach the scene by reflection (call),
 * by object paths (set, show, touch, press) or through the engine's input, and every error is
 * printed instead of stopping the loop.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The start: loads scene 0, runs the frame loop on the main thread and, between frames, the
/// commands typed on standard input (one a line, one a frame), as Unity and a player's taps would.
/// </summary>
static class Program
{
    /// <summary>
    /// Filled by the reader thread and drained by Main at one line per frame; a null entry marks
    /// the end of standard input.
    /// </summary>
    static readonly BlockingCollection<string> commands = new BlockingCollection<string>();
    /// <summary>
    /// Real time in seconds before which Main takes no new command; only the wait command moves it.
    /// </summary>
    static float waitUntil;
    /// <summary>
    /// Scripted input, one action per frame; while any remain no command is taken, so a touch
    /// gesture finishes before the next line runs.
    /// </summary>
    static readonly Queue<Action> inputFrames = new Queue<Action>();

    static int Main()
    {
        // UTF-8 without a byte order mark, so non-ASCII texts print and read intact and no stray
        // mark starts the output.
        Console.OutputEncoding = new UTF8Encoding(false);
        Console.InputEncoding = new UTF8Encoding(false);
        // Background, so a reader blocked in ReadLine does not keep the process alive.
        new Thread(ReadCommands) { IsBackground = true }.Start();
        // The scene table is handed to the engine before the first load; index 0 is Welcome.
        Engine.Scenes = Scenes.Names;
        Engine.BuildScene = Scenes.Build;
        Engine.LoadNow(0);
        while (!Engine.QuitRequested)
        {
            DateTime start = DateTime.UtcNow;
            if (inputFrames.Count > 0) inputFrames.Dequeue()();
            // Commands are held while frameCount has not passed LoadFrame, so input never reaches
            // a scene on the frame it was loaded.
            bool started = Engine.frameCount > Engine.LoadFrame;
            if (started && inputFrames.Count == 0 && Time.realtimeSinceStartup >= waitUntil && commands.TryTake(out string line))
            {
                // The end-of-input marker from ReadCommands; the loop still finishes this frame,
                // then exits.
                if (line == null) Engine.QuitRequested = true;
                else Run(line);
            }
            Engine.Frame();
            Console.Out.Flush();
            // The frame budget minus the time already spent: at a targetFrameRate of 30, a pass
            // that took 10 ms sleeps 33 - 10 = 23 ms. Math.Max turns a rate of 0 or below into 1,
            // which gives a 1000 ms budget.
            int ms = 1000 / Math.Max(Application.targetFrameRate, 1) - (int)(DateTime.UtcNow - start).TotalMilliseconds;
            if (ms > 0) Thread.Sleep(ms);
        }
        Console.Out.Flush();
        Environment.Exit(0);
        return 0;
    }

    static void ReadCommands()
    {
        string line;
        while ((line = Console.ReadLine()) != null) commands.Add(line);
        // Posted after end of file so Main sees that input is over and quits, rather than looping
        // on with nothing left to read.
        commands.Add(null);
    }

    static void Run(string line)
    {
        // Splits off the command word only, and the rest keeps its inner spaces: "set A/B hello
        // world" gives "set" and "A/B hello world".
        string[] words = line.Trim().Split(new[] { ' ' }, 2);
        string rest = words.Length > 1 ? words[1].Trim() : "";
        // Blank lines and # comments are dropped before the echo, so they neither print nor count
        // as a failed command.
        if (words[0].Length == 0 || words[0].StartsWith("#")) return;
        Console.WriteLine("> " + line.Trim());
        try
        {
            switch (words[0])
            {
                case "call": Call(rest); break;
                case "set": Set(rest); break;
                // Seconds as invariant-culture text ("0.5"), added to real time, so the commands
                // that follow wait while frames keep running.
                case "wait": waitUntil = Time.realtimeSinceStartup + float.Parse(rest, CultureInfo.InvariantCulture); break;
                case "show": Show(rest); break;
                // The name must match a KeyCode member exactly; an unknown name throws an
                // ArgumentException, which prints as a short message.
                case "key": Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), rest)); break;
                case "touch": Touch(rest.Split(' ')); break;
                case "press": Press(rest); break;
                case "scene": Console.WriteLine("scene " + Application.loadedLevelName); break;
                case "quit": Engine.QuitRequested = true; break;
                default: Console.WriteLine("unknown command: " + words[0]); break;
            }
        }
        catch (Exception e)
        {
            // Call invokes handlers by reflection, which wraps their exceptions; unwrapping
            // reports the handler's own error.
            Exception inner = e is TargetInvocationException ? e.InnerException : e;
            // ArgumentExceptions, which the lookups here throw for a missing object, type or
            // method, print as their message only; anything else prints with its stack trace.
            Console.WriteLine("command failed: " + (inner is ArgumentException ? inner.Message : inner.ToString()));
        }
    }

    /// <summary>Finds an object by its path from a root, without creating what is not there.</summary>
    static GameObject Lookup(string path)
    {
        // Leading and trailing slashes are ignored: "/UI_GameMain/Trade/" is the root UI_GameMain,
        // then its child Trade.
        string[] parts = path.Trim('/').Split('/');
        // Among roots with the same name an active one wins, so a hidden one of that name does not
        // shadow it.
        Transform t = Engine.Roots.Where(g => g.name == parts[0]).OrderBy(g => g.activeSelf ? 0 : 1).Select(g => g.transform).FirstOrDefault();
        foreach (string part in parts.Skip(1))
        {
            if (t == null) break;
            // Only direct children are searched and the first exact name is taken; a missing step
            // makes t null and the loop stops.
            t = t.Cast<Transform>().FirstOrDefault(c => c.name == part);
        }
        if (t == null) throw new ArgumentException("no object at " + path);
        return t.gameObject;
    }

    /// <summary>call Type.Method [args]: a public handler, run as a scene's button runs it; an @path argument comes last and may hold spaces.</summary>
    static void Call(string rest)
    {
        string[] words = rest.Split(' ');
        int dot = words[0].LastIndexOf('.');
        // Splits at the last dot, so a namespaced type keeps its dots: "A.B.Run" is type "A.B",
        // method "Run". With no dot, dot is -1 and Substring throws an
        // ArgumentOutOfRangeException, which is reported as a message.
        string typeName = words[0].Substring(0, dot), methodName = words[0].Substring(dot + 1);
        // Looked up by full name in the assembly that holds UI_Welcome.
        Type type = typeof(UI_Welcome).Assembly.GetType(typeName) ?? throw new ArgumentException("no type " + typeName);
        string[] args = words.Skip(1).ToArray();
        int at = Array.FindIndex(args, a => a.StartsWith("@"));
        // Everything from the first @ argument on is joined back with spaces into one last
        // argument: "x @UI/Pane A" gives ["x", "@UI/Pane A"].
        if (at >= 0) args = args.Take(at).Concat(new[] { string.Join(" ", args.Skip(at)) }).ToArray();
        // Candidates share the name and the argument count. Overloads without string parameters
        // are tried first, so "3" binds to an int overload before a string one, and the first
        // whose arguments all convert wins.
        MethodInfo method = type.GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static)
            .Where(m => m.Name == methodName && m.GetParameters().Length == args.Length)
            .OrderBy(m => m.GetParameters().Any(p => p.ParameterType == typeof(string)) ? 1 : 0)
            .FirstOrDefault(m => Convertible(m.GetParameters(), args)) ?? throw new ArgumentException("no method " + words[0]);
        // Instance methods run on the first component of that type found under the roots,
        // searching active roots first.
        object target = method.IsStatic ? null : FindComponent(type) ?? throw new ArgumentException("no " + typeName + " in the scene");
        ParameterInfo[] ps = method.GetParameters();
        object[] values = ps.Select((p, i) => Convert(args[i], p.ParameterType)).ToArray();
        object result = method.Invoke(target, values);
        // A returned IEnumerator is started as a coroutine on the target; a static method's result
        // is dropped, because it has no MonoBehaviour target.
        if (result is IEnumerator e && target is MonoBehaviour mb) mb.StartCoroutine(e);
    }

    static bool Convertible(ParameterInfo[] ps, string[] args)
    {
        for (int i = 0; i < ps.Length; i++)
        {
            // A trial conversion: any exception means this overload cannot take these arguments.
            try { Convert(args[i], ps[i].ParameterType); } catch { return false; }
        }
        return true;
    }

    static object Convert(string arg, Type type)
    {
        if (arg.StartsWith("@"))
        {
            // @path arguments are resolved with GameObject.Find; a GameObject parameter gets the
            // object, and any other type gets the component of that type on it.
            GameObject go = GameObject.Find(arg.Substring(1)) ?? throw new ArgumentException("no object at " + arg);
            return type == typeof(GameObject) ? go : (object)go.GetComponent(type);
        }
        if (type == typeof(string)) return arg;
        // Enum values by member name, e.g. a GameView parameter takes "Play".
        if (type.IsEnum) return Enum.Parse(type, arg);
        // Other types are converted with the invariant culture, so "1.5" becomes the float 1.5
        // whatever the machine's locale.
        return System.Convert.ChangeType(arg, type, CultureInfo.InvariantCulture);
    }

    static Component FindComponent(Type type)
    {
        // Within a root, Find walks depth-first, checking each object before its children in their
        // order.
        foreach (GameObject root in Engine.Roots.OrderBy(g => g.activeSelf ? 0 : 1))
        {
            Component c = Find(root.transform, type);
            if (c != null) return c;
        }
        return null;
    }

    static Component Find(Transform t, Type type)
    {
        Component c = t.gameObject.FindComponent(type);
        if (c != null) return c;
        foreach (Transform child in t)
        {
            c = Find(child, type);
            if (c != null) return c;
        }
        return null;
    }

    /// <summary>touch path [path...]: finger down on the first card, moving over the others, up - a frame each.</summary>
    static void Touch(string[] paths)
    {
        // All paths are resolved before any frame is queued, so a bad path fails the command
        // without leaving a half-done gesture.
        Transform[] cards = paths.Select(p => Lookup(p).transform).ToArray();
        // For "touch a b" this queues five frames: Began over a, Moved over a, Moved over b,
        // Ended, then the object under the pointer and the touch are cleared; Main runs one of
        // them per frame.
        inputFrames.Enqueue(() => { Physics.Under = cards[0]; Input.SetTouch(TouchPhase.Began, Vector2.zero); });
        foreach (Transform card in cards) inputFrames.Enqueue(() => { Physics.Under = card; Input.SetTouch(TouchPhase.Moved, new Vector2(2, 0)); });
        // Under stays on the last card for the Ended frame, so the release lands where the finger
        // stopped.
        inputFrames.Enqueue(() => Input.SetTouch(TouchPhase.Ended, Vector2.zero));
        inputFrames.Enqueue(() => { Physics.Under = null; Input.ClearTouch(); });
    }

    /// <summary>press path seconds: pointer down on the object there, up after the seconds.</summary>
    static void Press(string rest)
    {
        string[] words = rest.Split(' ');
        GameObject go = Lookup(words[0]);
        // The same event data goes to the down call and the later up call, with the pressed object
        // as the raycast hit.
        PointerEventData data = new PointerEventData { pointerCurrentRaycast = new RaycastResult { gameObject = go } };
        go.FindComponent<IPointerDownHandler>().OnPointerDown(data);
        // The up call is scheduled on the engine after the given seconds, so the commands after
        // press run while the pointer is still down.
        Engine.After(float.Parse(words[1], CultureInfo.InvariantCulture), () => go.FindComponent<IPointerUpHandler>().OnPointerUp(data));
    }

    /// <summary>set path text: types into an InputField (the scene holds the field the code reads), moves a Slider, flips a Toggle (true/false), or sets a Text.</summary>
    static void Set(string rest)
    {
        string[] words = rest.Split(new[] { ' ' }, 2);
        // Uses GameObject.Find, not Lookup; with no text after the path, the value is empty.
        GameObject go = GameObject.Find(words[0]) ?? throw new ArgumentException("no object at " + words[0]);
        string text = words.Length > 1 ? words[1] : "";
        Text label = go.FindComponent<Text>();
        Slider slider = go.FindComponent<Slider>();
        Toggle toggle = go.FindComponent<Toggle>();
        // Checked in this order: Slider, then Toggle, then a Text only when the object has no
        // InputField; an object with an InputField gets its text through the field.
        if (slider != null) slider.value = float.Parse(text, CultureInfo.InvariantCulture);
        else if (toggle != null) toggle.isOn = bool.Parse(text);
        else if (label != null && go.FindComponent<InputField>() == null) label.text = text;
        else go.GetComponent<InputField>().text = text;
    }

    /// <summary>show [path]: the tree below it - names, active flags, texts, pictures, raised cards - in place of a screen.</summary>
    static void Show(string path)
    {
        if (path.Length > 0) Print(Lookup(path).transform, 0);
        else foreach (GameObject root in Engine.Roots) Print(root.transform, 0);
    }

    static void Print(Transform t, int depth)
    {
        GameObject go = t.gameObject;
        // Two spaces of indent per depth, so a hidden child of a root prints as "  Trade (off)".
        StringBuilder line = new StringBuilder(new string(' ', depth * 2)).Append(go.name);
        if (!go.activeSelf) line.Append(" (off)");
        Text text = go.FindComponent<Text>();
        // Markers follow the name in a fixed order: quoted text, [input], {sprite}, up for a
        // raised card, then [x] or [ ] for a toggle.
        if (text != null && text.text.Length > 0) line.Append(" \"").Append(text.text).Append('"');
        InputField input = go.FindComponent<InputField>();
        if (input != null) line.Append(" [").Append(input.text).Append(']');
        Image image = go.FindComponent<Image>();
        if (image != null && image.sprite != null) line.Append(" {").Append(image.sprite.name).Append('}');
        CardInfo card = go.FindComponent<CardInfo>();
        if (card != null && card.up) line.Append(" up");
        Toggle toggle = go.FindComponent<Toggle>();
        if (toggle != null) line.Append(toggle.isOn ? " [x]" : " [ ]");
        Console.WriteLine(line);
        foreach (Transform child in t) Print(child, depth + 1);
    }
}

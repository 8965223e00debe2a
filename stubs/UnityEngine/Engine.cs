// Stand-in for the Unity engine (not Unity itself): the player loop - Start/Update, coroutines,
// Invoke, timers, work queued for the main thread, and scene loading through the host's scene table.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>The host drives this: it builds scenes on request and calls Frame once a frame.</summary>
    public static class Engine
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        static readonly List<Behaviour> live = new List<Behaviour>();
        static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly ConcurrentQueue<Action> mainQueue = new ConcurrentQueue<Action>();
        static readonly Stopwatch clock = Stopwatch.StartNew();
        static object pendingLevel;

        /// <summary>Scene names by build index.</summary>
        public static string[] Scenes = new string[0];
        /// <summary>Builds the named scene's objects (the host's scene table).</summary>
        public static Action<string> BuildScene = name => { };
        public static int frameCount { get; private set; }
        public static bool QuitRequested { get; set; }
        public static int LoadedLevel { get; private set; }
        /// <summary>The frame at whose end the last scene was loaded: its objects start in the next one.</summary>
        public static int LoadFrame { get; private set; }
        public static IEnumerable<GameObject> Roots { get { return roots.ToList(); } }

        internal static float Now { get { return (float)clock.Elapsed.TotalSeconds; } }

        public static void RunOnMainThread(Action action) { mainQueue.Enqueue(action); }

        internal static void Register(Behaviour b) { if (!live.Contains(b)) live.Add(b); }

        public static void LoadLevel(object level) { pendingLevel = level; }

        public static void LoadNow(object level)
        {
            // A name that is not in Scenes still gets built here, with LoadedLevel set to -1,
            // whereas Unity logs an error and loads nothing for a scene missing from the build
            // settings.
            int index = level is int i ? i : Array.IndexOf(Scenes, (string)level);
            string name = level as string ?? Scenes[index];
            foreach (GameObject g in roots.ToList()) if (!g.keepOnLoad) g.DestroyNow();
            LoadedLevel = index;
            LoadFrame = frameCount;
            Console.WriteLine("[scene] " + name);
            BuildScene(name);
        }

        public static void Frame()
        {
            frameCount++;
            Time.Advance(Now);
            while (mainQueue.TryDequeue(out Action a)) Safe(a);
            live.RemoveAll(b => b.destroyed);
            foreach (Behaviour b in live.ToList())
            {
                if (b.isActiveAndEnabled && !b.started) { b.started = true; Safe(() => b.Message("Start")); }
            }
            foreach (Behaviour b in live.ToList())
            {
                if (b.isActiveAndEnabled && b.started) Safe(() => b.Message("Update"));
            }
            foreach (MonoBehaviour m in live.OfType<MonoBehaviour>().ToList())
            {
                foreach (Coroutine c in m.coroutines.ToList()) if (!c.done && Ready(c)) Step(m, c);
            }
            foreach (Invocation inv in invokes.ToList())
            {
                if (inv.due > Time.time || !invokes.Contains(inv)) continue;
                if (inv.rate < 0) invokes.Remove(inv); else inv.due += Math.Max(inv.rate, 0.001f);
                if (inv.action != null) Safe(inv.action);
                else if (inv.target == null) invokes.Remove(inv);
                else Safe(() => Behaviour.FindMethod(inv.target.GetType(), inv.method).Invoke(inv.target, null));
            }
            if (pendingLevel != null) { object l = pendingLevel; pendingLevel = null; LoadNow(l); }
            Input.EndFrame();
        }

        static bool Ready(Coroutine c)
        {
            switch (c.waitingOn)
            {
                case null: return true;
                case int frame: return frameCount > frame;
                case WaitForSeconds w: return Time.time >= w.until;
                case Coroutine other: return other.done;
                case CustomYieldInstruction y: return !y.keepWaiting;
                default: return true;
            }
        }

        /// <summary>Runs the coroutine up to its next yield, as Unity does at StartCoroutine and each frame.</summary>
        internal static void Step(MonoBehaviour m, Coroutine c)
        {
            c.waitingOn = null;
            while (!c.done)
            {
                IEnumerator top = c.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Failed(e); moved = false; c.stack.Clear(); }
                if (!moved)
                {
                    if (c.stack.Count > 0) c.stack.Pop();
                    if (c.stack.Count == 0) { c.done = true; m.coroutines.Remove(c); }
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator e2) { c.stack.Push(e2); continue; }
                if (y is WaitForSeconds w) w.until = Time.time + w.seconds;
                c.waitingOn = y ?? (object)frameCount;
                return;
            }
        }

        internal static void AddInvoke(MonoBehaviour target, string method, float time, float rate)
        {
            invokes.Add(new Invocation { target = target, method = method, due = Time.time + time, rate = rate });
        }

        internal static void CancelInvoke(MonoBehaviour target, string method)
        {
            invokes.RemoveAll(i => i.target == target && (method == null || i.method == method));
        }

        internal static bool IsInvoking(MonoBehaviour target, string method)
        {
            return invokes.Any(i => i.target == target && i.method == method);
        }

        /// <summary>Runs an action on the main thread once the given seconds have passed.</summary>
        public static void After(float seconds, Action action)
        {
            invokes.Add(new Invocation { action = action, due = Time.time + seconds, rate = -1 });
        }

        internal static void Safe(Action a)
        {
            try { a(); }
            catch (TargetInvocationException e) { Failed(e.InnerException); }
            catch (Exception e) { Failed(e); }
        }

        /// <summary>An exception in a script ends that call only, as in Unity; it goes to the error output.</summary>
        static void Failed(Exception e) { Console.Error.WriteLine("[exception] " + e); }

        class Invocation
        {
            public MonoBehaviour target;
            public string method;
            public Action action;
            public float due, rate;
        }
    }
}

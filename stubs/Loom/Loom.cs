// Stand-in for Loom, a third-party Unity thread helper (not Loom itself): work runs on a worker
// thread, and what it queues runs on the main thread in the next frame.
using System;
using System.Threading;
using UnityEngine;

public static class Loom
{
    public static void RunAsync(Action action)
    {
        ThreadPool.QueueUserWorkItem(_ =>
        {
            try { action(); }
            catch (Exception e) { Debug.LogError(e); }
        });
    }

    public static void QueueOnMainThread(Action action) { Engine.RunOnMainThread(action); }
}

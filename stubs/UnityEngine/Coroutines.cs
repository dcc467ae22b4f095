// Stand-in for the Unity engine's coroutines and Invoke timers, written for this project.
// What it really does: StartCoroutine runs the enumerator to its first yield at once; EngineHost.Step then
// resumes it after Update (yield null, a nested IEnumerator, another Coroutine, an AsyncOperation) or at the
// end of the frame (WaitForEndOfFrame). Coroutines end when their object is deactivated or destroyed. Invoke/InvokeRepeating call the named method when scaled time reaches it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object waitFor;
        internal int yieldFrame;
        internal bool done;

        internal Coroutine() { }
    }

    public sealed class WaitForEndOfFrame
    {
    }

    internal static class Coroutines
    {
        static readonly List<Coroutine> running = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine co = new Coroutine();
            co.owner = owner;
            co.stack.Push(routine);
            running.Add(co);
            Advance(co);
            return co;
        }

        static void Finish(Coroutine co)
        {
            co.done = true;
            co.stack.Clear();
            running.Remove(co);
        }

        static void Advance(Coroutine co)
        {
            while (!co.done)
            {
                IEnumerator top = co.stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Finish(co);
                    return;
                }
                if (co.done) return;    // stopped from inside
                if (!moved)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) { Finish(co); return; }
                    continue;
                }
                object cur = top.Current;
                if (cur is IEnumerator)
                {
                    co.stack.Push((IEnumerator)cur);
                    continue;
                }
                co.waitFor = cur;
                co.yieldFrame = Time.frameCount;
                return;
            }
        }

        static bool Ready(Coroutine co)
        {
            object w = co.waitFor;
            if (w is WaitForEndOfFrame) return false;
            if (co.yieldFrame >= Time.frameCount) return false;
            if (w is Coroutine) return ((Coroutine)w).done;
            if (w is AsyncOperation) return ((AsyncOperation)w).isDone;
            return true;
        }

        /// <summary>endOfFrame false: after Update; true: WaitForEndOfFrame waiters.</summary>
        internal static void RunPhase(bool endOfFrame)
        {
            foreach (Coroutine co in running.ToArray())
            {
                if (co.done) continue;
                if (co.owner.destroyed || !co.owner.go.activeInHierarchy) { Finish(co); continue; }
                bool ready = endOfFrame ? co.waitFor is WaitForEndOfFrame : Ready(co);
                if (ready) Advance(co);
            }
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (Coroutine co in running.ToArray())
            {
                if (co.owner == owner) Finish(co);
            }
        }

        internal static void Clear()
        {
            running.Clear();
        }
    }

    internal static class Invokes
    {
        sealed class Entry
        {
            internal MonoBehaviour owner;
            internal string method;
            internal float due;
            internal float repeat;      // < 0: once
        }

        static readonly List<Entry> entries = new List<Entry>();

        internal static void Add(MonoBehaviour owner, string method, float time, float repeat)
        {
            Entry e = new Entry();
            e.owner = owner;
            e.method = method;
            e.due = Time.time + time;
            e.repeat = repeat;
            entries.Add(e);
        }

        internal static void Cancel(MonoBehaviour owner, string method)
        {
            entries.RemoveAll(e => ReferenceEquals(e.owner, owner) && (method == null || e.method == method));
        }

        internal static bool IsInvoking(MonoBehaviour owner, string method)
        {
            return entries.Exists(e => ReferenceEquals(e.owner, owner) && e.method == method);
        }

        internal static void Run()
        {
            foreach (Entry e in entries.ToArray())
            {
                int guard = 0;
                while (entries.Contains(e) && e.due <= Time.time + 1e-5f && guard++ < 100)
                {
                    if (e.owner.destroyed) { entries.Remove(e); break; }
                    if (e.repeat > 0f) e.due += e.repeat;
                    else entries.Remove(e);
                    MethodInfo m = Messages.Find(e.owner.GetType(), e.method);
                    if (m == null)
                    {
                        Debug.LogError("Trying to Invoke method: " + e.owner.GetType().Name + "." + e.method + " couldn't be called.");
                        break;
                    }
                    Lifecycle.Call(e.owner, m, null);
                    if (e.repeat <= 0f) break;
                }
            }
        }

        internal static void Clear()
        {
            entries.Clear();
        }
    }
}

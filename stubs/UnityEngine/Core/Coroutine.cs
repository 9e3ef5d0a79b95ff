// Stand-in for the Unity engine: coroutines, the yield instructions, run by EngineLoop.Frame.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal string methodName;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        internal object waitingOn;
        internal int resumeFrame;
        internal float resumeTime;
        internal bool endOfFrame;
    }

    // The list of running coroutines.
    internal static class Coroutines
    {
        internal static readonly List<Coroutine> running = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            Coroutine c = new Coroutine { owner = owner, methodName = methodName };
            c.stack.Push(routine);
            running.Add(c);
            Step(c);
            return c;
        }

        internal static void Stop(MonoBehaviour owner, Predicate<Coroutine> match)
        {
            foreach (Coroutine c in running.ToArray())
                if (c.owner == (object)owner && !c.done && match(c)) Finish(c);
        }

        internal static void StopFor(GameObject go)
        {
            foreach (Coroutine c in running.ToArray())
                if ((object)c.owner.owner == go) Finish(c);
        }

        static void Finish(Coroutine c)
        {
            c.done = true;
            running.Remove(c);
        }

        // Runs the coroutine until its next yield and records what it waits on.
        static void Step(Coroutine c)
        {
            while (!c.done)
            {
                if (c.owner.destroyed || c.owner.owner == null || c.owner.owner.destroyed) { Finish(c); return; }
                IEnumerator top = c.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Finish(c);
                    return;
                }
                if (!more)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0) { Finish(c); return; }
                    continue;
                }
                object y = top.Current;
                c.waitingOn = null; c.endOfFrame = false;
                c.resumeFrame = Time.frameCount + 1;
                c.resumeTime = 0f;
                if (y is WaitForSeconds) c.resumeTime = Time.time + ((WaitForSeconds)y).seconds;
                else if (y is WaitForEndOfFrame) { c.endOfFrame = true; c.resumeFrame = EngineLoop.inFrame ? Time.frameCount : Time.frameCount + 1; }
                else if (y is Coroutine || y is AsyncOperation) c.waitingOn = y;
                else if (y is IEnumerator)
                {
                    c.stack.Push((IEnumerator)y);
                    continue;
                }
                return;
            }
        }

        static bool Ready(Coroutine c, bool endOfFrame)
        {
            if (c.endOfFrame != endOfFrame) return false;
            if (Time.frameCount < c.resumeFrame) return false;
            if (Time.time < c.resumeTime) return false;
            if (c.waitingOn is Coroutine) return ((Coroutine)c.waitingOn).done;
            if (c.waitingOn is AsyncOperation) return ((AsyncOperation)c.waitingOn).isDone;
            return true;
        }

        // Resumes the coroutines whose wait is over (after Update, or at the end of the frame).
        internal static void Run(bool endOfFrame)
        {
            foreach (Coroutine c in running.ToArray())
                if (!c.done && Ready(c, endOfFrame)) Step(c);
        }
    }
}

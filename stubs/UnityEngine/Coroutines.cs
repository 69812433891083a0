// Stand-in for Unity's coroutine types: WaitForSeconds, WaitForSecondsRealtime, AsyncOperation and
// Coroutine (engine not available here). A coroutine runs at once up to its first yield, then is
// resumed by Engine.Frame after Update (at most once a frame): null waits a frame; WaitForSeconds
// scaled time, WaitForSecondsRealtime unscaled time, and one that has run out resumes in that pass,
// even in the frame it began (a WaitForSeconds(0) started in FixedUpdate resumes after that frame's
// Update); an IEnumerator runs to its end first, an AsyncOperation until isDone. It stops when its
// behaviour's object is deactivated or destroyed, or on an exception (logged).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForSecondsRealtime
    {
        internal readonly float seconds;
        public WaitForSecondsRealtime(float time) { seconds = time; }
    }

    /// Done once MarkDone is called (from any thread).
    public class AsyncOperation
    {
        private volatile bool done;
        public bool isDone => done;
        internal void MarkDone() { done = true; }
    }

    public sealed class Coroutine
    {
        internal readonly MonoBehaviour owner;
        private readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        private object wait;     // what the routine yielded last
        private double until;    // end of a WaitForSeconds(Realtime)
        private int lastFrame;   // frame of the last step
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
        }

        /// Runs the routine (and the nested ones) up to the next yield that waits.
        internal void Step()
        {
            lastFrame = Time.frameCount;
            while (!done && stack.Count > 0)
            {
                IEnumerator top = stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e)
                {
                    Engine.LogException(e, Engine.Where(top.GetType(), "MoveNext"));
                    break;
                }
                if (done) return;
                if (!moved) { stack.Pop(); continue; }
                wait = top.Current;
                if (wait is IEnumerator nested) { stack.Push(nested); continue; }
                if (wait is WaitForSeconds w) until = Time.now + w.seconds;
                else if (wait is WaitForSecondsRealtime r) until = Time.unscaledNow + r.seconds;
                return;
            }
            Stop();
        }

        private bool Ready()
        {
            switch (wait)
            {
                case WaitForSeconds _: return Time.now >= until - 1e-5;
                case WaitForSecondsRealtime _: return Time.unscaledNow >= until - 1e-5;
                case AsyncOperation op: return op.isDone;
                default: return true;
            }
        }

        internal void Stop()
        {
            done = true;
            stack.Clear();
            wait = null;
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (Coroutine c in Engine.coroutines)
                if (ReferenceEquals(c.owner, owner)) c.Stop();
        }

        /// The frame's pass, after Update.
        internal static void RunAll()
        {
            foreach (Coroutine c in Engine.coroutines.ToArray())
            {
                if (c.done) continue;
                if (c.owner.destroyed || !c.owner.go.activeInHierarchy) { c.Stop(); continue; }
                if ((c.lastFrame != Time.frameCount || c.wait is WaitForSeconds || c.wait is WaitForSecondsRealtime) && c.Ready()) c.Step();
            }
            Engine.coroutines.RemoveAll(c => c.done);
        }
    }
}

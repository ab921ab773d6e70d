// Stand-in for UnityEngine (Unity engine): coroutines and the yield instructions they wait on.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;

        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    /// <summary>
    /// Unlike Unity's CustomYieldInstruction, this one does not implement IEnumerator, so it has no
    /// MoveNext, Current or Reset; the runner only polls keepWaiting.
    /// </summary>
    public abstract class CustomYieldInstruction
    {
        public abstract bool keepWaiting { get; }
    }

    /// <summary>
    /// Only isDone is modelled here, while Unity's AsyncOperation also has progress, priority,
    /// allowSceneActivation and a completed event.
    /// </summary>
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string methodName;
        internal bool done;
        internal object waitFor;
        internal int yieldFrame;
        internal long yieldSeq;
        internal double resumeAt;
        internal List<Coroutine> waiters = new List<Coroutine>();

        internal Coroutine() { }
    }

    // runs every coroutine; the frame loop calls Resume and EndOfFrame
    internal static class Coroutines
    {
        internal static List<Coroutine> running = new List<Coroutine>();
        static long seq;

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            GameObject go = owner.gameObject;
            if (owner.destroyed || go == null || go.isAsset || !go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine { owner = owner, routine = routine, methodName = methodName };
            running.Add(c);
            Step(c);
            return c;
        }

        static void Step(Coroutine c)
        {
            try
            {
                if (!c.routine.MoveNext())
                {
                    Finish(c);
                    return;
                }
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                Finish(c);
                return;
            }
            if (c.done) return;
            object current = c.routine.Current;
            c.yieldFrame = Time.s_FrameCount;
            c.yieldSeq = ++seq;
            c.waitFor = current;
            if (current is WaitForSeconds ws) c.resumeAt = Time.s_Time + ws.m_Seconds;
            else if (current is IEnumerator nested && !(current is CustomYieldInstruction))
            {
                Coroutine child = Start(c.owner, nested, null);
                c.waitFor = child != null && !child.done ? child : null;
            }
            if (c.waitFor is Coroutine waited)
            {
                if (waited.done) c.waitFor = null;
                else waited.waiters.Add(c);
            }
        }

        static void Finish(Coroutine c)
        {
            if (c.done) return;
            c.done = true;
            running.Remove(c);
            foreach (Coroutine w in c.waiters)
                if (!w.done && w.waitFor == c) Step(w);
        }

        internal static void Stop(MonoBehaviour owner, Predicate<Coroutine> match)
        {
            foreach (Coroutine c in running.ToArray())
            {
                if (c.owner != owner || !match(c)) continue;
                c.done = true;
                running.Remove(c);
            }
        }

        internal static void StopAll(MonoBehaviour owner) { Stop(owner, c => true); }

        // after Update: coroutines waiting on null, WaitForSeconds, AsyncOperation or a CustomYieldInstruction
        internal static void Resume()
        {
            foreach (Coroutine c in running.ToArray())
            {
                if (c.done || c.yieldFrame >= Time.s_FrameCount) continue;
                object w = c.waitFor;
                bool ready;
                if (w is WaitForEndOfFrame || w is Coroutine) ready = false;
                else if (w is WaitForSeconds) ready = Time.s_Time >= c.resumeAt - 1e-5;
                else if (w is AsyncOperation op) ready = op.isDone;
                else if (w is CustomYieldInstruction cy)
                {
                    try { ready = !cy.keepWaiting; }
                    catch (Exception e) { Debug.LogException(e); ready = true; }
                }
                else ready = true;
                if (ready) Step(c);
            }
        }

        internal static void EndOfFrame()
        {
            long mark = seq;
            foreach (Coroutine c in running.ToArray())
                if (!c.done && c.waitFor is WaitForEndOfFrame && c.yieldSeq <= mark) Step(c);
        }

        internal static void Clear()
        {
            foreach (Coroutine c in running) c.done = true;
            running.Clear();
        }
    }
}

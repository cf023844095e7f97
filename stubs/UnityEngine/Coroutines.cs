// Stand-in for UnityEngine (Unity engine): coroutines and yield instructions (Coroutine, WaitForSeconds, WaitForEndOfFrame), stepped by the frame loop.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour Owner;
        internal readonly Stack<IEnumerator> Stack = new Stack<IEnumerator>();
        internal bool Done;
        internal WaitKind Kind;
        internal int SetFrame;
        internal float WaitUntilTime;
        internal Coroutine WaitCoroutine;
        internal AsyncOperation WaitOperation;
    }

    internal enum WaitKind { NextFrame, Seconds, EndOfFrame, Coroutine, Operation }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float Seconds;
        public WaitForSeconds(float seconds) { Seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    // Runs every coroutine of every MonoBehaviour; the frame loop calls Tick and EndOfFrame.
    internal static class Coroutines
    {
        private static readonly List<Coroutine> _all = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { Owner = owner };
            co.Stack.Push(routine);
            _all.Add(co);
            Step(co);
            return co;
        }

        internal static void Stop(MonoBehaviour owner, Predicate<Coroutine> match)
        {
            foreach (var co in _all.ToArray())
                if (co.Owner == (object)owner && !co.Done && match(co)) Finish(co);
        }

        internal static void StopAll(MonoBehaviour owner) { Stop(owner, c => true); }

        internal static void Clear() { _all.Clear(); }

        private static void Finish(Coroutine co)
        {
            co.Done = true;
            co.Stack.Clear();
            _all.Remove(co);
        }

        private static void Step(Coroutine co)
        {
            while (!co.Done)
            {
                if (co.Stack.Count == 0) { Finish(co); return; }
                var top = co.Stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); Finish(co); return; }
                if (co.Done) return;
                if (!moved)
                {
                    co.Stack.Pop();
                    if (co.Stack.Count == 0) { Finish(co); ResumeWaiters(co); return; }
                    continue;
                }
                var y = top.Current;
                co.SetFrame = Time.frameCount;
                switch (y)
                {
                    case null: co.Kind = WaitKind.NextFrame; return;
                    case WaitForSeconds w: co.Kind = WaitKind.Seconds; co.WaitUntilTime = Time.time + w.Seconds; return;
                    case WaitForEndOfFrame _: co.Kind = WaitKind.EndOfFrame; return;
                    case Coroutine c:
                        if (c.Done) continue;
                        co.Kind = WaitKind.Coroutine; co.WaitCoroutine = c; return;
                    case AsyncOperation op: co.Kind = WaitKind.Operation; co.WaitOperation = op; return;
                    case IEnumerator e: co.Stack.Push(e); continue;
                    default: co.Kind = WaitKind.NextFrame; return;
                }
            }
        }

        // A coroutine that waits on one that just ended goes on in the same frame.
        private static void ResumeWaiters(Coroutine finished)
        {
            foreach (var w in _all.ToArray())
                if (!w.Done && w.Kind == WaitKind.Coroutine && w.WaitCoroutine == finished && IsRunnable(w)) Step(w);
        }

        private static bool Ready(Coroutine co)
        {
            switch (co.Kind)
            {
                case WaitKind.NextFrame: return co.SetFrame < Time.frameCount;
                case WaitKind.Seconds: return co.SetFrame < Time.frameCount && Time.time >= co.WaitUntilTime;
                case WaitKind.Coroutine: return co.WaitCoroutine.Done;
                case WaitKind.Operation: return co.WaitOperation.isDone;
                default: return false;
            }
        }

        // After Update: resume the coroutines whose wait is over.
        internal static void Tick()
        {
            foreach (var co in _all.ToArray())
            {
                if (co.Done || co.Kind == WaitKind.EndOfFrame) continue;
                if (!IsRunnable(co)) continue;
                if (Ready(co)) Step(co);
            }
        }

        internal static void EndOfFrame()
        {
            foreach (var co in _all.ToArray())
                if (!co.Done && co.Kind == WaitKind.EndOfFrame && IsRunnable(co)) Step(co);
        }

        private static bool IsRunnable(Coroutine co)
        {
            var o = co.Owner;
            if (Object.IsNull(o)) { Finish(co); return false; }
            return o._gameObject != null && o._gameObject.activeInHierarchy;
        }
    }
}

// Stand-in for the game engine (UnityEngine): coroutines and the yield instructions the project's
// scripts use. Written from the callers, not from the engine.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Coroutine
    {
        internal Behaviour owner;
        internal IEnumerator routine;
        internal Wait wait;
        internal double until;
        internal int frame;
        internal bool done;
    }

    /// <summary>Waits in scaled time.</summary>
    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>Waits in unscaled time.</summary>
    public class WaitForSecondsRealtime
    {
        internal readonly float seconds;
        public WaitForSecondsRealtime(float time) { seconds = time; }
    }

    /// <summary>Waits for the next physics step.</summary>
    public sealed class WaitForFixedUpdate { }

    internal enum Wait { Frame, Scaled, Realtime, Fixed }

    internal static class Coroutines
    {
        static readonly List<Coroutine> running = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (owner.Dead || !owner.gameObject.activeInHierarchy || !owner.gameObject.InScene)
            {
                Debug.Log("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine { owner = owner, routine = routine };
            running.Add(co);
            Advance(co);
            return co;
        }

        static void Advance(Coroutine co)
        {
            bool more;
            try { more = co.routine.MoveNext(); }
            catch (Exception e) { World.LogException(e); more = false; }
            if (!more) co.done = true;
            if (co.done) return;
            object y = co.routine.Current;
            co.frame = World.frame;
            co.wait = Wait.Frame;
            // Any other yielded object, a Coroutine included, resumes one frame later in this
            // stub, whereas Unity waits for a yielded Coroutine to finish.
            if (y is WaitForSeconds s) { co.wait = Wait.Scaled; co.until = World.time + s.seconds; }
            else if (y is WaitForSecondsRealtime r) { co.wait = Wait.Realtime; co.until = World.unscaledTime + r.seconds; }
            else if (y is WaitForFixedUpdate) co.wait = Wait.Fixed;
        }

        /// <summary>Physics phase: those waiting on WaitForFixedUpdate; else the frame's own waits.
        /// A coroutine never resumes in the frame it yielded.</summary>
        internal static void Resume(bool fixedStep)
        {
            foreach (Coroutine co in running.ToArray())
            {
                if (co.done) continue;
                bool go;
                if (fixedStep) go = co.wait == Wait.Fixed;
                else if (co.frame >= World.frame) go = false;
                else if (co.wait == Wait.Frame) go = true;
                else if (co.wait == Wait.Scaled) go = World.time + 1e-4 >= co.until;
                else if (co.wait == Wait.Realtime) go = World.unscaledTime + 1e-4 >= co.until;
                else go = false;
                if (go) Advance(co);
            }
            running.RemoveAll(c => c.done);
        }

        internal static void Stop(Behaviour owner, IEnumerator routine)
        {
            foreach (Coroutine co in running)
            {
                if (ReferenceEquals(co.owner, owner) && ReferenceEquals(co.routine, routine)) co.done = true;
            }
        }

        internal static void StopAll(Behaviour owner)
        {
            foreach (Coroutine co in running)
            {
                if (ReferenceEquals(co.owner, owner)) co.done = true;
            }
        }

        internal static void Clear() { running.Clear(); }
    }
}

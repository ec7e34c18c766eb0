// The frame loop that Unity runs and that the host and the tests drive instead: Step runs one
// frame (Start, Update, coroutines, Invoke timers); RunUntilIdle steps until only waits on the
// virtual clock are left (what runs frame after frame with nothing else to wait on, an animation
// or a poll, waits for the clock too); Advance moves the clock forward, running what falls due on
// the way.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;

namespace UnityEngine
{
    public static class EngineLoop
    {
        internal static int s_frame;
        private static readonly List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>();
        private static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
        private static readonly List<InvokeTimer> s_invokes = new List<InvokeTimer>();

        private sealed class InvokeTimer
        {
            public MonoBehaviour owner;
            public string method;
            public float due;
            public float rate;
        }

        internal static void Register(MonoBehaviour mb) { s_behaviours.Add(mb); }
        internal static void Unregister(MonoBehaviour mb) { s_behaviours.Remove(mb); }
        internal static void AddCoroutine(Coroutine co) { s_coroutines.Add(co); }

        internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> match)
        {
            foreach (Coroutine co in s_coroutines.ToArray())
                if (co.m_owner == owner && match(co)) co.Stop();
            s_coroutines.RemoveAll(co => co.m_done);
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float rate)
        {
            s_invokes.Add(new InvokeTimer { owner = owner, method = method, due = Time.time + time, rate = rate });
        }

        internal static void CancelInvokes(MonoBehaviour owner, string method)
        {
            s_invokes.RemoveAll(t => t.owner == owner && (method == null || t.method == method));
        }

        internal static bool IsInvoking(MonoBehaviour owner, string method)
        {
            return s_invokes.Exists(t => t.owner == owner && t.method == method);
        }

        /// <summary>Runs one frame.</summary>
        public static void Step()
        {
            s_frame++;
            Time.frameCount = s_frame;
            foreach (MonoBehaviour mb in s_behaviours.ToArray())
            {
                if (mb.m_started || mb.m_destroyed || !mb.isActiveAndEnabled) continue;
                mb.m_started = true;
                mb.CallMessage("Start", null);
            }
            foreach (MonoBehaviour mb in s_behaviours.ToArray())
                if (mb.m_started && !mb.m_destroyed && mb.isActiveAndEnabled) mb.CallMessage("Update", null);
            foreach (Coroutine co in s_coroutines.ToArray())
                if (co.IsReady) co.Advance();
            s_coroutines.RemoveAll(co => co.m_done);
            foreach (InvokeTimer t in s_invokes.ToArray())
            {
                if (t.due > Time.time || !s_invokes.Contains(t)) continue;
                if (t.rate < 0f) s_invokes.Remove(t);
                else t.due = Time.time + Math.Max(t.rate, 0.0001f);
                if (!t.owner.m_destroyed) t.owner.CallMessage(t.method, null);
            }
            Time.deltaTime = 0f;
        }

        private static bool HasWork()
        {
            foreach (MonoBehaviour mb in s_behaviours)
                if (!mb.m_started && !mb.m_destroyed && mb.isActiveAndEnabled) return true;
            foreach (Coroutine co in s_coroutines)
                if (co.IsBusy) return true;
            foreach (InvokeTimer t in s_invokes)
                if (t.due <= Time.time) return true;
            return false;
        }

        // frames in a row with no request pending after which what still runs each frame is an
        // animation or a poll, waiting for the clock as a time-wait does
        private const int ANIMATION_FRAMES = 300;

        /// <summary>Steps frames until only waits on the clock are left (or the limits are reached).</summary>
        public static void RunUntilIdle(int max_frames = 20000, double max_seconds = 30)
        {
            Stopwatch watch = Stopwatch.StartNew();
            int frames_without_io = 0;
            for (int i = 0; i < max_frames && HasWork(); i++)
            {
                if (watch.Elapsed.TotalSeconds > max_seconds) break;
                bool waiting_io = s_coroutines.Exists(co => co.IsWaitingOperation);
                frames_without_io = waiting_io ? 0 : frames_without_io + 1;
                if (frames_without_io > ANIMATION_FRAMES) break;
                Step();
                if (waiting_io) Thread.Sleep(1);
            }
        }

        private static float NextDue(float limit)
        {
            float next = float.MaxValue;
            foreach (Coroutine co in s_coroutines)
            {
                float until = co.WaitUntil;
                if (until >= 0f && until < next) next = until;
            }
            foreach (InvokeTimer t in s_invokes)
                if (t.due < next) next = t.due;
            return next <= limit ? next : -1f;
        }

        /// <summary>Moves the virtual clock forward by seconds, running everything that falls due.</summary>
        public static void Advance(float seconds)
        {
            RunUntilIdle();
            float target = Time.time + seconds;
            while (true)
            {
                float next = NextDue(target);
                if (next < 0f) break;
                if (next > Time.time) Time.Move(next);
                Step();
                RunUntilIdle();
            }
            Time.Move(target);
            RunUntilIdle();
        }

        /// <summary>The app goes to the background (true) or comes back (false).</summary>
        public static void ApplicationPause(bool pause)
        {
            foreach (MonoBehaviour mb in s_behaviours.ToArray())
                if (!mb.m_destroyed && mb.isActiveAndEnabled) mb.CallMessage("OnApplicationPause", pause);
            RunUntilIdle();
        }

        /// <summary>The app quits.</summary>
        public static void ApplicationQuit()
        {
            foreach (MonoBehaviour mb in s_behaviours.ToArray())
                if (!mb.m_destroyed) mb.CallMessage("OnApplicationQuit", null);
        }
    }
}

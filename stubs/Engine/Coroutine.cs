// Stand-in for Unity's coroutine and its yield instructions. A coroutine runs to its first yield
// when started, then EngineLoop resumes it: after a frame (null, WaitForEndOfFrame), when the
// virtual clock reaches a WaitForSeconds, when a nested coroutine ends, or when an
// AsyncOperation (a web request) is done, in a later frame. A yielded IEnumerator runs nested.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_seconds;
        public WaitForSeconds(float seconds) { m_seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class WaitForFixedUpdate : YieldInstruction { }

    /// <summary>Something a coroutine waits on until it is done, such as a web request.</summary>
    public class AsyncOperation : YieldInstruction
    {
        public virtual bool isDone { get { return true; } }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour m_owner;
        internal readonly IEnumerator m_routine;
        internal readonly string m_method_name;
        private readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
        internal bool m_done;

        private float m_wait_until = -1f;
        private Coroutine m_wait_coroutine;
        private AsyncOperation m_wait_operation;
        private int m_wait_frame = -1;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string method_name)
        {
            m_owner = owner;
            m_routine = routine;
            m_method_name = method_name;
            m_stack.Push(routine);
        }

        internal bool IsReady
        {
            get
            {
                if (m_done) return false;
                if (m_wait_coroutine != null) return m_wait_coroutine.m_done;
                if (m_wait_operation != null) return m_wait_operation.isDone && EngineLoop.s_frame > m_wait_frame;
                if (m_wait_until >= 0f) return Time.time >= m_wait_until;
                return EngineLoop.s_frame > m_wait_frame;
            }
        }

        /// <summary>True while it waits on a frame or an operation, or can go on; not while it waits on
        /// the clock or on a coroutine that is still running.</summary>
        internal bool IsBusy
        {
            get
            {
                if (m_done) return false;
                if (m_wait_coroutine != null) return m_wait_coroutine.m_done;
                return m_wait_operation != null || m_wait_until < 0f || Time.time >= m_wait_until;
            }
        }

        /// <summary>True while it waits on an operation (a web request) that is not done yet.</summary>
        internal bool IsWaitingOperation
        {
            get { return !m_done && m_wait_coroutine == null && m_wait_operation != null && !m_wait_operation.isDone; }
        }

        internal float WaitUntil { get { return m_wait_coroutine == null && m_wait_operation == null ? m_wait_until : -1f; } }

        internal void Stop() { m_done = true; }

        internal void Advance()
        {
            m_wait_until = -1f;
            m_wait_coroutine = null;
            m_wait_operation = null;
            while (!m_done && m_stack.Count > 0)
            {
                IEnumerator top = m_stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e)
                {
                    m_done = true;
                    Debug.LogException(e);
                    return;
                }
                if (m_done) return;
                if (!moved) { m_stack.Pop(); continue; }
                object cur = top.Current;
                if (cur is IEnumerator) { m_stack.Push((IEnumerator)cur); continue; }
                Coroutine child = cur as Coroutine;
                if (child != null)
                {
                    if (child.m_done) continue;
                    m_wait_coroutine = child;
                    return;
                }
                WaitForSeconds wait = cur as WaitForSeconds;
                if (wait != null)
                {
                    m_wait_until = Time.time + wait.m_seconds;
                    return;
                }
                AsyncOperation op = cur as AsyncOperation;
                if (op != null)
                {
                    // as in Unity, an operation yielded on goes on in a later frame, even one already done
                    m_wait_operation = op;
                    m_wait_frame = EngineLoop.s_frame;
                    return;
                }
                m_wait_frame = EngineLoop.s_frame;
                return;
            }
            m_done = true;
        }
    }
}

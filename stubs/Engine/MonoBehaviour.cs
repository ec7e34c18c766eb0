// Stand-in for UnityEngine.MonoBehaviour: the engine's messages (Awake, OnEnable, Start, Update,
// OnDisable, OnDestroy, OnApplicationPause, OnApplicationQuit) called by name as Unity does,
// coroutines and Invoke timers, all run by EngineLoop on the virtual clock.
using System;
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        private const BindingFlags METHOD_FLAGS = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal bool m_awoken;
        internal bool m_started;

        public static void print(object message) { Debug.Log(message); }

        /// <summary>Finds an instance method by name, the most derived one first.</summary>
        internal static MethodInfo FindMethod(Type type, string name, int arg_count)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(METHOD_FLAGS))
                    if (m.Name == name && m.GetParameters().Length == arg_count) return m;
            }
            return null;
        }

        internal bool CallMessage(string name, object arg)
        {
            MethodInfo m = FindMethod(GetType(), name, arg == null ? 0 : 1);
            if (m == null && arg != null) m = FindMethod(GetType(), name, 0);
            if (m == null) return false;
            object ret;
            try { ret = m.Invoke(this, m.GetParameters().Length == 0 ? null : new object[] { arg }); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return true; }
            if (ret is IEnumerator) StartCoroutine((IEnumerator)ret);
            return true;
        }

        internal void OnAdded()
        {
            EngineLoop.Register(this);
            if (!gameObject.activeInHierarchy) return;
            m_awoken = true;
            CallMessage("Awake", null);
            if (enabled && !m_destroyed) CallMessage("OnEnable", null);
        }

        internal void OnActiveChanged(bool now_active)
        {
            if (now_active && !m_awoken)
            {
                m_awoken = true;
                CallMessage("Awake", null);
            }
            CallMessage(now_active ? "OnEnable" : "OnDisable", null);
        }

        internal void OnRemoved()
        {
            if (m_awoken) CallMessage("OnDestroy", null);
            StopAllCoroutines();
            CancelInvoke();
            EngineLoop.Unregister(this);
        }

        internal override void OnCloned() { m_awoken = false; m_started = false; }

        // ---- coroutines ----

        public Coroutine StartCoroutine(IEnumerator routine) { return StartCoroutine(routine, null); }

        private Coroutine StartCoroutine(IEnumerator routine, string method_name)
        {
            if (routine == null) return null;
            // The coroutine starts here whether or not the object is active; Unity refuses to
            // start a coroutine on an inactive object and logs an error instead.
            Coroutine co = new Coroutine(this, routine, method_name);
            EngineLoop.AddCoroutine(co);
            co.Advance();
            return co;
        }

        public Coroutine StartCoroutine(string method_name) { return StartCoroutine(method_name, null); }

        public Coroutine StartCoroutine(string method_name, object value)
        {
            MethodInfo m = FindMethod(GetType(), method_name, value == null ? 0 : 1);
            if (m == null && value == null) m = FindMethod(GetType(), method_name, 1);
            if (m == null)
            {
                Debug.LogError("Coroutine '" + method_name + "' couldn't be started!");
                return null;
            }
            object[] args = m.GetParameters().Length == 0 ? null : new object[] { value };
            IEnumerator routine;
            try { routine = (IEnumerator)m.Invoke(this, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
            return StartCoroutine(routine, method_name);
        }

        public void StopCoroutine(string method_name) { EngineLoop.StopCoroutines(this, co => co.m_method_name == method_name); }
        public void StopCoroutine(IEnumerator routine) { EngineLoop.StopCoroutines(this, co => co.m_routine == routine); }
        public void StopCoroutine(Coroutine routine) { EngineLoop.StopCoroutines(this, co => co == routine); }
        public void StopAllCoroutines() { EngineLoop.StopCoroutines(this, co => true); }

        // ---- invoke timers ----

        public void Invoke(string method_name, float time) { EngineLoop.AddInvoke(this, method_name, time, -1f); }
        /// <summary>
        /// A name with no matching method is skipped silently when the timer falls due, whereas
        /// Unity logs that the method couldn't be called.
        /// </summary>
        public void InvokeRepeating(string method_name, float time, float repeat_rate) { EngineLoop.AddInvoke(this, method_name, time, repeat_rate); }
        public void CancelInvoke() { EngineLoop.CancelInvokes(this, null); }
        public void CancelInvoke(string method_name) { EngineLoop.CancelInvokes(this, method_name); }
        public bool IsInvoking(string method_name) { return EngineLoop.IsInvoking(this, method_name); }
    }
}

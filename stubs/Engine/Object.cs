// Stand-in for UnityEngine.Object: the base of every engine object. A destroyed object
// compares equal to null, as in Unity.
namespace UnityEngine
{
    public class Object
    {
        private string m_name = string.Empty;
        internal bool m_destroyed;

        public virtual string name { get { return m_name; } set { m_name = value; } }

        public static bool operator ==(Object a, Object b)
        {
            bool a_null = ReferenceEquals(a, null) || a.m_destroyed;
            bool b_null = ReferenceEquals(b, null) || b.m_destroyed;
            if (a_null || b_null) return a_null && b_null;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static implicit operator bool(Object o) { return o != null; }

        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            T copy = Instantiate(original);
            Transform t = copy is GameObject ? ((GameObject)(Object)copy).transform : copy is Component ? ((Component)(Object)copy).transform : null;
            if (t != null) t.SetParent(parent, false);
            return copy;
        }

        public static Object Instantiate(Object original)
        {
            if (original is GameObject)
                return ((GameObject)original).Clone(null);
            if (original is Component)
            {
                Component c = (Component)original;
                GameObject go = c.gameObject.Clone(null);
                return go.GetComponent(c.GetType());
            }
            return original;
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            Object copy = Instantiate(original);
            if (copy is GameObject) ((GameObject)copy).transform.position = position;
            return copy;
        }

        /// <summary>
        /// Destroys obj at once, unlike Unity, which waits until the end of the current frame.
        /// </summary>
        public static void Destroy(Object obj) { DestroyImmediate(obj); }

        /// <summary>
        /// The delay t is ignored here, so obj goes at once; Unity waits t seconds first.
        /// </summary>
        public static void Destroy(Object obj, float t) { DestroyImmediate(obj); }

        public static void DestroyImmediate(Object obj)
        {
            if (obj == null) return;
            if (obj is GameObject) ((GameObject)obj).DestroySelf();
            else if (obj is Transform) ((Transform)obj).gameObject.DestroySelf();
            else if (obj is Component) ((Component)obj).gameObject.RemoveComponent((Component)obj);
            else obj.m_destroyed = true;
        }

        /// <summary>
        /// Does nothing here, unlike Unity, which keeps obj alive when a new scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object obj) { }

        /// <summary>
        /// Inactive objects are searched too, unlike Unity's FindObjectOfType, which skips them.
        /// </summary>
        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (GameObject go in GameObject.s_roots)
            {
                if (go.transform is T) return (T)(Object)go.transform;
                T found = go.GetComponentInChildren(typeof(T), true) as T;
                if (found != null) return found;
            }
            return null;
        }
    }
}

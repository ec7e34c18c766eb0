// Stand-in for UnityEngine.GameObject: a node of the in-memory scene graph with its components
// and active flag. A placeholder (missing art) adds what is asked of it: a component that
// GetComponent does not find, and (through Transform.Find) a child that is not there.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> s_roots = new List<GameObject>();

        internal readonly List<Component> m_components = new List<Component>();
        private bool m_active = true;
        internal bool m_placeholder;
        private Transform m_transform;

        public int layer;
        public string tag = "Untagged";

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            m_transform = new Transform();
            m_transform.m_game_object = this;
            m_components.Add(m_transform);
            s_roots.Add(this);
        }

        public GameObject(string name, params Type[] components) : this(name)
        {
            foreach (Type t in components) AddComponent(t);
        }

        /// <summary>A blank stand-in for a prefab or object whose art is missing.</summary>
        public static GameObject CreatePlaceholder(string name)
        {
            GameObject go = new GameObject(name);
            go.m_placeholder = true;
            return go;
        }

        public Transform transform { get { return m_transform; } }
        public GameObject gameObject { get { return this; } }

        public bool activeSelf { get { return m_active; } }

        public bool activeInHierarchy
        {
            get { return m_active && (m_transform.parent == null || m_transform.parent.gameObject.activeInHierarchy); }
        }

        public bool active { get { return activeInHierarchy; } set { SetActive(value); } }

        public void SetActive(bool value)
        {
            if (m_active == value) return;
            bool was = activeInHierarchy;
            m_active = value;
            if (was != activeInHierarchy) NotifyActive(activeInHierarchy);
        }

        internal void NotifyActive(bool now_active)
        {
            foreach (Component c in m_components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null && mb.enabled) mb.OnActiveChanged(now_active);
            }
            foreach (Transform child in m_transform.m_children.ToArray())
                if (child.gameObject.m_active) child.gameObject.NotifyActive(now_active);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.m_game_object = this;
            m_components.Add(c);
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null) mb.OnAdded();
            return c;
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_components)
                if (type.IsInstanceOfType(c)) return c;
            // A placeholder answers a component type it lacks by adding a new one and returning
            // it, which Unity never does: there GetComponent gives null when no component of that
            // type is attached.
            if (m_placeholder && typeof(Component).IsAssignableFrom(type) && !type.IsAbstract)
                return AddComponent(type);
            return null;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public Component GetComponent(string type_name)
        {
            foreach (Component c in m_components)
                if (c.GetType().Name == type_name) return c;
            return null;
        }

        public Component[] GetComponents(Type type)
        {
            return m_components.FindAll(c => type.IsInstanceOfType(c)).ToArray();
        }

        public T[] GetComponents<T>() { return Array.ConvertAll(GetComponents(typeof(T)), c => (T)(object)c); }

        public Component GetComponentInChildren(Type type, bool include_inactive)
        {
            if (!include_inactive && !activeInHierarchy) return null;
            foreach (Component c in m_components)
                if (type.IsInstanceOfType(c)) return c;
            foreach (Transform child in m_transform.m_children)
            {
                Component found = child.gameObject.GetComponentInChildren(type, include_inactive);
                if (found != null) return found;
            }
            return null;
        }

        public T GetComponentInChildren<T>() { return (T)(object)GetComponentInChildren(typeof(T), false); }
        public T GetComponentInChildren<T>(bool include_inactive) { return (T)(object)GetComponentInChildren(typeof(T), include_inactive); }

        internal void CollectComponents(Type type, bool include_inactive, List<Component> result)
        {
            if (!include_inactive && !activeInHierarchy) return;
            foreach (Component c in m_components)
                if (type.IsInstanceOfType(c)) result.Add(c);
            foreach (Transform child in m_transform.m_children)
                child.gameObject.CollectComponents(type, include_inactive, result);
        }

        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

        public T[] GetComponentsInChildren<T>(bool include_inactive)
        {
            List<Component> result = new List<Component>();
            CollectComponents(typeof(T), include_inactive, result);
            return result.ConvertAll(c => (T)(object)c).ToArray();
        }

        /// <summary>
        /// Each MonoBehaviour is called whatever the object's active state, and a name that no
        /// component has a method for is passed over without a word; Unity's SendMessage sends
        /// nothing to inactive objects and, by default, logs an error when no receiver is found.
        /// </summary>
        public void SendMessage(string method, object value = null)
        {
            foreach (Component c in m_components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null) mb.CallMessage(method, value);
            }
        }

        public static GameObject Find(string path)
        {
            foreach (GameObject root in s_roots.ToArray())
            {
                if (!root.activeInHierarchy) continue;
                if (root.name == path) return root;
                Transform t = root.transform.FindExisting(path);
                if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
            }
            return null;
        }

        internal void RemoveComponent(Component c)
        {
            m_components.Remove(c);
            c.m_destroyed = true;
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null) mb.OnRemoved();
        }

        internal void DestroySelf()
        {
            if (m_destroyed) return;
            foreach (Transform child in m_transform.m_children.ToArray()) child.gameObject.DestroySelf();
            foreach (Component c in m_components.ToArray()) RemoveComponent(c);
            m_transform.SetParent(null, false);
            s_roots.Remove(this);
            m_destroyed = true;
        }

        internal GameObject Clone(Transform parent)
        {
            GameObject copy = new GameObject(name);
            copy.m_placeholder = m_placeholder;
            copy.layer = layer;
            copy.tag = tag;
            copy.m_active = m_active;
            copy.m_transform.CopyFrom(m_transform);
            foreach (Component c in m_components)
            {
                if (c is Transform) continue;
                Component cc = c.CloneFor(copy);
                copy.m_components.Add(cc);
            }
            foreach (Transform child in m_transform.m_children)
                child.gameObject.Clone(copy.m_transform);
            if (parent != null) copy.m_transform.SetParent(parent, false);
            foreach (Component c in copy.m_components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null) mb.OnAdded();
            }
            return copy;
        }
    }
}

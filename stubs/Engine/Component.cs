// Stand-in for UnityEngine.Component and Behaviour: something attached to a GameObject.
using System;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject m_game_object;

        public GameObject gameObject { get { return m_game_object; } }
        public Transform transform { get { return m_game_object == null ? null : m_game_object.transform; } }
        public override string name { get { return m_game_object.name; } set { m_game_object.name = value; } }
        public string tag { get { return m_game_object.tag; } set { m_game_object.tag = value; } }

        public T GetComponent<T>() { return m_game_object.GetComponent<T>(); }
        public Component GetComponent(Type type) { return m_game_object.GetComponent(type); }
        public Component GetComponent(string type_name) { return m_game_object.GetComponent(type_name); }
        public T[] GetComponents<T>() { return m_game_object.GetComponents<T>(); }
        public T GetComponentInChildren<T>() { return m_game_object.GetComponentInChildren<T>(); }
        public T GetComponentInChildren<T>(bool include_inactive) { return m_game_object.GetComponentInChildren<T>(include_inactive); }
        public T[] GetComponentsInChildren<T>() { return m_game_object.GetComponentsInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool include_inactive) { return m_game_object.GetComponentsInChildren<T>(include_inactive); }
        public void SendMessage(string method, object value = null) { m_game_object.SendMessage(method, value); }

        /// <summary>A copy of this component for an instantiated GameObject: its fields are copied.</summary>
        internal virtual Component CloneFor(GameObject go)
        {
            // Every field is copied shallowly, so a list stays shared with the original unless
            // OnCloned replaces it. Unity's Instantiate copies only serialized fields, and a
            // copied list gets its own contents.
            Component c = (Component)MemberwiseClone();
            c.m_game_object = go;
            c.OnCloned();
            return c;
        }

        /// <summary>Lets a component give its copy fresh state that must not be shared.</summary>
        internal virtual void OnCloned() { }
    }

    public class Behaviour : Component
    {
        private bool m_enabled = true;

        public bool enabled
        {
            get { return m_enabled; }
            set
            {
                if (m_enabled == value) return;
                m_enabled = value;
                MonoBehaviour mb = this as MonoBehaviour;
                if (mb != null && gameObject != null && gameObject.activeInHierarchy) mb.OnActiveChanged(value);
            }
        }

        public bool isActiveAndEnabled { get { return m_enabled && gameObject.activeInHierarchy; } }
    }
}

// Stand-in for UnityEngine.Transform: the parent/child tree of the scene graph and a position,
// scale and rotation that are kept, not rendered. Find takes a path ("a/b/c"); in a placeholder
// it adds a blank child for a name that is not there.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> m_children = new List<Transform>();
        private Transform m_parent;

        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Quaternion localRotation = Quaternion.identity;

        public Transform parent
        {
            get { return m_parent; }
            set { SetParent(value, true); }
        }

        public void SetParent(Transform new_parent) { SetParent(new_parent, true); }

        public void SetParent(Transform new_parent, bool world_position_stays)
        {
            if (m_parent == new_parent) return;
            bool was_active = gameObject.activeInHierarchy;
            Vector3 world = position;
            if (m_parent != null) m_parent.m_children.Remove(this);
            else GameObject.s_roots.Remove(gameObject);
            m_parent = new_parent;
            if (m_parent != null) m_parent.m_children.Add(this);
            else if (!gameObject.m_destroyed) GameObject.s_roots.Add(gameObject);
            // Only the position is carried over. Unity, when the world position stays, also keeps
            // the world rotation and scale, which stay as local values here.
            if (world_position_stays) position = world;
            if (was_active != gameObject.activeInHierarchy) gameObject.NotifyActive(gameObject.activeInHierarchy);
        }

        public Vector3 position
        {
            get
            {
                if (m_parent == null) return localPosition;
                Vector3 s = m_parent.lossyScale;
                // The parent's rotation is left out here, unlike Unity, which rotates the local
                // offset by it.
                return m_parent.position + new Vector3(localPosition.x * s.x, localPosition.y * s.y, localPosition.z * s.z);
            }
            set
            {
                if (m_parent == null) { localPosition = value; return; }
                Vector3 s = m_parent.lossyScale;
                Vector3 d = value - m_parent.position;
                localPosition = new Vector3(s.x == 0 ? 0 : d.x / s.x, s.y == 0 ? 0 : d.y / s.y, s.z == 0 ? 0 : d.z / s.z);
            }
        }

        public Vector3 lossyScale
        {
            get
            {
                if (m_parent == null) return localScale;
                Vector3 p = m_parent.lossyScale;
                return new Vector3(p.x * localScale.x, p.y * localScale.y, p.z * localScale.z);
            }
        }

        /// <summary>
        /// This is only the local rotation, unlike Unity, where rotation combines the rotations of
        /// all parents.
        /// </summary>
        public Quaternion rotation { get { return localRotation; } set { localRotation = value; } }

        public Transform root { get { return m_parent == null ? this : m_parent.root; } }

        public int childCount { get { return m_children.Count; } }

        // in a placeholder, a missing child is grown blank, as Find does
        public Transform GetChild(int index)
        {
            while (gameObject.m_placeholder && index >= m_children.Count)
                GameObject.CreatePlaceholder("child" + m_children.Count).transform.SetParent(this, false);
            return m_children[index];
        }

        /// <summary>
        /// A root gives 0 here, while Unity gives its index among the scene's root objects.
        /// </summary>
        public int GetSiblingIndex() { return m_parent == null ? 0 : m_parent.m_children.IndexOf(this); }

        public void SetAsLastSibling()
        {
            // Roots are not reordered here, while Unity moves a root among the scene's root
            // objects.
            if (m_parent == null) return;
            m_parent.m_children.Remove(this);
            m_parent.m_children.Add(this);
        }

        public void SetAsFirstSibling()
        {
            if (m_parent == null) return;
            m_parent.m_children.Remove(this);
            m_parent.m_children.Insert(0, this);
        }

        public bool IsChildOf(Transform other)
        {
            for (Transform t = this; t != null; t = t.m_parent)
                if (t == other) return true;
            return false;
        }

        public void DetachChildren()
        {
            foreach (Transform child in m_children.ToArray()) child.SetParent(null, true);
        }

        /// <summary>Finds a descendant by a path of names; null when it is not there.</summary>
        public Transform FindExisting(string path)
        {
            Transform cur = this;
            foreach (string part in path.Split('/'))
            {
                Transform next = null;
                foreach (Transform child in cur.m_children)
                    if (child.name == part) { next = child; break; }
                if (next == null) return null;
                cur = next;
            }
            return cur;
        }

        public Transform Find(string path)
        {
            Transform found = FindExisting(path);
            if (found != null || !gameObject.m_placeholder) return found;
            Transform cur = this;
            foreach (string part in path.Split('/'))
            {
                Transform next = cur.FindExisting(part);
                if (next == null)
                {
                    GameObject child = GameObject.CreatePlaceholder(part);
                    child.transform.SetParent(cur, false);
                    next = child.transform;
                }
                cur = next;
            }
            return cur;
        }

        public Transform FindChild(string path) { return Find(path); }

        public IEnumerator GetEnumerator() { return m_children.ToArray().GetEnumerator(); }

        internal void CopyFrom(Transform other)
        {
            localPosition = other.localPosition;
            localScale = other.localScale;
            localRotation = other.localRotation;
        }

        internal override Component CloneFor(GameObject go) { return go.transform; }
    }
}

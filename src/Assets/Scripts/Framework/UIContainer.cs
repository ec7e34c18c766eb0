using System.Collections.Generic;
using UnityEngine;

// m_ui_container: finds a window's named objects (chained: [a][b]) and exposes their widgets.
public class UIContainer
{
    private Transform m_root;
    private Dictionary<string, UITransform> m_cache = new Dictionary<string, UITransform>();

    public UIContainer(Transform root)
    {
        m_root = root;
    }

    public UITransform root
    {
        // a new wrapper on each call, never cached
        get { return new UITransform(m_root); }
    }

    // looks the named objects that are there up once, so later lookups are quick (a
    // placeholder's are made where the View first asks for them)
    public void Prepare(string[] names)
    {
        foreach (string name in names)
        {
            // names not found are not cached; the indexer looks them up again when asked
            Transform found = UITransform.FindDeep(m_root, name);
            if (found != null)
                m_cache[name] = new UITransform(found);
        }
    }

    // the named object under the window; null when it is not there
    public UITransform this[string name]
    {
        get
        {
            UITransform found;
            // a cached object that has been destroyed compares equal to null and is looked up
            // again
            if (m_cache.TryGetValue(name, out found) && found.transform != null)
                return found;
            // a name not found is dropped from the cache, so the next call searches again
            found = new UITransform(m_root).Child(name);
            if (found != null)
                m_cache[name] = found;
            else
                m_cache.Remove(name);
            return found;
        }
    }

    public UITransform this[Transform trans]
    {
        get { return new UITransform(trans); }
    }

    public UITransform this[GameObject go]
    {
        get { return new UITransform(go.transform); }
    }
}

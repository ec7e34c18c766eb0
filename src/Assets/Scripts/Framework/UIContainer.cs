using System.Collections;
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
        get { return new UITransform(m_root); }
    }

    // looks the named objects up once, so later lookups are quick
    public void Prepare(string[] names)
    {
        foreach (string name in names)
            m_cache[name] = new UITransform(m_root).Child(name);
    }

    public UITransform this[string name]
    {
        get
        {
            UITransform found;
            if (m_cache.TryGetValue(name, out found) && found.transform != null)
                return found;
            found = new UITransform(m_root).Child(name);
            m_cache[name] = found;
            return found;
        }
    }

    public UITransform this[Transform trans]
    {
        get { return new UITransform(trans); }
    }
}

using UnityEngine;

// One object of a window as its View sees it, with its widgets.
public class UITransform
{
    private Transform m_trans;

    public UITransform(Transform trans)
    {
        m_trans = trans;
    }

    // the descendant of this name (depth first); in a placeholder, made when missing
    public UITransform Child(string name)
    {
        Transform found = FindDeep(m_trans, name);
        if (found == null)
            found = m_trans.Find(name);
        return new UITransform(found);
    }

    private static Transform FindDeep(Transform parent, string name)
    {
        for (int i = 0; i < parent.childCount; i++)
        {
            Transform child = parent.GetChild(i);
            if (child.name == name)
                return child;
        }
        for (int i = 0; i < parent.childCount; i++)
        {
            Transform found = FindDeep(parent.GetChild(i), name);
            if (found != null)
                return found;
        }
        return null;
    }

    public UITransform this[string name]
    {
        get { return Child(name); }
    }

    public Transform transform
    {
        get { return m_trans; }
    }

    public GameObject gameObject
    {
        get { return m_trans.gameObject; }
    }

    public bool active
    {
        get { return m_trans.gameObject.activeSelf; }
        set { m_trans.gameObject.SetActive(value); }
    }

    public string text
    {
        get { return m_trans.GetComponent<UILabel>().text; }
        set { m_trans.GetComponent<UILabel>().text = value; }
    }

    public string icon
    {
        get { return m_trans.GetComponent<UISprite>().spriteName; }
        set { m_trans.GetComponent<UISprite>().spriteName = value; }
    }
}

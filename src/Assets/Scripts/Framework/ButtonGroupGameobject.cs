using UnityEngine;

// A button group on a GameObject: its children are the buttons; ClickOnObject makes one the chosen button.
public class ButtonGroupGameobject : MonoBehaviour
{
    private ButtonGroup m_group = new ButtonGroup();

    public void ClickOnObject(Transform btn)
    {
        Transform last_click_obj = m_group.LastClickObj();
        // The group is rebuilt from the current children on every click, so buttons added since
        // are included. The last clicked button is read first and added back even if it is no
        // longer a child.
        m_group.InitGroup();
        foreach (Transform child in transform)
            m_group.AddButtonInGroup(child);
        m_group.AddButtonInGroup(last_click_obj);
        m_group.ClickOnObject(btn);
    }

    // the button of this name among the group's descendants (made there when the art is missing)
    public void ClickOnObject(string name)
    {
        Transform btn = FindDeep(transform, name);
        // Transform.Find is the last lookup.
        if (btn == null)
            btn = transform.Find(name);
        if (btn == null)
        {
            Debug.LogWarning("ButtonGroupGameobject: no button " + name + " in " + this.name);
            return;
        }
        ClickOnObject(btn);
    }

    /// <summary>
    /// All direct children are checked before going deeper, so the shallowest match wins.
    /// </summary>
    private static Transform FindDeep(Transform parent, string name)
    {
        foreach (Transform child in parent)
        {
            if (child.name == name)
                return child;
        }
        foreach (Transform child in parent)
        {
            Transform found = FindDeep(child, name);
            if (found != null)
                return found;
        }
        return null;
    }

    // a copy starts with a group of its own
    private void Awake()
    {
        m_group = new ButtonGroup();
    }
}

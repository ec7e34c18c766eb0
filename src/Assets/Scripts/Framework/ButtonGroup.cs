using System.Collections.Generic;
using UnityEngine;

// Tab buttons of which one is chosen: the button clicked last is kept and disabled (shown as chosen), the others are enabled.
public class ButtonGroup
{
    private List<Transform> m_btn_list = new List<Transform>();
    private Transform m_last_click_obj;

    public void InitGroup()
    {
        m_btn_list.Clear();
        m_last_click_obj = null;
    }

    public void AddButtonInGroup(Transform btn)
    {
        if (btn != null && !m_btn_list.Contains(btn))
            m_btn_list.Add(btn);
    }

    // btn becomes the chosen button (taken into the group when it is not in it yet)
    public void ClickOnObject(Transform btn)
    {
        if (btn == null)
            return;
        AddButtonInGroup(btn);
        foreach (Transform other in m_btn_list)
        {
            if (other == null)
                continue;
            UIButton button = other.GetComponent<UIButton>();
            if (button != null)
                button.isEnabled = other != btn;
        }
        m_last_click_obj = btn;
    }

    public void ClickOnObject(string name)
    {
        foreach (Transform btn in m_btn_list)
        {
            if (btn != null && btn.name == name)
            {
                ClickOnObject(btn);
                return;
            }
        }
        Debug.LogWarning("ButtonGroup: no button " + name);
    }

    public Transform LastClickObj()
    {
        return m_last_click_obj;
    }
}

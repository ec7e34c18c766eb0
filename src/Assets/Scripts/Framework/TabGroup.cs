using System.Collections.Generic;
using UnityEngine;

// Pages or states of which one shows at a time: SetTab shows it and hides the others.
public class TabGroup
{
    private List<Transform> m_tab_list = new List<Transform>();

    public void AddTab(Transform tab)
    {
        if (tab != null && !m_tab_list.Contains(tab))
            m_tab_list.Add(tab);
    }

    // shows tab (taken into the group when it is not in it yet) and hides the others
    public void SetTab(Transform tab)
    {
        AddTab(tab);
        Show(tab);
    }

    // shows the tab of this name (under parent, when given) and hides the others; a name that no
    // tab has ("") hides them all
    public void SetTab(string name, Transform parent = null)
    {
        Transform found = null;
        foreach (Transform tab in m_tab_list)
        {
            if (tab != null && tab.name == name && (parent == null || tab.IsChildOf(parent)))
            {
                found = tab;
                break;
            }
        }
        Show(found);
    }

    private void Show(Transform shown)
    {
        foreach (Transform tab in m_tab_list)
        {
            if (tab != null)
                tab.gameObject.SetActive(tab == shown);
        }
    }
}

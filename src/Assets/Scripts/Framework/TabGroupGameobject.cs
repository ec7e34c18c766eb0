using UnityEngine;

// A tab group on a GameObject: its children are the tabs; SetTab shows one and hides the others.
public class TabGroupGameobject : MonoBehaviour
{
    public void SetTab(string name)
    {
        TabGroup group = new TabGroup();
        foreach (Transform child in transform)
            group.AddTab(child);

        Transform tab = string.IsNullOrEmpty(name) ? null : transform.Find(name);
        if (tab != null)
            group.SetTab(tab);
        else
            group.SetTab(name);
    }
}

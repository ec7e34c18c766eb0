// Replacement for NGUI's UIButton: a button that keeps whether it is enabled. A disabled
// button shows its disabled look, as the chosen button of a tab button group does, and turns
// its collider off, as NGUI does, so that it takes no click (a button whose art is missing
// gets the collider its prefab would have).
using UnityEngine;

public class UIButton : MonoBehaviour
{
    private bool m_is_enabled = true;

    public bool isEnabled
    {
        get { return m_is_enabled; }
        set
        {
            m_is_enabled = value;
            Collider collider = gameObject.GetComponent<Collider>() ?? gameObject.AddComponent<BoxCollider>();
            collider.enabled = value;
        }
    }
}

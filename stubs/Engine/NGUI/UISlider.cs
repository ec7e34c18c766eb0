// Replacement for NGUI's UISlider (a progress bar the player can drag): it keeps its value, from
// 0 to 1, and tells its listeners when the value changes (not again for a change they make
// themselves, as in NGUI). Nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public class UISlider : MonoBehaviour
{
    public static UISlider current;

    private float m_value = 1f;
    public List<EventDelegate> onChange = new List<EventDelegate>();

    public float value
    {
        get { return m_value; }
        set
        {
            float clamped = Mathf.Clamp01(value);
            if (m_value == clamped) return;
            m_value = clamped;
            if (current != null) return;
            current = this;
            try
            {
                foreach (EventDelegate d in onChange.ToArray()) d.Execute();
            }
            finally
            {
                current = null;
            }
        }
    }

    internal override void OnCloned() { base.OnCloned(); onChange = new List<EventDelegate>(); }
}

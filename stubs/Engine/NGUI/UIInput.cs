// Replacement for NGUI's UIInput: a text field that keeps its value and tells its listeners
// when the value changes (not again for a change they make themselves, as in NGUI).
using System.Collections.Generic;
using UnityEngine;

public class UIInput : MonoBehaviour
{
    public delegate void OnChange();

    public static UIInput current;

    private string m_value = string.Empty;
    public string defaultText = string.Empty;
    public bool isSelected;
    public List<EventDelegate> onChange = new List<EventDelegate>();

    public string value
    {
        get { return m_value; }
        set
        {
            if (m_value == value) return;
            m_value = value ?? string.Empty;
            // as in NGUI, a change made while an input's listeners run tells no listener again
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

    /// <summary>The player touches the field: it takes the focus.</summary>
    public void OnClick() { isSelected = true; }

    internal override void OnCloned() { base.OnCloned(); onChange = new List<EventDelegate>(); }
}

/// <summary>Replacement for NGUI's EventDelegate: a callback kept in a widget's list.</summary>
public class EventDelegate
{
    public delegate void Callback();

    private readonly Callback m_callback;

    public EventDelegate(Callback callback) { m_callback = callback; }

    public void Execute() { if (m_callback != null) m_callback(); }

    public static void Add(List<EventDelegate> list, Callback callback) { list.Add(new EventDelegate(callback)); }

    /// <summary>Makes callback the list's only listener; null leaves it with none.</summary>
    public static void Set(List<EventDelegate> list, Callback callback)
    {
        list.Clear();
        if (callback != null) Add(list, callback);
    }
}

using System.Collections.Generic;
using UnityEngine;

// Greys the widgets of its object while a request runs, and gives them back their colours.
public class RestoreGrayColor : MonoBehaviour
{
    private Dictionary<UIWidget, Color> m_color_dic = new Dictionary<UIWidget, Color>();

    public void SetGray()
    {
        foreach (UIWidget widget in gameObject.GetComponentsInChildren<UIWidget>(true))
        {
            if (!m_color_dic.ContainsKey(widget))
                m_color_dic.Add(widget, widget.color);
            widget.color = new Color(Color.gray.r, Color.gray.g, Color.gray.b, widget.color.a);
        }
    }

    public void Reset()
    {
        foreach (KeyValuePair<UIWidget, Color> kp in m_color_dic)
        {
            if (kp.Key != null)
                kp.Key.color = kp.Value;
        }
        m_color_dic.Clear();
    }
}

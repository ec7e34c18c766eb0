// Replacement for NGUI's NGUIMath, for the bounds of widgets: the box that the active widgets
// under an object cover (each widget centred on its position, width by height, scaled as its
// object is), in the coordinates of another object. Rotation is not taken into account.
using UnityEngine;

public static class NGUIMath
{
    /// <summary>The bounds of the widgets of trans and its descendants, relative to trans.</summary>
    public static Bounds CalculateRelativeWidgetBounds(Transform trans)
    {
        return CalculateRelativeWidgetBounds(trans, trans);
    }

    /// <summary>The bounds of the widgets of content and its descendants, relative to relative_to;
    /// a widget counts when it is enabled and active up to content (content's own flag aside).</summary>
    public static Bounds CalculateRelativeWidgetBounds(Transform relative_to, Transform content)
    {
        bool found = false;
        Vector3 min = Vector3.zero;
        Vector3 max = Vector3.zero;
        foreach (UIWidget widget in content.GetComponentsInChildren<UIWidget>(true))
        {
            if (!widget.enabled || !IsShownUnder(widget.transform, content))
                continue;
            Transform t = widget.transform;
            Vector3 scale = t.lossyScale;
            Vector3 half = new Vector3(widget.width * 0.5f * scale.x, widget.height * 0.5f * scale.y, 0f);
            Vector3 low = ToLocal(relative_to, t.position - half);
            Vector3 high = ToLocal(relative_to, t.position + half);
            Vector3 corner_min = new Vector3(Mathf.Min(low.x, high.x), Mathf.Min(low.y, high.y), Mathf.Min(low.z, high.z));
            Vector3 corner_max = new Vector3(Mathf.Max(low.x, high.x), Mathf.Max(low.y, high.y), Mathf.Max(low.z, high.z));
            if (!found)
            {
                min = corner_min;
                max = corner_max;
                found = true;
            }
            else
            {
                min = new Vector3(Mathf.Min(min.x, corner_min.x), Mathf.Min(min.y, corner_min.y), Mathf.Min(min.z, corner_min.z));
                max = new Vector3(Mathf.Max(max.x, corner_max.x), Mathf.Max(max.y, corner_max.y), Mathf.Max(max.z, corner_max.z));
            }
        }
        if (!found)
            return new Bounds(Vector3.zero, Vector3.zero);
        return new Bounds((min + max) * 0.5f, max - min);
    }

    // whether t and every object between it and root (root excluded) are active
    private static bool IsShownUnder(Transform t, Transform root)
    {
        for (Transform cur = t; cur != null && cur != root; cur = cur.parent)
        {
            if (!cur.gameObject.activeSelf)
                return false;
        }
        return true;
    }

    // a world point in the coordinates of trans
    private static Vector3 ToLocal(Transform trans, Vector3 world)
    {
        Vector3 d = world - trans.position;
        Vector3 s = trans.lossyScale;
        return new Vector3(s.x == 0 ? 0 : d.x / s.x, s.y == 0 ? 0 : d.y / s.y, s.z == 0 ? 0 : d.z / s.z);
    }
}

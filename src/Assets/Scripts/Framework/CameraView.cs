using UnityEngine;

// A scroll view: keeps its scroll direction and moves its content (the view's transform) back to the start or onto an item.
public class CameraView
{
    public enum ScrollDirection
    {
        Horizontal,
        Vertical,
    }

    private Transform m_view;
    private ScrollDirection m_direction = ScrollDirection.Vertical;
    private Vector3 m_origin;

    public void Init(Transform view, ScrollDirection direction)
    {
        m_view = view;
        m_direction = direction;
        if (view != null)
            m_origin = view.localPosition;
    }

    // after the content changed: back to the start (or the end) when re_pos, and kept within the
    // content when constrain
    public void UpdateView(bool re_pos, bool to_end = false, bool constrain = false)
    {
        if (m_view == null)
            return;
        bool vertical = m_direction == ScrollDirection.Vertical;
        float offset = GetOffset(vertical);
        if (re_pos)
            offset = to_end ? MaxOffset(vertical) : 0f;
        if (constrain)
            offset = Mathf.Clamp(offset, 0f, MaxOffset(vertical));
        SetOffset(vertical, offset);
    }

    // scrolls so that item is at the top of the view, as far as the content goes
    public void LookAtVertical(Transform item)
    {
        if (m_view == null || item == null)
            return;
        float offset = Along(item, true) - Start(true);
        SetOffset(true, Mathf.Clamp(offset, 0f, MaxOffset(true)));
    }

    // how far a descendant lies from the view's origin along the scroll (down, or right), in the view's units
    private float Along(Transform trans, bool vertical)
    {
        Vector3 delta = trans.position - m_view.position;
        Vector3 scale = m_view.lossyScale;
        if (vertical)
            return scale.y == 0 ? 0f : -delta.y / scale.y;
        return scale.x == 0 ? 0f : delta.x / scale.x;
    }

    // the view's first edge: its "top_left" marker, else its origin
    private float Start(bool vertical)
    {
        Transform top_left = m_view.FindExisting("top_left");
        return top_left == null ? 0f : Along(top_left, vertical);
    }

    // the view's length, between its "top_left" and "bottom_right" markers; without them the
    // whole content shows
    private float ViewLength(bool vertical)
    {
        Transform top_left = m_view.FindExisting("top_left");
        Transform bottom_right = m_view.FindExisting("bottom_right");
        if (top_left == null || bottom_right == null)
            return ContentLength(vertical);
        return Along(bottom_right, vertical) - Along(top_left, vertical);
    }

    // from the view's first edge to the farthest shown object of its content
    private float ContentLength(bool vertical)
    {
        return Mathf.Max(0f, Farthest(m_view, vertical, Start(vertical)) - Start(vertical));
    }

    private float Farthest(Transform parent, bool vertical, float farthest)
    {
        foreach (Transform child in parent)
        {
            if (!child.gameObject.activeSelf || child.name == "top_left" || child.name == "bottom_right")
                continue;
            farthest = Mathf.Max(farthest, Along(child, vertical));
            farthest = Farthest(child, vertical, farthest);
        }
        return farthest;
    }

    private float MaxOffset(bool vertical)
    {
        return Mathf.Max(0f, ContentLength(vertical) - ViewLength(vertical));
    }

    private float GetOffset(bool vertical)
    {
        Vector3 pos = m_view.localPosition;
        Vector3 scale = m_view.localScale;
        if (vertical)
            return scale.y == 0 ? 0f : (pos.y - m_origin.y) / scale.y;
        return scale.x == 0 ? 0f : (m_origin.x - pos.x) / scale.x;
    }

    // the content moves up (or left) by offset from where Init found it
    private void SetOffset(bool vertical, float offset)
    {
        Vector3 pos = m_view.localPosition;
        Vector3 scale = m_view.localScale;
        if (vertical)
            pos.y = m_origin.y + offset * scale.y;
        else
            pos.x = m_origin.x - offset * scale.x;
        m_view.localPosition = pos;
    }
}

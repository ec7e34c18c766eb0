using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// A list in a scroll panel: its templates stay hidden under the root and one copy shows per item, placed in lines and filled by the item callback; the root scrolls.
public class InstantianObjList
{
    public enum ScrollDirection
    {
        Horizontal,
        Vertical,
    }

    // one kind of item: the name of its template under the root and how many items go on a line
    public class Item
    {
        public string m_name;
        public int m_line_num = 1;
    }

    public delegate void OnInitializeItem(Transform trans, int index);

    private Transform m_panel;
    private Transform m_root;
    private ScrollDirection m_direction = ScrollDirection.Vertical;
    private List<Item> m_kind_list = new List<Item>();
    private List<Transform> m_template_list = new List<Transform>();
    private float m_height = -1f;   // between two lines; below 0: the template's widget size
    private float m_width;          // between two items of a line
    private float m_space;          // added between two lines
    private bool m_is_constrain;
    private OnInitializeItem m_on_init;
    private Vector3 m_origin;       // where the first item goes under the root
    private float m_content_length; // how far the items reach along the scroll
    private float m_offset;         // how far the root is scrolled
    private int m_preview_idx;
    private List<Transform> m_item_list = new List<Transform>();

    // item_list null: the root's first child is the template; height: between two lines, width:
    // between two items of a line; is_constrain: the root is kept within its content after each fill
    public void Init(Transform panel, Transform root, List<Item> item_list, float height, float width, int line_num,
        ScrollDirection direction, bool is_constrain = false)
    {
        if (item_list == null)
        {
            item_list = new List<Item>();
            item_list.Add(new Item { m_name = null, m_line_num = line_num });
        }
        Setup(panel, root, item_list, direction, is_constrain);
        m_height = height;
        m_width = width;
        m_space = 0f;
    }

    // kinds of item for GopInstantiate; a line is as high as its template's widget, plus space
    public void Init(Transform panel, Transform root, List<Item> item_list, ScrollDirection direction, bool is_constrain, int space)
    {
        Setup(panel, root, item_list ?? new List<Item>(), direction, is_constrain);
        m_height = -1f;
        m_width = 0f;
        m_space = space;
    }

    public void SetDynamic(OnInitializeItem on_init)
    {
        m_on_init = on_init;
    }

    // max_idx items of the first kind, each filled by the item callback; back to the start when
    // re_pos, onto the item last previewed when need_preview
    public void SetLayerMaxIdx(int max_idx, bool re_pos = true, bool need_preview = false)
    {
        if (m_root == null || m_template_list.Count == 0)
            return;
        ReturnAll();
        List<Transform> trans_list = new List<Transform>();
        Place(0, max_idx, trans_list);
        if (m_on_init != null)
        {
            for (int i = 0; i < trans_list.Count; i++)
                m_on_init(trans_list[i], i);
        }
        Finish(re_pos, need_preview);
    }

    // count items of the kind item_idx, after the items already there (or instead of them when
    // is_clear), given back in trans_list for the caller to fill; broadcast_param (extra keys
    // for the items' clicks) is not used: clicks are routed by the items' names
    public void GopInstantiate(int count, ref List<Transform> trans_list, int item_idx, bool is_clear = false,
        bool re_pos = true, bool need_preview = false, Hashtable broadcast_param = null)
    {
        if (trans_list == null)
            trans_list = new List<Transform>();
        if (m_root == null || item_idx < 0 || item_idx >= m_template_list.Count)
            return;
        if (is_clear)
            ReturnAll();
        Place(item_idx, count, trans_list);
        Finish(re_pos, need_preview);
    }

    // count items of the only kind, instead of the items there
    public void GopInstantiate(int count, ref List<Transform> trans_list, bool re_pos = true, bool need_preview = false,
        Hashtable broadcast_param = null)
    {
        GopInstantiate(count, ref trans_list, 0, true, re_pos, need_preview, broadcast_param);
    }

    // scrolls so that the line of item idx is at the start of the panel
    public void PreviewIndex(int idx)
    {
        m_preview_idx = idx;
        if (m_root == null || m_template_list.Count == 0)
            return;
        int line_num = Mathf.Max(1, m_kind_list[0].m_line_num);
        ScrollTo((idx / line_num) * LineHeight(0));
        ConstrainToBounds();
    }

    // whether item lies wholly in the panel, margin away from its edges
    public bool CanLookVertical(Transform item, float margin)
    {
        if (m_root == null || item == null || m_template_list.Count == 0)
            return false;
        float top = ItemDistance(item);
        return top >= m_offset + margin && top + LineHeight(0) <= m_offset + ViewLength() - margin;
    }

    // scrolls so that item is at the top of the panel, as far as the content goes
    public void LookInVertical(Transform item)
    {
        if (m_root == null || item == null)
            return;
        ScrollTo(ItemDistance(item));
        ConstrainToBounds();
    }

    // keeps the scroll between the start and the point where the last item reaches the panel's end
    public void ConstrainToBounds()
    {
        if (m_root == null)
            return;
        ScrollTo(Mathf.Clamp(m_offset, 0f, Mathf.Max(0f, m_content_length - ViewLength())));
    }

    private void Setup(Transform panel, Transform root, List<Item> item_list, ScrollDirection direction, bool is_constrain)
    {
        m_panel = panel;
        m_root = root;
        m_direction = direction;
        m_is_constrain = is_constrain;
        m_kind_list = item_list;
        m_template_list.Clear();
        m_item_list.Clear();
        m_content_length = 0f;
        m_offset = 0f;
        if (root == null)
            return;
        foreach (Item kind in m_kind_list)
        {
            Transform template = kind.m_name == null ? ObjInstantian.FirstTemplate(root) : ObjInstantian.NamedTemplate(root, kind.m_name);
            template.gameObject.SetActive(false);
            m_template_list.Add(template);
        }
        m_origin = m_template_list.Count > 0 ? m_template_list[0].localPosition : Vector3.zero;
    }

    private void Place(int kind, int count, List<Transform> trans_list)
    {
        int line_num = Mathf.Max(1, m_kind_list[kind].m_line_num);
        float height = LineHeight(kind);
        for (int i = 0; i < count; i++)
        {
            Transform trans = Take(kind);
            float along = m_content_length + (i / line_num) * height;
            float across = (i % line_num) * m_width;
            trans.localPosition = m_origin + (m_direction == ScrollDirection.Vertical ? new Vector3(across, -along, 0f) : new Vector3(along, -across, 0f));
            trans_list.Add(trans);
        }
        m_content_length += ((count + line_num - 1) / line_num) * height;
    }

    // a new shown copy of the kind's template, named as the template, so that it starts as the template
    private Transform Take(int kind)
    {
        Transform trans = Object.Instantiate(m_template_list[kind].gameObject, m_root).transform;
        trans.name = m_template_list[kind].name;
        trans.gameObject.SetActive(true);
        m_item_list.Add(trans);
        return trans;
    }

    // the items in use are destroyed: the next fill's items start as their templates
    private void ReturnAll()
    {
        foreach (Transform trans in m_item_list)
        {
            if (trans != null)
                Object.Destroy(trans.gameObject);
        }
        m_item_list.Clear();
        m_content_length = 0f;
    }

    private void Finish(bool re_pos, bool need_preview)
    {
        if (re_pos)
            ScrollTo(0f);
        if (need_preview)
            PreviewIndex(m_preview_idx);
        if (m_is_constrain)
            ConstrainToBounds();
    }

    private float LineHeight(int kind)
    {
        if (m_height >= 0f)
            return m_height + m_space;
        UIWidget[] widgets = m_template_list[kind].GetComponents<UIWidget>();
        if (widgets.Length == 0)
            return m_space;
        return (m_direction == ScrollDirection.Vertical ? widgets[0].height : widgets[0].width) + m_space;
    }

    // how far item lies from the first item along the scroll, in the root's units
    private float ItemDistance(Transform item)
    {
        Vector3 delta = item.position - m_root.position;
        Vector3 scale = m_root.lossyScale;
        if (m_direction == ScrollDirection.Vertical)
            return m_origin.y - (scale.y == 0 ? 0f : delta.y / scale.y);
        return (scale.x == 0 ? 0f : delta.x / scale.x) - m_origin.x;
    }

    // the panel's length between its "top_left" and "bottom_right" markers, in the root's units;
    // without them the whole content shows
    private float ViewLength()
    {
        Transform top_left = m_panel == null ? null : m_panel.FindExisting("top_left");
        Transform bottom_right = m_panel == null ? null : m_panel.FindExisting("bottom_right");
        if (top_left == null || bottom_right == null)
            return m_content_length;
        Vector3 delta = bottom_right.position - top_left.position;
        Vector3 scale = m_root.lossyScale;
        if (m_direction == ScrollDirection.Vertical)
            return scale.y == 0 ? 0f : -delta.y / scale.y;
        return scale.x == 0 ? 0f : delta.x / scale.x;
    }

    // the root moves up (or left) as the list scrolls down (or right)
    private void ScrollTo(float offset)
    {
        Vector3 pos = m_root.localPosition;
        Vector3 scale = m_root.localScale;
        if (m_direction == ScrollDirection.Vertical)
            pos.y += (offset - m_offset) * scale.y;
        else
            pos.x -= (offset - m_offset) * scale.x;
        m_root.localPosition = pos;
        m_offset = offset;
    }
}

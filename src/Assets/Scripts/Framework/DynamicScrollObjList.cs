using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// A list of mixed items in a scroll panel: each item is a copy of the template its name asks for, shown in a row down (or across) the root and filled by the item callback.
public class DynamicScrollObjList
{
    public enum ScrollDirection
    {
        Horizontal,
        Vertical,
    }

    public delegate void SetItemValueDelegate(Transform trans, int index);

    private Transform m_root;
    private SetItemValueDelegate m_on_set;
    private ScrollDirection m_direction = ScrollDirection.Vertical;
    private Dictionary<string, Transform> m_template_dic = new Dictionary<string, Transform>();
    private string m_first_name;
    private float m_head_space;
    private float m_item_space;
    private Vector3 m_origin;        // where the first item goes under the root
    private Vector3 m_root_pos;      // the root's place at the start of the scroll
    private List<Transform> m_item_list = new List<Transform>();
    private List<string> m_item_name_list = new List<string>();
    /// <summary>
    /// Items no longer shown, by template name; they are hidden and reused before new copies are
    /// made.
    /// </summary>
    private Dictionary<string, List<Transform>> m_free_dic = new Dictionary<string, List<Transform>>();
    /// <summary>
    /// The items this list made. They are never taken as templates, so a copy named as its template
    /// cannot replace it.
    /// </summary>
    private HashSet<Transform> m_copy_set = new HashSet<Transform>();

    // panel: the scroll panel (the root is what moves); the root's children are the templates
    // (kept hidden); top_left: where the first item goes (else where the first template is);
    // pool: more templates; head_space: before the first item; item_space: between two items;
    // broadcast_param (extra keys for the items' clicks) is not used: clicks go by item names
    public void Init(Transform panel, Transform root, SetItemValueDelegate on_set, ScrollDirection direction,
        Transform top_left = null, List<Transform> pool = null, Hashtable broadcast_param = null,
        float head_space = 0f, float item_space = 0f)
    {
        m_root = root;
        m_on_set = on_set;
        m_direction = direction;
        m_head_space = head_space;
        m_item_space = item_space;
        m_template_dic.Clear();
        m_first_name = null;
        m_item_list.Clear();
        m_item_name_list.Clear();
        m_free_dic.Clear();
        m_copy_set.Clear();
        if (root == null)
            return;
        m_root_pos = root.localPosition;
        // By default the first item goes where the root's first child is.
        m_origin = root.childCount > 0 ? root.GetChild(0).localPosition : Vector3.zero;
        if (top_left != null)
            m_origin = ToRoot(top_left.position);
        List<Transform> child_list = new List<Transform>();
        foreach (Transform child in root)
            child_list.Add(child);
        // The root's children go in before the pool, so the root's first child becomes the first
        // template.
        AddItemToPool(child_list);
        AddItemToPool(pool);
    }

    // more templates, by their names (kept hidden)
    public void AddItemToPool(List<Transform> template_list)
    {
        if (template_list == null)
            return;
        foreach (Transform template in template_list)
        {
            if (template == null || m_copy_set.Contains(template))
                continue;
            // A later template of the same name replaces the earlier one. m_first_name keeps the
            // first name seen.
            m_template_dic[template.name] = template;
            template.gameObject.SetActive(false);
            if (m_first_name == null)
                m_first_name = template.name;
        }
    }

    // one item per name, a copy of the template of that name, named as it and filled by the item
    // callback with its index in name_list; a name with no template is skipped (and reported
    // unless is_ignore_invalid); the items are laid in a row when need_reposition; the root goes
    // back to the start when re_pos; new_broadcast_param is not used
    public void SetItemListByMaxIdx(List<string> name_list, bool re_pos = true, bool is_ignore_invalid = false,
        Hashtable new_broadcast_param = null, bool need_reposition = true)
    {
        if (m_root == null || name_list == null)
            return;
        // Walking backwards with Insert(0) keeps each free list in the old item order. For
        // example, items A1, A2 give free[A] = [A1, A2], so A1 is reused first.
        for (int i = m_item_list.Count - 1; i >= 0; i--)
        {
            if (m_item_list[i] != null)
                GetFree(m_item_name_list[i]).Insert(0, m_item_list[i]);
        }
        m_item_list.Clear();
        m_item_name_list.Clear();

        // Each item moves the cursor by its size plus item_space. For example, with head 10,
        // height 40 and space 5, vertical items sit at y -10, -55, -100.
        float cursor = m_head_space;
        for (int i = 0; i < name_list.Count; i++)
        {
            Transform template = GetTemplate(name_list[i]);
            if (template == null)
            {
                if (!is_ignore_invalid)
                    Debug.LogError("DynamicScrollObjList: no template " + name_list[i] + " under " + m_root.name);
                // A skipped name still uses its index, so the callback's index is the place in
                // name_list, not the place among the items.
                continue;
            }
            Transform trans = Take(name_list[i], template);
            if (m_on_set != null)
                m_on_set(trans, i);
            if (need_reposition)
            {
                trans.localPosition = m_origin + (m_direction == ScrollDirection.Vertical ? new Vector3(0f, -cursor, 0f) : new Vector3(cursor, 0f, 0f));
                cursor += Size(trans) + m_item_space;
            }
        }

        // Items not reused this time stay hidden in the free lists.
        foreach (List<Transform> free in m_free_dic.Values)
        {
            foreach (Transform trans in free)
            {
                if (trans != null)
                    trans.gameObject.SetActive(false);
            }
        }
        if (re_pos)
            m_root.localPosition = m_root_pos;
    }

    // max_idx items of the first template
    public void SetLayerMaxIdx(int max_idx, bool re_pos = true)
    {
        if (m_root == null)
            return;
        if (m_first_name == null)
        {
            List<Transform> template_list = new List<Transform>();
            template_list.Add(ObjInstantian.FirstTemplate(m_root));
            AddItemToPool(template_list);
        }
        List<string> name_list = new List<string>();
        // A max_idx of 0 or less gives an empty list, which hides every item.
        for (int i = 0; i < max_idx; i++)
            name_list.Add(m_first_name);
        SetItemListByMaxIdx(name_list, re_pos);
    }

    // the items shown, in order
    public List<Transform> GetTransformList()
    {
        List<Transform> trans_list = new List<Transform>();
        foreach (Transform trans in m_item_list)
        {
            if (trans != null)
                trans_list.Add(trans);
        }
        return trans_list;
    }

    // the template of this name: one given before, else the root's child of that name (made
    // there when the art is missing)
    private Transform GetTemplate(string name)
    {
        Transform template;
        // The null check catches a destroyed template, which then falls through to the search.
        if (m_template_dic.TryGetValue(name, out template) && template != null)
            return template;
        template = null;
        foreach (Transform child in m_root)
        {
            if (child.name == name && !m_copy_set.Contains(child))
            {
                template = child;
                break;
            }
        }
        if (template == null)
            template = m_root.Find(name);
        if (template == null || m_copy_set.Contains(template))
            return null;
        List<Transform> template_list = new List<Transform>();
        template_list.Add(template);
        AddItemToPool(template_list);
        return template;
    }

    private Transform Take(string name, Transform template)
    {
        Transform trans = null;
        List<Transform> free = GetFree(name);
        // Destroyed items in the free list are dropped.
        while (trans == null && free.Count > 0)
        {
            trans = free[0];
            free.RemoveAt(0);
        }
        if (trans == null)
        {
            trans = Object.Instantiate(template.gameObject, m_root).transform;
            m_copy_set.Add(trans);
        }
        // The item is renamed to its template's name, dropping Unity's "(Clone)" suffix, so clicks
        // and lookups go by that name.
        trans.name = name;
        trans.gameObject.SetActive(true);
        m_item_list.Add(trans);
        m_item_name_list.Add(name);
        return trans;
    }

    private List<Transform> GetFree(string name)
    {
        List<Transform> free;
        if (!m_free_dic.TryGetValue(name, out free))
        {
            free = new List<Transform>();
            m_free_dic[name] = free;
        }
        return free;
    }

    // an item's length along the list: its widget's, else nothing
    private float Size(Transform trans)
    {
        UIWidget[] widgets = trans.GetComponents<UIWidget>();
        if (widgets.Length == 0)
            return 0f;
        // Only the first widget counts.
        return m_direction == ScrollDirection.Vertical ? widgets[0].height : widgets[0].width;
    }

    private Vector3 ToRoot(Vector3 world)
    {
        Vector3 delta = world - m_root.position;
        Vector3 scale = m_root.lossyScale;
        // An axis of zero scale gives 0 instead of a division by zero.
        return new Vector3(scale.x == 0 ? 0f : delta.x / scale.x, scale.y == 0 ? 0f : delta.y / scale.y, scale.z == 0 ? 0f : delta.z / scale.z);
    }
}

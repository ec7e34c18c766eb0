using System.Collections.Generic;
using UnityEngine;

// Items under a root: its first child (or a named child) stays hidden as the template and one copy of it shows per item, placed in lines.
public class ObjInstantian
{
    // one kind of item: the name of its template under the root, the height of a line, and how
    // many items go on a line
    public class Item
    {
        public string m_name;
        public float m_height;
        public int m_line_num = 1;
    }

    private Transform m_root;
    private GameObject m_prefab;
    private List<Item> m_kind_list = new List<Item>();
    private float m_height;
    private float m_width;
    private int m_line_num = 1;
    private bool m_is_horizontal;
    private List<Transform> m_out_list = new List<Transform>();
    private List<Transform> m_pool_list = new List<Transform>();

    // height: between two lines; width: between two items of a line; lines go down, or right
    // when is_horizontal
    public void Init(Transform root, float height, float width, int line_num = 1, bool is_horizontal = false)
    {
        m_root = root;
        m_height = height;
        m_width = width;
        m_line_num = line_num;
        m_is_horizontal = is_horizontal;
    }

    // for GopInstantiate: the kinds of item, each with its template under root
    public void Init(Transform root, List<Item> item_list)
    {
        m_root = root;
        m_kind_list = item_list ?? new List<Item>();
    }

    // for AddItem: items are copies of prefab, kept under root while not in use
    public void Init(Transform root, GameObject prefab, float height, float width, int line_num)
    {
        Init(root, height, width, line_num);
        m_prefab = prefab;
    }

    // count items: new copies (of the last item when isCopyLastRecord, else of the template) in
    // place of the root's children after the template; trans_list gets just these copies
    public void Instantiate(int count, ref List<Transform> trans_list, bool isCopyLastRecord = false)
    {
        // trans_list is always a new list, empty when there is no root
        trans_list = new List<Transform>();
        if (m_root == null)
            return;
        // every child but the template is taken as an earlier copy and destroyed
        Transform template = FirstTemplate(m_root);
        List<Transform> copy_list = new List<Transform>();
        foreach (Transform child in m_root)
        {
            if (child != template)
                copy_list.Add(child);
        }
        Fill(template, copy_list, count, m_height, m_width, m_line_num, m_is_horizontal, isCopyLastRecord, trans_list);
    }

    // count items of the kind item_idx: new copies of its template in place of those under the root
    public void GopInstantiate(int count, ref List<Transform> trans_list, int item_idx = 0)
    {
        // unlike Instantiate, the copies are added to the list given
        if (trans_list == null)
            trans_list = new List<Transform>();
        // no root or an index out of range: nothing changes and no copy is made
        if (m_root == null || item_idx < 0 || item_idx >= m_kind_list.Count)
            return;
        Item kind = m_kind_list[item_idx];
        Transform template = NamedTemplate(m_root, kind.m_name);
        List<Transform> copy_list = new List<Transform>();
        foreach (Transform child in m_root)
        {
            // only the children whose name, through Util.GetNameWithoutParam, is this kind's are
            // replaced; other kinds' copies stay
            if (child != template && Util.GetNameWithoutParam(child.name) == kind.m_name)
                copy_list.Add(child);
        }
        // lines go down only, and items of a line are not spaced apart
        Fill(template, copy_list, count, kind.m_height, 0f, kind.m_line_num, false, false, trans_list);
    }

    // a shown copy of the prefab, from the pool when one is there; the caller places it
    public Transform AddItem()
    {
        if (m_root == null)
            return null;
        Transform trans = null;
        // pooled items destroyed meanwhile compare equal to null and are skipped
        while (trans == null && m_pool_list.Count > 0)
        {
            trans = m_pool_list[0];
            m_pool_list.RemoveAt(0);
        }
        if (trans == null)
        {
            if (m_prefab == null)
            {
                // with no prefab given, the root's first child becomes the prefab and is hidden
                m_prefab = FirstTemplate(m_root).gameObject;
                m_prefab.SetActive(false);
            }
            trans = Object.Instantiate(m_prefab, m_root).transform;
        }
        trans.gameObject.SetActive(true);
        m_out_list.Add(trans);
        return trans;
    }

    // every item given by AddItem goes back, hidden, under the root into the pool
    public void ReturnAllItem()
    {
        foreach (Transform trans in m_out_list)
        {
            if (trans == null)
                continue;
            trans.gameObject.SetActive(false);
            // false keeps the local position, not the world one
            trans.SetParent(m_root, false);
            m_pool_list.Add(trans);
        }
        m_out_list.Clear();
    }

    // destroys every item given by AddItem and the pool
    public void Clear()
    {
        foreach (Transform trans in m_out_list)
        {
            // Destroy takes effect at the end of the frame
            if (trans != null)
                Object.Destroy(trans.gameObject);
        }
        foreach (Transform trans in m_pool_list)
        {
            if (trans != null)
                Object.Destroy(trans.gameObject);
        }
        m_out_list.Clear();
        m_pool_list.Clear();
    }

    private void Fill(Transform template, List<Transform> copy_list, int count, float height, float width, int line_num,
        bool is_horizontal, bool copy_last, List<Transform> trans_list)
    {
        // the template stays hidden, so only its copies show
        template.gameObject.SetActive(false);
        Vector3 origin = template.localPosition;
        line_num = Mathf.Max(1, line_num);
        // the last fill's copies go, so that each item starts as its template
        foreach (Transform copy in copy_list)
            Object.Destroy(copy.gameObject);
        // emptied so that copy_last copies this fill's previous item, never an old one
        copy_list.Clear();
        for (int i = 0; i < count; i++)
        {
            // the first item always comes from the template
            Transform source = copy_last && copy_list.Count > 0 ? copy_list[copy_list.Count - 1] : template;
            Transform trans = Object.Instantiate(source.gameObject, m_root).transform;
            copy_list.Add(trans);
            // copies take the template's name, not "(Clone)", so later fills find them by name
            trans.name = template.name;
            trans.gameObject.SetActive(true);
            float along = (i / line_num) * height;
            float across = (i % line_num) * width;
            trans.localPosition = origin + (is_horizontal ? new Vector3(along, -across, 0f) : new Vector3(across, -along, 0f));
            trans_list.Add(trans);
        }
    }

    // the template a root holds: its first child; for missing art a blank one named after the
    // root ("reward_list_root" -> "reward_list_item")
    internal static Transform FirstTemplate(Transform root)
    {
        // any first child is the template, whatever its name
        if (root.childCount > 0)
            return root.GetChild(0);
        // "hero_root" -> "hero_item"; "list" -> "list_item"; a name already ending in "item" keeps
        // it
        string name = root.name.EndsWith("_root") ? root.name.Substring(0, root.name.Length - "_root".Length) : root.name;
        if (!name.EndsWith("item"))
            name += "_item";
        return NamedTemplate(root, name);
    }

    // the root's first child of this name; for missing art a blank one
    internal static Transform NamedTemplate(Transform root, string name)
    {
        foreach (Transform child in root)
        {
            if (child.name == name)
                return child;
        }
        // Find also takes a path ("a/b"), so a deeper object can be found
        Transform found = root.Find(name);
        if (found == null)
        {
            Debug.LogWarning("no template " + name + " under " + root.name + ": a blank one is used");
            found = GameObject.CreatePlaceholder(name).transform;
            // made a child of root, so the next lookup finds it and makes no second one
            found.SetParent(root, false);
        }
        return found;
    }
}

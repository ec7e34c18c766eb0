using UnityEngine;

// Helpers the views share: laying widgets out one after another from their sizes, sizing
// backgrounds to their contents, colours, clickability, lock masks and the item prefabs loaded
// into a window. Sizes are the widgets' own (width by height, centred on their position).
public class UiUtil
{
    // the colours of the windows' texts
    public static class StaticColor
    {
        public static readonly Color Color_GT_Green1 = IntToColor("#127807");
        // the dark (brown-black) colour of normal names and numbers
        public static readonly Color Color_GT_Black1 = IntToColor("#4B340E");
    }

    // the text colours by number: 0 normal (brown), 1 a gain (green), 2 a lack (red), 3 white
    private static readonly string[] s_enum_color_list = new string[] { "#4B340E", "#127807", "#B50D00", "#FFFFFF" };

    // the prefabs loaded into a window's slots; without art, each is a blank placeholder
    private const string EQUIP_ITEM_PREFAB_PATH = "prefab/ui/ui_use_item/equip_item";
    private const string IAP_CARD_ITEM_PREFAB_PATH = "prefab/ui/ui_use_item/iap_card_item";
    private const string WAIT_LOAD_PREFAB_PATH = "prefab/ui/ui_use_item/wait_load";

    #region layout

    // puts down right below up, space apart. by_bounds: the sizes are those of all the widgets
    // under each object; else of each one's own widget (of all under it when it has none)
    public static void SetWidgetUpDown(Transform up, Transform down, float space = 0f, bool by_bounds = false)
    {
        // the extents are in each object's own units; multiplied by lossyScale they become world
        // lengths
        Bounds up_bounds = GetExtent(up, by_bounds);
        Bounds down_bounds = GetExtent(down, by_bounds);
        // e.g. up at y 100, 40 high, scale 1: bottom 80; down 20 high, space 10: down goes to 80 -
        // 10 - 10 = 60
        float up_bottom = up.position.y + up_bounds.min.y * up.lossyScale.y;
        float down_top_offset = down_bounds.max.y * down.lossyScale.y;
        Vector3 pos = down.position;
        // space is in the units of down's parent
        pos.y = up_bottom - space * ParentScale(down).y - down_top_offset;
        down.position = pos;
    }

    // puts right just after left on its line, space apart; sizes as in SetWidgetUpDown
    public static void SetWidgetLeftRight(Transform left, Transform right, float space = 0f, bool by_bounds = false)
    {
        Bounds left_bounds = GetExtent(left, by_bounds);
        Bounds right_bounds = GetExtent(right, by_bounds);
        float left_right_edge = left.position.x + left_bounds.max.x * left.lossyScale.x;
        float right_left_offset = right_bounds.min.x * right.lossyScale.x;
        Vector3 pos = right.position;
        // e.g. left at x 0, 100 wide: edge 50; right 60 wide, space 4: right goes to 50 + 4 + 30 =
        // 84
        pos.x = left_right_edge + space * ParentScale(right).x - right_left_offset;
        right.position = pos;
    }

    // two labels read as one line: the second follows the first
    public static void MergeTwoLabels(Transform first_label, Transform second_label)
    {
        // no space between them
        SetWidgetLeftRight(first_label, second_label, 0f, false);
    }

    // makes bg as high as the widgets of content, plus space, and centres it on them, moved down by offset
    public static void SetBackgroundHeight(Transform content, Transform bg, float space, float offset = 0f)
    {
        UIWidget bg_widget = GetBgWidget(bg);
        // bg may lie under content; its own widget must not count in the size it is given
        Bounds bounds = GetContentBounds(content, bg_widget);
        float scale = content.lossyScale.y;
        float top = content.position.y + bounds.max.y * scale;
        float bottom = content.position.y + bounds.min.y * scale;
        // a zero scale is taken as 1, so there is no division by zero
        float bg_scale = bg.lossyScale.y == 0 ? 1f : bg.lossyScale.y;
        // e.g. content from y 40 to -60 at scale 1, space 20: height 120, centred at -10
        bg_widget.height = Mathf.RoundToInt((top - bottom) / bg_scale + space);
        Vector3 pos = bg.position;
        // offset is in bg's own units and moves it down
        pos.y = (top + bottom) * 0.5f - offset * bg_scale;
        bg.position = pos;
    }

    // makes bg as wide as the widgets of content, plus space, and centres it on them, moved right by offset
    public static void SetBackgroundWidth(Transform content, Transform bg, float space, float offset)
    {
        UIWidget bg_widget = GetBgWidget(bg);
        Bounds bounds = GetContentBounds(content, bg_widget);
        float scale = content.lossyScale.x;
        float right = content.position.x + bounds.max.x * scale;
        float left = content.position.x + bounds.min.x * scale;
        float bg_scale = bg.lossyScale.x == 0 ? 1f : bg.lossyScale.x;
        bg_widget.width = Mathf.RoundToInt((right - left) / bg_scale + space);
        Vector3 pos = bg.position;
        // here offset moves bg right
        pos.x = (right + left) * 0.5f + offset * bg_scale;
        bg.position = pos;
    }

    // where target is in the coordinates of local_root, both reckoned from their common root
    public static Vector3 GetLocalPositionByCommonRoot(Transform target, Transform local_root, Transform common_root)
    {
        Vector3 target_scale;
        Vector3 root_scale;
        Vector3 target_pos = GetPositionUnder(target, common_root, out target_scale);
        Vector3 root_pos = GetPositionUnder(local_root, common_root, out root_scale);
        Vector3 d = target_pos - root_pos;
        // a zero root scale gives 0 on that axis
        return new Vector3(Divide(d.x, root_scale.x), Divide(d.y, root_scale.y), Divide(d.z, root_scale.z));
    }

    // a list item's background lies under the one before it: the later the item, the lower its depth
    public static void SetShadowItemDepth(Transform bg, int idx)
    {
        // idx 0 -> depth 0, idx 3 -> depth -3
        GetBgWidget(bg).depth = -idx;
    }

    #endregion

    #region look and clicks

    // "#RRGGBB" or "#RRGGBBAA" to a colour
    public static Color IntToColor(string color)
    {
        string hex = color.TrimStart('#');
        // only 6 or 8 hex digits; Convert.ToUInt32 throws a FormatException on other characters
        if (hex.Length != 6 && hex.Length != 8)
            throw new System.FormatException("not a colour: " + color);
        uint value = System.Convert.ToUInt32(hex, 16);
        if (hex.Length == 6)
            value = (value << 8) | 0xFF;
        // each byte over 255, so 0xFF is 1
        return new Color(((value >> 24) & 0xFF) / 255f, ((value >> 16) & 0xFF) / 255f, ((value >> 8) & 0xFF) / 255f, (value & 0xFF) / 255f);
    }

    // the text colour of that number (see s_enum_color_list); white for another number
    public static Color GetEnumColor(int color_num)
    {
        if (color_num < 0 || color_num >= s_enum_color_list.Length)
            return Color.white;
        return IntToColor(s_enum_color_list[color_num]);
    }

    // at most max_len characters; a longer string is cut and ends in "..."
    public static string ConstrainString(string str, int max_len)
    {
        // null is returned as is; max_len must not be negative, or Substring throws
        if (str == null || str.Length <= max_len)
            return str;
        // e.g. ("abcdef", 4) -> "abcd...": the result can be 3 longer than max_len
        return str.Substring(0, max_len) + "...";
    }

    // enables or disables the colliders of trans and all its descendants (the inactive ones too
    // when include_inactive); gives back the biggest of them (the window's blocker), or null
    public static BoxCollider SetClickable(Transform trans, bool clickable, bool include_inactive = true)
    {
        BoxCollider max_box_collider = null;
        // -1 so that even a collider of size zero can be the biggest; on a tie the first found
        // stays
        float max_area = -1f;
        foreach (BoxCollider box in trans.GetComponentsInChildren<BoxCollider>(include_inactive))
        {
            // all of them are set, the one returned too
            box.enabled = clickable;
            // the area is of x and y only; Abs covers a negative size
            float area = Mathf.Abs(box.size.x * box.size.y);
            if (area > max_area)
            {
                max_area = area;
                max_box_collider = box;
            }
        }
        return max_box_collider;
    }

    // a button that can be clicked, or shown disabled and not taking clicks
    public static void SetBtnClickStatus(Transform btn, bool clickable)
    {
        UIButton button = btn.GetComponent<UIButton>();
        if (button != null)
            button.isEnabled = clickable;
        // only btn's own colliders, not those of its children
        foreach (BoxCollider box in btn.GetComponents<BoxCollider>())
            box.enabled = clickable;
    }

    // a locked item shows gray: its sprites and textures are tinted gray
    public static void SetLockMask(Transform item)
    {
        SetImageTint(item, Color.gray);
    }

    // an unlocked item shows in its own colours: its sprites and textures are untinted
    public static void SetUnLockMask(Transform item)
    {
        SetImageTint(item, Color.white);
    }

    // a gem pack's picture shows how many gems it holds
    public static void SetGemTexture(Transform trans, int gem_num, int iap_type = 0)
    {
        GemTextureUtil gem_texture = trans.GetComponent<GemTextureUtil>();
        // the component is added once and reused after
        if (gem_texture == null)
            gem_texture = trans.gameObject.AddComponent<GemTextureUtil>();
        gem_texture.m_gem_num = gem_num;
    }

    #endregion

    #region prefabs

    // the equipment item of a slot, loaded into it once
    public static void LoadEquipItemPrefab(Transform slot)
    {
        LoadItemOnce(slot, EQUIP_ITEM_PREFAB_PATH);
    }

    // the reward item of an IAP card's slot, loaded into it once
    public static void LoadIapCardItemPrefab(Transform slot)
    {
        LoadItemOnce(slot, IAP_CARD_ITEM_PREFAB_PATH);
    }

    // the waiting animation shown in place of a button while its request runs: under parent, at
    // the button's position and of its size (bounds relative to the button)
    public static GameObject LoadWaitLoad(Transform parent, Vector3 local_pos, Bounds boundary)
    {
        Transform item = LoadItem(parent, WAIT_LOAD_PREFAB_PATH);
        // no prefab at that path: null, and nothing is shown
        if (item == null)
            return null;
        // the bounds' centre is added, so an off-centre button is covered
        item.localPosition = local_pos + boundary.center;
        UIWidget widget = GetBgWidget(item);
        // rounded to whole pixels
        widget.width = Mathf.RoundToInt(boundary.size.x);
        widget.height = Mathf.RoundToInt(boundary.size.y);
        return item.gameObject;
    }

    private static void LoadItemOnce(Transform slot, string path)
    {
        // the name is the last part of the path ("equip_item"); a child of that name counts as
        // loaded
        string name = System.IO.Path.GetFileName(path);
        for (int i = 0; i < slot.childCount; i++)
        {
            if (slot.GetChild(i).name == name)
                return;
        }
        LoadItem(slot, path);
    }

    private static Transform LoadItem(Transform parent, string path)
    {
        GameObject prefab = ResourceManager.Load(path) as GameObject;
        if (prefab == null)
            return null;
        GameObject go = Object.Instantiate(prefab, parent);
        // named so that LoadItemOnce recognises it
        go.name = System.IO.Path.GetFileName(path);
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;
        return go.transform;
    }

    #endregion

    // the extent of trans relative to itself: of its own widget, or of all the widgets under it
    private static Bounds GetExtent(Transform trans, bool by_bounds)
    {
        if (!by_bounds)
        {
            // only the first widget counts
            UIWidget[] widget_list = trans.GetComponents<UIWidget>();
            if (widget_list.Length > 0)
                return new Bounds(Vector3.zero, new Vector3(widget_list[0].width, widget_list[0].height, 0f));
        }
        // by_bounds, or no widget of its own: all widgets under trans
        return NGUIMath.CalculateRelativeWidgetBounds(trans);
    }

    // the widgets of content, relative to it, the background's own widget left out
    private static Bounds GetContentBounds(Transform content, UIWidget bg_widget)
    {
        bool was_enabled = bg_widget.enabled;
        // the widget's own state is put back after measuring
        bg_widget.enabled = false;
        Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(content);
        bg_widget.enabled = was_enabled;
        return bounds;
    }

    // the widget of a background or item; a placeholder without one gets a sprite
    private static UIWidget GetBgWidget(Transform trans)
    {
        UIWidget[] widget_list = trans.GetComponents<UIWidget>();
        if (widget_list.Length > 0)
            return widget_list[0];
        // the sprite stays on the object, so later calls reuse it
        return trans.gameObject.AddComponent<UISprite>();
    }

    private static void SetImageTint(Transform item, Color tint)
    {
        foreach (UIWidget widget in item.GetComponentsInChildren<UIWidget>(true))
        {
            // labels keep their colour; only images are tinted
            if (widget is UILabel)
                continue;
            // alpha is kept, so a faded widget stays faded
            widget.color = new Color(tint.r, tint.g, tint.b, widget.color.a);
        }
    }

    // the scale that trans's local positions have in the world
    private static Vector3 ParentScale(Transform trans)
    {
        // an object at the top has scale 1
        return trans.parent != null ? trans.parent.lossyScale : Vector3.one;
    }

    // trans's position in the coordinates of root (an ancestor), and the scale of trans's own
    // coordinates there
    private static Vector3 GetPositionUnder(Transform trans, Transform root, out Vector3 scale)
    {
        Vector3 pos = Vector3.zero;
        scale = Vector3.one;
        // walks up to root; if root is not an ancestor, it goes to the top; rotations are not
        // applied
        for (Transform cur = trans; cur != null && cur != root; cur = cur.parent)
        {
            Vector3 s = cur.localScale;
            // e.g. child at local x 10 under a parent at x 5 with scale 2: 5 + 2 * 10 = 25
            pos = cur.localPosition + new Vector3(s.x * pos.x, s.y * pos.y, s.z * pos.z);
            scale = new Vector3(s.x * scale.x, s.y * scale.y, s.z * scale.z);
        }
        return pos;
    }

    private static float Divide(float a, float b)
    {
        // a zero divisor gives 0
        return b == 0 ? 0 : a / b;
    }
}

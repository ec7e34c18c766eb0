/*
 * Shows a detail popup for one scroll's equipment. The open message carries a ScrollsEquipBrief,
 * and from it the view fills a base info panel, a row of six quality tabs, the buff list for one
 * quality and the forging requirement rows. view_init prepares the widgets and wires the buff list
 * to SetBuffItem. After that, view_open plays the tween, stores the brief and calls
 * SetBaseInfoRoot, which renders everything for the brief's max-chance quality. A quality tab
 * click replaces the brief and m_equip_buff_list, then redraws the buffs and tabs for the chosen
 * index. m_equip_buff_list must be set before SetEquipBuffRoot, because the buff rows read it by
 * index through SetBuffItem.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ForgeScrollsDetailView : WindowBaseView
{
    /// <summary>
    /// Played forward in view_open and backward in view_close. view_init points it at the window's
    /// own game object, so the component must exist on m_trans.
    /// </summary>
    UIPlayTween m_play_tween = null;
    
    //卷轴装备的信息
    ScrollsEquipBrief m_scrolls_equip_brief = new ScrollsEquipBrief();
    /// <summary>
    /// Builds the buff rows once in view_init. The rows are not filled there but through the
    /// SetDynamic callback, so a new buff list only needs a new row count.
    /// </summary>
    InstantianObjList m_buff_inst = new InstantianObjList();
    /// <summary>
    /// Holds the buffs of the quality now shown, which is one inner list of m_ge.m_buff_list.
    /// SetBuffItem indexes it by row, so the count passed in SetEquipBuffRoot must come from this
    /// same list.
    /// </summary>
    List<EquipBuffBrief> m_equip_buff_list = new List<EquipBuffBrief>();

    public ForgeScrollsDetailView()
    {

    }

    static string[] needAddWidgetObj = new string[] { 
        "equip_base_root",
        "close_btn",
        "pop_window_down_root", 
        "add_exp_bg",
        "equip_buff_panel",
        "equip_buff_root",
        "center_root",
    };
    public override void view_init(Hashtable hash_param)
    {
        base.view_init(hash_param);
        m_ui_container.Prepare(needAddWidgetObj);

        m_play_tween = m_trans.GetComponent<UIPlayTween>();
        m_play_tween.tweenTarget = m_trans.gameObject;

        // The row parent and scroll root are the two buff widgets prepared above, and the list
        // scrolls vertically.
        m_buff_inst.Init(m_ui_container["equip_buff_panel"].transform, m_ui_container["equip_buff_root"].transform, null, 0, 0, 1, InstantianObjList.ScrollDirection.Vertical, false);
        m_buff_inst.SetDynamic(SetBuffItem);
    }

    public override IEnumerator view_open(Hashtable hash_param)
    {
        // Makes the window clickable and active before the forward tween starts.
        UiUtil.SetClickable(m_trans, true);
        m_ui_container[m_trans].active = true;
        m_play_tween.Play(true);
        // The key is spelled "srolls_brief", and the controller sends the same key when it opens
        // this window.
        if (hash_param.Contains("srolls_brief"))
            m_scrolls_equip_brief = (ScrollsEquipBrief)hash_param["srolls_brief"];
        IconCtrl.LoadIcon(m_ui_container["center_root"]["add_exp_bg"]["bg_under"].transform, DataUtil.GetIconName(ICON_TYPE.ICON_SMALL_TEXTURE, 32));
        SetBaseInfoRoot(m_scrolls_equip_brief); 
        yield break;
    }

    public override IEnumerator view_close(Hashtable hash_param)
    {
        // Clicks are switched off for the closing window, and the collider that SetClickable
        // returns is then enabled again.
        BoxCollider max_box_collider = UiUtil.SetClickable(transform, false);
        if (max_box_collider != null)
        {
            max_box_collider.enabled = true;
        }
        // Without a tween the root is hidden at once. With a tween, the reverse play handles the
        // close.
        if (m_play_tween != null)
        {
            m_play_tween.Play(false);
        }
        else
        {
            m_ui_container[m_trans].active = false;
        }
        // Stops any Invoke calls still scheduled on this component.
        CancelInvoke();

        yield break;
    }

    public void view_close_btn(Hashtable hash_param)
    {
    }

    /// <summary>
    /// Renders every section for the brief's default quality m_max_chance_index, which is 1-based
    /// like the tabs. The buff list is taken at index - 1, so a max-chance index of 3 reads
    /// m_buff_list[2].
    /// </summary>
    private void SetBaseInfoRoot(ScrollsEquipBrief scrolls_equip_brief)
    {
        Transform equip_base_root = m_ui_container["srolls_equip_detail_root"]["equip_base_root"].transform;
        SetEquipBaseRoot(equip_base_root, scrolls_equip_brief.m_sb, scrolls_equip_brief.m_ge);
        //设置橙色品质等
        Transform quality_root = m_ui_container["equip_quality_root"].transform;
        SetEquipQualityRoot(quality_root, scrolls_equip_brief.m_max_chance_index, scrolls_equip_brief.m_forge_chance_list, m_scrolls_equip_brief.m_ge.m_category, true);
        //设置属性
        m_equip_buff_list = scrolls_equip_brief.m_ge.m_buff_list[scrolls_equip_brief.m_max_chance_index - 1];
        Transform buff_root = m_ui_container["equip_buff_root"].transform;
        // When m_ge.m_is_meeted is false, index 0 is passed so the title keeps its default label.
        // Otherwise the title shows the name of the max-chance quality.
        int max_quality_idx = scrolls_equip_brief.m_ge.m_is_meeted == false ? 0 : scrolls_equip_brief.m_max_chance_index;
        SetEquipBuffRoot(max_quality_idx);

        //设置锻造需求
        Transform require_root = m_ui_container["srolls_equip_detail_root"]["equip_require_root"].transform;
        // Each row is coloured by its own m_meeted flag. The quality index only affects rows of
        // type 56.
        SetNormalRequireRoot(m_ui_container[require_root]["item_list_root"].transform, scrolls_equip_brief.m_ge.m_require_list, scrolls_equip_brief.m_mat_list, scrolls_equip_brief.m_max_chance_index);

        // Runs last, after the buff list and the requirement rows are filled, and lays the
        // requirement block out against the buff panel with an offset of 30.
        UiUtil.SetWidgetUpDown(m_ui_container["equip_buff_panel"].transform, require_root, 30);
    }

    /// <summary>
    /// Row callback for m_buff_inst, called with index 0 up to the count set in SetEquipBuffRoot
    /// minus one. Equal min and max values show one number. Otherwise both descriptions are joined
    /// with "&amp;" and passed as a single argument to the ShowNumDesc label, for example min 5 and
    /// max 10.
    /// </summary>
    private void SetBuffItem(Transform trans, int index)
    {
        EquipBuffBrief ebb = m_equip_buff_list[index];
        m_ui_container[trans]["name_desc"].text = ebb.m_name;
        if (ebb.m_min_num != ebb.m_max_num)
        {
            m_ui_container[trans]["num_desc"].text = DocmData.GetEscLabel(EscFormat.ENUM_ShowNumDesc, DataUtil.GetBuffNumDesc(ebb.m_id, ebb.m_type, ebb.m_min_num) + "&" + DataUtil.GetBuffNumDesc(ebb.m_id, ebb.m_type, ebb.m_max_num));
        }
        else
        {
            m_ui_container[trans]["num_desc"].text = DataUtil.GetBuffNumDesc(ebb.m_id, ebb.m_type, ebb.m_min_num);
        }
    }

    //更新装备的品质， 刷新Buff 段，
    public void view__d_equip_item_quality_btn(Hashtable hash_param)
    {
        // Expects a 1-based tab index (1..6) and a brief. The index minus one selects the inner
        // buff list.
        int select_quality_index = (int)hash_param["select_quality_index"];
        m_scrolls_equip_brief = (ScrollsEquipBrief)hash_param["srolls_brief"];
 
        Transform require_root;
        // Only soul equipment rebuilds the requirement rows, because its type 56 row shows an icon
        // for the selected quality.
        if (m_scrolls_equip_brief.m_ge.m_category == EquipmentModel.EQUIP_CATEGORY.SOUL)
        {
            require_root = m_ui_container["srolls_equip_detail_root"]["equip_require_root"].transform;
            SetNormalRequireRoot(m_ui_container[require_root]["item_list_root"].transform, m_scrolls_equip_brief.m_ge.m_require_list, m_scrolls_equip_brief.m_mat_list, select_quality_index);
        }

        m_equip_buff_list = m_scrolls_equip_brief.m_ge.m_buff_list[select_quality_index - 1];
        SetEquipBuffRoot(select_quality_index);

        Transform quality_root = m_ui_container["equip_quality_root"].transform;
        // Passes false, so the tab widths and positions set on open are kept and only labels and
        // the highlight change.
        SetEquipQualityRoot(quality_root,select_quality_index, m_scrolls_equip_brief.m_forge_chance_list, m_scrolls_equip_brief.m_ge.m_category, false);
    }

    /// <summary>
    /// Fills the icon, background, name, part and forge level. If the part id m_pos has no entry,
    /// the part label shows that id in a fallback message instead.
    /// </summary>
    private void SetEquipBaseRoot(Transform equip_base_root, ScrollsBrief sb, GameEquipment ge)
    {
        m_ui_container[equip_base_root]["equip_icon"].icon = sb.m_icon_name;
        m_ui_container[equip_base_root]["equip_bg"].icon = DataUtil.GetIconName(ICON_TYPE.ICON_BG, 21);
        m_ui_container[equip_base_root]["name_desc"].text = sb.m_name;

        DocmBaseData.EquipmentParts ep = new DocmBaseData.EquipmentParts();
        if (DocmData.TryEquipmentPartsById(ge.m_pos, ref ep))
            m_ui_container[equip_base_root]["part_desc"].text = ep.name;
        else
            m_ui_container[equip_base_root]["part_desc"].text = "parts name : " + ge.m_pos + " not exist";

        m_ui_container[equip_base_root]["lv_desc"].text = DocmData.GetEscLabel(14, ge.m_forge_level.ToString());
    }

    //  index0 is not need
    //  bool 如果设置为false 则说明是刷新而不设置Btn的 Size
    private void SetEquipQualityRoot(Transform quality_root, int select_quality_index, List<float> forge_chance_list, int equip_category, bool set_size = true)
    {
        // Per-tab widths derived from the chance list, indexed the same way as the tabs.
        List<int> quality_bg_size_list = EquipmentModel.GetQualityBgSize(forge_chance_list, 665);
        UITransform use_quality = null;
        for (int count = 1; count <= 6; ++count)
        {
            Transform quality_item = m_ui_container[quality_root][Util.AddParam(count) + "equip_item_quality_btn"].transform;
            if (equip_category == 0)
            {
                m_ui_container[quality_item]["desc"].text = DocmData.GetEscLabel(EscFormat.FORGE_EQUIP_QUALITY, forge_chance_list[count].ToString());
            }
            else
            {
                m_ui_container[quality_item]["desc"].text = DocmData.GetEscLabel(6, count.ToString());
            }

            bool is_selected = count == select_quality_index ? true : false;
            if (is_selected)
                use_quality = m_ui_container[quality_item]["tab_selected_bg"];
            m_ui_container[quality_item]["tab_selected_bg"].active = false;
            m_ui_container[quality_item]["tab_unselect_bg"].active = false;

            if (set_size == true)
            {
                m_ui_container[quality_item]["tab_selected_bg"].tex_size = new Vector2(quality_bg_size_list[count] + 12, 50);
                m_ui_container[quality_item].tex_size = new Vector2(quality_bg_size_list[count], 38);
                m_ui_container[quality_item].boxcollider.size = new Vector3(quality_bg_size_list[count], 50);
                if (count == 1)
                {
                    // Tab 1 is placed from its width with integer division. A width of 110 gives
                    // 69 + 20 / 2 = 79, and a width of 111 gives 69 + 21 / 2 = 79 as well.
                    m_ui_container[quality_item].transform.localPosition = new Vector3(69 + (quality_bg_size_list[count] - 90) / 2, 0, 0);
                }
                else
                {
                    // Every later tab is placed to the right of the previous one with a gap of 3,
                    // so tabs must be sized in order 1..6.
                    UiUtil.SetWidgetLeftRight(m_ui_container[quality_root][Util.AddParam(count - 1) + "equip_item_quality_btn"].transform, m_ui_container[quality_item].transform, 3, true);
                }
            }
        }

        if (use_quality != null)
        {
            use_quality.active = true;
        }
    }

    /// <summary>
    /// Setting the row count makes the buff list draw rows through SetBuffItem. The title always
    /// gets the default label first, and a positive index then replaces it with the quality name.
    /// </summary>
    private void SetEquipBuffRoot(int max_quality_idx)
    {
        m_buff_inst.SetLayerMaxIdx(m_equip_buff_list.Count);
        m_ui_container["buff_title_item"]["num_lb"].text = DocmData.GetLabel(49354);
        if (max_quality_idx > 0)
        {
            m_ui_container["buff_title_item"]["num_lb"].text = EquipmentModel.GetEquipmentQualityName(max_quality_idx);
        }
    }

    private void SetNormalRequireRoot(Transform require_root, List<Requirement> require_list, List<Matter> mat_list, int select_quality_index)
    {
        // A new ObjInstantian is made on each call and creates require_list.Count rows under
        // require_root.
        ObjInstantian require_inst = new ObjInstantian();
        require_inst.Init(m_ui_container[require_root].transform, 61, 0, 1);
        List<Transform> out_list = new List<Transform>();
        require_inst.Instantiate(require_list.Count, ref out_list, true);
        // Cursor into mat_list. It advances only on rows of type 50 or 56, and only while it is
        // below mat_list.Count, so materials are matched to those rows in order.
        int mat_icon_small_count = 0;
        for (int i = 0; i < require_list.Count; ++i)
        {
            out_list[i].localScale = Vector3.one;
            Transform require = out_list[i];
            var require_item = require_list[i];
            // The row name encodes the requirement type and id as AddParam prefixes.
            require.name = Util.AddParam(require_item.m_type) + Util.AddParam(require_item.m_id) + "require_item";
            m_ui_container[require]["icon"].icon = require_item.m_icon_name;
            m_ui_container[require]["icon"].limit_tex_size = 46;
            if (require_item.m_type == 3)
            {
                //coins
                m_ui_container[require]["name_desc"].text = Util.LongValueToCommaString(require_item.m_require);
            }
            else
            {
                m_ui_container[require]["name_desc"].text = require_item.m_name;
            }
            if (require_item.m_meeted == true)
            {
                m_ui_container[require]["name_desc"].labelStyle = LabelStyle.Brown24N;
                m_ui_container[require]["own_status"].active = true;
                m_ui_container[require]["lack_status"].active = false;
                m_ui_container[require]["guide_status"].active = false;
            }
            else
            {
                m_ui_container[require]["name_desc"].labelStyle = LabelStyle.Red24N;
                m_ui_container[require]["own_status"].active = false;
                m_ui_container[require]["lack_status"].active = true;
                m_ui_container[require]["guide_status"].active = false;
            }

            // Type 50 shows the matched material's quality icon only when the row is met and the
            // material id is not -1. Otherwise the status is hidden. Example: types [3, 50, 56,
            // 50] with two materials. Row 1 uses material 0. Row 2 shows the selected quality icon
            // and uses up material 1. Row 3 finds the cursor equal to the count and hides its
            // status.
            if (require_item.m_type == 50 && mat_icon_small_count < mat_list.Count)
            {
                if (require_item.m_meeted == true && mat_list[mat_icon_small_count].m_id != -1)
                {
                    m_ui_container[require]["matter_status"]["quality_icon"].icon = mat_list[mat_icon_small_count].m_quality_icon;
                }
                else
                {
                    m_ui_container[require]["matter_status"].active = false;
                }

                mat_icon_small_count++;
            }
            else if (require_item.m_type == 56 && mat_icon_small_count < mat_list.Count)
            {
                m_ui_container[require]["matter_status"]["quality_icon"].icon = DataUtil.GetIconName(ICON_TYPE.EQUIPMENT_QUALITY, select_quality_index);
                mat_icon_small_count++;
            }
            else
            {
                m_ui_container[require]["matter_status"].active = false;
            }

            // Even rows (0, 2, 4 and so on) show line_bg, which gives alternating stripes.
            if ((i & 1) == 0)
            {
                m_ui_container[require]["line_bg"].active = true;
            }
            else
            {
                m_ui_container[require]["line_bg"].active = false;
            }
        }

        // The frame height is fitted to the rows just created, with a padding of 4.
        UiUtil.SetBackgroundHeight(m_ui_container[require_root].transform, m_ui_container["equip_require_root"]["bg_kuang"].transform, 4);
    }

    void SetRequireItem(Transform trans, int index)
    {
        m_ui_container[trans]["icon"].icon = string.Empty;
        m_ui_container[trans]["name_desc"].text = "name_desc";
        m_ui_container[trans]["guide_btn"]["desc"].text = "desc";
        m_ui_container[trans]["matter_status"]["quality_icon"].icon = string.Empty;
    }

    public void view_guide_btn(Hashtable hash_param) 
    {

    }
}

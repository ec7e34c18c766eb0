/*
 * Renders the matter details window as two tab pages, one for plain materials and one shared by
 * crystals, souls and parts. view_init registers both pages in a tab group and sets up a vertical
 * buff list, whose rows SetMatterBuffItem fills by index. view_open plays the open tween and picks
 * a page from the "page_state" that the controller added. Both page setters store "cur_mat" in
 * m_cur_mat, which the base-info setters and the row callback then read. The crystal/soul/parts
 * page sizes the list to the matter's ebb list and starts a once-a-second check that cancels
 * itself when the page is hidden.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ForgeMatterDetailsView : WindowBaseView
{
    private UIPlayTween m_play_tween;

    //详细信息页
    TabGroup m_forge_ingredient_details_tab_group = new TabGroup();
    InstantianObjList m_matter_buff_panel_obj = new InstantianObjList();
    Matter m_cur_mat;

    /// <summary>
    /// These names go to m_ui_container.Prepare in view_init and are used below as tab keys and
    /// container lookups.
    /// </summary>
    static string[] needAddWidgetObj = new string[] { "material_detail_page", "crystal_soul_parts_detail_page" };

    public override void view_init(Hashtable hash_param)
    {
        base.view_init(hash_param);
        m_ui_container.Prepare(needAddWidgetObj);

        m_play_tween = m_trans.GetComponent<UIPlayTween>();
        m_play_tween.tweenTarget = m_trans.gameObject;

        //详细信息页
        m_forge_ingredient_details_tab_group.AddTab(m_ui_container["material_detail_page"].transform);
        m_forge_ingredient_details_tab_group.AddTab(m_ui_container["crystal_soul_parts_detail_page"].transform);

        // Rows are not built here: the row count comes later from SetLayerMaxIdx, and each row is
        // filled by the callback that SetDynamic registers.
        m_matter_buff_panel_obj.Init(m_ui_container["matter_buff_panel"].transform, m_ui_container["matter_buff_root"].transform,
            null, 34f, 0f, 1, InstantianObjList.ScrollDirection.Vertical , false);
        m_matter_buff_panel_obj.SetDynamic(SetMatterBuffItem);
    }

    public override IEnumerator view_open(Hashtable hash_param)
    {
        UiUtil.SetClickable(m_trans, true);
        m_ui_container[m_trans].active = true;
        m_play_tween.Play(true);
        //page state 主页面类型 材料或者晶体灵魂
        int page_state = (int)hash_param["page_state"];
        // A page_state that matches neither case leaves both pages untouched. The cast needs the
        // key to be present.
        switch (page_state)
        {
            case PageState.DETAIL_MATERIAL:
                SetMaterialDetailPage(hash_param);
                break;
            case PageState.DETAIL_SOUL_CRYSTAL:
                SetCrystalSoulPartsDetailPage(hash_param);
                break;
        }

        yield break;
    }

    public override IEnumerator view_close(Hashtable hash_param)
    {
        BoxCollider max_box_collider = UiUtil.SetClickable(transform, false);
        if (max_box_collider != null)
        {
            max_box_collider.enabled = true;
        }

        // With a tween, the reverse animation plays instead of the root being deactivated here.
        if (m_play_tween != null)
        {
            m_play_tween.Play(false);
        }
        else
        {
            m_ui_container[m_trans].active = false;
        }
        yield break;
    }

    //设置材料详情页
    void SetMaterialDetailPage(Hashtable hash_param)
    {
        // Any pending repeat of the update is cancelled by name before the page is set up again.
        CancelInvoke("UpdateMaterialDetailPage");
        m_forge_ingredient_details_tab_group.SetTab("material_detail_page");

        m_cur_mat = (Matter)hash_param["cur_mat"];
        // The title is the type label from GetMatterTypeName, so an unknown type gives an empty
        // title.
        m_ui_container["material_detail_page"]["material_title_desc"].text = GetMatterTypeName(m_cur_mat);

        SetMaterialBaseInfoRoot(hash_param);

    }

    /// <summary>
    /// This only stops its own repeat once the material page is no longer active.
    /// </summary>
    void UpdateMaterialDetailPage()
    {
        if (m_ui_container["material_detail_page"].active == false)
        {
            CancelInvoke("UpdateMaterialDetailPage");
            return;
        }
    }

    public void view_close_btn(Hashtable hash_param)
    {

    }

    //材料详情页
    void SetMaterialBaseInfoRoot(Hashtable hash_param)
    {
        m_ui_container["material_base_info_root"]["material_info"]["icon"].icon = m_cur_mat.m_icon_name;
        m_ui_container["material_base_info_root"]["material_info"]["quality_icon"].icon = DataUtil.GetIconName(ICON_TYPE.EQUIPMENT_QUALITY, m_cur_mat.m_level);
        // The level and the name are joined with "&" into one argument for escape label 43; for
        // example, level 3 and the name Ore give "3&Ore".
        m_ui_container["material_base_info_root"]["name_desc"].text = DocmData.GetEscLabel(43, m_cur_mat.m_level.ToString() + "&" + m_cur_mat.m_name);
        m_ui_container["material_base_info_root"]["desc"].text = m_cur_mat.m_desc;
    }

    /// <summary>
    /// Maps the matter type to a label. Crystals split on crystal type: COMMON gets one label and
    /// any other crystal type gets another. Types not listed return an empty string.
    /// </summary>
    string GetMatterTypeName(Matter mat)
    {
        string mat_type_name = string.Empty;
        switch (mat.m_matter_type)
        {
            case MatterType.Matter:
                mat_type_name = DocmData.GetLabel(49202);
                break;
            case MatterType.Crystal:
                if (mat.m_crystal_type == CrystalType.COMMON)
                {
                    mat_type_name = DocmData.GetLabel(49200);
                }
                else
                {
                    mat_type_name = DocmData.GetLabel(49201);
                }
                break;
            case MatterType.Parts:
                mat_type_name = DocmData.GetLabel(49199);
                break;
            case MatterType.Soul:
                mat_type_name = DocmData.GetLabel(49198);
                break;
            default:
                mat_type_name = string.Empty;
                break;
        }

        return mat_type_name;
    }

    //设置晶体和灵魂详情页
    void SetCrystalSoulPartsDetailPage(Hashtable hash_param)
    {
        // Cancelling first keeps a reopen from stacking a second InvokeRepeating of the same
        // method, which would otherwise run twice per second.
        CancelInvoke("UpdateCrystalSoulPartsDetailPage");
        m_forge_ingredient_details_tab_group.SetTab("crystal_soul_parts_detail_page");

        m_cur_mat = (Matter)hash_param["cur_mat"];
        m_ui_container["crystal_soul_parts_detail_page"]["matter_title_desc"].text = GetMatterTypeName(m_cur_mat);

        SetMatterBaseInfoRoot(hash_param);

        // One row per entry in m_ebb_list. With an empty list there are no rows, so
        // SetMatterBuffItem is not asked for any index.
        m_matter_buff_panel_obj.SetLayerMaxIdx(m_cur_mat.m_ebb_list.Count);
        // The first check runs after one second and then every second, until
        // UpdateCrystalSoulPartsDetailPage finds the page inactive.
        InvokeRepeating("UpdateCrystalSoulPartsDetailPage", 1f, 1f);
    }

    //更新晶体和灵魂详情页
    void UpdateCrystalSoulPartsDetailPage()
    {
        if (m_ui_container["crystal_soul_parts_detail_page"].active == false)
        {
            CancelInvoke("UpdateCrystalSoulPartsDetailPage");
            return;
        }

    }

    //灵魂和晶体详情页
    void SetMatterBaseInfoRoot(Hashtable hash_param)
    {
        m_ui_container["matter_base_info_root"]["matter_info"]["icon"].icon = m_cur_mat.m_icon_name;
        m_ui_container["matter_base_info_root"]["matter_info"]["quality_icon"].icon = DataUtil.GetIconName(ICON_TYPE.EQUIPMENT_QUALITY, m_cur_mat.m_level);
        m_ui_container["matter_base_info_root"]["name_desc"].text = DocmData.GetEscLabel(43, m_cur_mat.m_level.ToString() + "&" + m_cur_mat.m_name);
        m_ui_container["matter_base_info_root"]["desc"].text = m_cur_mat.m_desc;
        // Only this page shows the quality name; the material page sets icon, name and description
        // alone.
        m_ui_container["matter_base_info_root"]["boost_title"]["quality_desc"].text = EquipmentModel.GetEquipmentQualityName(m_cur_mat.m_level);
    }

    void SetMatterBuffItem(Transform trans, int index)
    {
        // The index comes from the list and stays below m_ebb_list.Count because the row count was
        // set to that count.
        var ebb = m_cur_mat.m_ebb_list[index];

        m_ui_container[trans]["name_desc"].text = ebb.m_name;

        // Souls and parts show a range made of the min description, "~" and the max description,
        // while crystals and materials show only the min value.
        if((m_cur_mat.m_matter_type == MatterType.Soul) || (m_cur_mat.m_matter_type == MatterType.Parts))
        {
            m_ui_container[trans]["num_desc"].text = DataUtil.GetBuffNumDesc(ebb.m_id, ebb.m_type, ebb.m_min_num) + "~" + DataUtil.GetBuffNumDesc(ebb.m_id, ebb.m_type, ebb.m_max_num);
        }
        else
        {
            m_ui_container[trans]["num_desc"].text = DataUtil.GetBuffNumDesc(ebb.m_id, ebb.m_type, ebb.m_min_num);
        }
    }
}

/*
 * Draws the plan screen: one row per plan in a vertical scroll view, each row holding equipment
 * slots shown as filled, empty or locked, with a countdown for soul equipment. Rows and slots get
 * names that encode the plan id and slot position, which CombatModeCtl reads back from clicked
 * buttons. Soul items that are worn or still cooling down are kept in m_weared_soul_equips, and
 * UpdateSelfEquipment ticks their timers every second. When one reaches zero it broadcasts
 * action_refresh, the controller re-fetches the data, and view_refresh rebuilds the page, which
 * restarts the timer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//外軍操作界面
public class CombatModeView : WindowBaseView
{
    UIPlayTween play_tween;

    TabGroup m_page_tab_root = new TabGroup();

    string equipments_name = "equipment_item";
    string gem_item_name = "_gem_item";
    DragonPlanDetail m_hero_plan_detail;           // 组合数据
    List<BuffReward> m_mode_buff_list;            // 组合buff

    CameraView m_mode_detail_scroll_view = new CameraView();                // 组合详情列表

    ObjInstantian m_mode_slot_item = new ObjInstantian();                 // 组合行Inst
    List<Transform> m_mode_slot_tran_list = new List<Transform>();      // 组合行列表

    InstantianObjList m_mode_buff_listobj = new InstantianObjList();    // buff列表

    /// <summary>
    /// Keyed by each slot's equipment_status transform, and replaced by a new dictionary on every
    /// redraw.
    /// </summary>
    Dictionary<Transform, HeroSvrEquipment> m_weared_soul_equips = new Dictionary<Transform, HeroSvrEquipment>(); //外军戴的灵魂装备缓存

    static string[] needAddWidgetObj = new string[]
        {
        };
    public override void view_init(Hashtable map)
    {
        play_tween = m_trans.GetComponent<UIPlayTween>();

        m_ui_container.Prepare(needAddWidgetObj);

        m_page_tab_root.AddTab(m_ui_container["mode_page"].transform);
        m_page_tab_root.AddTab(m_ui_container["buff_page"].transform);
        m_page_tab_root.AddTab(m_ui_container["change_name_page"].transform);

        // Loads the equipment slot prefab into each of the seven slots, named by positions 1 to 7,
        // under body_content.
        LoadDynEquipItem();

        m_mode_detail_scroll_view.Init(m_ui_container["mode_detail_scroll_view"].transform, CameraView.ScrollDirection.Vertical);
        m_mode_slot_item.Init(m_ui_container["mode_list_panel"]["mode_list_root"].transform, 100f, 0f, 1, false);
    }

    public override IEnumerator view_open(Hashtable map)
    {
        Util.SetActive(m_trans,true);
        play_tween.Play(true);

        // The plan detail is supplied by the controller's action_open.
        m_hero_plan_detail = (DragonPlanDetail)map["plan_detail"];

        SetModePage();
        yield break;
    }

    public override IEnumerator view_close(Hashtable hash_param)
    {
        if (play_tween != null)
        {
            play_tween.Play(false);
        }
        else
        {
            m_ui_container[m_trans].active = false;
        }
        yield break;
    }

    // 填充技能列表
    void SetModePage(bool re_pos = true)
    {
        // Switches to the plan tab, rebuilds the rows and updates the scroll view; re_pos goes to
        // UpdateView, true on open and false on refresh.
        m_page_tab_root.SetTab(m_ui_container["mode_page"].transform);
        SetModeDetailScrollView();
        m_mode_detail_scroll_view.UpdateView(re_pos);
    }

    void SetModeDetailScrollView()
    {
        // Configured maximum plan count; it is used here only to decide whether the unlock tip is
        // shown.
        int max_brief_num = GameData.GetBasicFactor((int)GAME_BASIC_FACTOR.HERO_PLAN_MAX_NUM);

        m_mode_slot_item.Instantiate(m_hero_plan_detail.m_plan_brief_list.Count, ref m_mode_slot_tran_list);

        // Reset before the rows are filled, because SetModeEquipmentsInfo re-adds each soul item
        // that still needs a timer.
        m_weared_soul_equips = new Dictionary<Transform, HeroSvrEquipment>();

        for (int i = 0, imax = m_hero_plan_detail.m_plan_brief_list.Count; i < imax; i++)
        {
            SetModeItemValue(m_mode_slot_tran_list[i], i);
            //如果有上一个，设置和上一个Item的边距
            if (i > 0)
            {
                UiUtil.SetWidgetUpDown(m_mode_slot_tran_list[i - 1], m_mode_slot_tran_list[i]);
            }
        }

        // 调整配置行距离
        if (m_hero_plan_detail.m_plan_brief_list.Count > 0)
        {
            UiUtil.SetWidgetUpDown(m_ui_container["mode_title_root"].transform, m_ui_container["mode_list_panel"].transform);
        }

        // The unlock tip shows while the plan count is within the maximum; with no plans at all,
        // the list title and the tip are hidden instead. Example: with a maximum of 3, 2 plans
        // show the tip below the list, while 0 or 4 plans hide it.
        if (m_hero_plan_detail.m_plan_brief_list.Count <= max_brief_num)
        {
            m_ui_container["mode_page"]["mode_detail_scroll_view"]["unlock_plan_tip_lb"].active = true;
            if (m_hero_plan_detail.m_plan_brief_list.Count > 0)
            {
                UiUtil.SetWidgetUpDown(m_ui_container["mode_list_panel"].transform, m_ui_container["mode_page"]["mode_detail_scroll_view"]["unlock_plan_tip_lb"].transform);
            }
            else
            {
                m_ui_container["mode_title_root"]["list_title_bg"].active = false;
                m_ui_container["mode_title_root"]["list_title_desc"].active = false;
                m_ui_container["mode_page"]["mode_detail_scroll_view"]["unlock_plan_tip_lb"].active = false;
            }
        }
        else
        {
            m_ui_container["mode_page"]["mode_detail_scroll_view"]["unlock_plan_tip_lb"].active = false;
        }
    }

    void SetModeItemValue(Transform item_root, int idx)
    {
        // Names the row with its 1-based plan id; CombatModeCtl parses this name to find which
        // plan a clicked button belongs to.
        item_root.name = Util.AddParam(idx + 1) + "mode_list_item";

        DragonPlanBrief hpb = m_hero_plan_detail.m_plan_brief_list[idx];

        m_ui_container[item_root]["head_toolbar"]["mode_name_desc"].text = hpb.m_plan_name;
        UiUtil.SetWidgetLeftRight(m_ui_container[item_root]["head_toolbar"]["mode_name_desc"].transform, m_ui_container[item_root]["head_toolbar"]["rename_btn"].transform, 20f);

        // 镶嵌装备info
        SetModeEquipmentsInfo(item_root, hpb.m_equip_list, idx + 1);
    }

    void SetModeEquipmentsInfo(Transform item_root, List<DragonEquip> hero_equip_list, int plan_id)
    {
        for (int j = 0; j < hero_equip_list.Count; j++)
        {
            DragonEquip de = hero_equip_list[j];
            DragonEquipPos equip_pos = de.m_equip_pos;

            // Slots are looked up by the position stored in the data, not by list order, so that
            // position must match one of the names 1 to 7 made in LoadDynEquipItem.
            UITransform ut = m_ui_container[item_root][Util.AddParam(equip_pos.m_pos) + equipments_name];

            if (equip_pos.m_status == (int)DOC_EQUIP_STATUS_TYPE.HAVE)
            {
                HeroSvrEquipment svr_equip = hero_equip_list[j].m_svr_equip;
                GameEquipment equip_info = EquipmentModel.GetGameEquipment(svr_equip.m_id);

                ut["equipment_status"].active = true;
                ut["no_equipment_status"].active = false;
                ut["lock_status"].active = false;

                ut["equipment_status"]["item_icon"].icon = equip_info.m_basic.m_icon_name;
                ut["equipment_status"]["item_quality"].icon = DataUtil.GetIconName(ICON_TYPE.EQUIPMENT_QUALITY, svr_equip.m_level);

                // At most four gem sockets are drawn. The last socket drawn shows a lock until the
                // special-slot research for this equipment's position and category has a level
                // above 0.
                for (int i = 0, imax = Mathf.Min(svr_equip.m_crystal_list.Count, 4); i < imax; i++)
                {
                    string gem_name = Util.AddParam(i) + gem_item_name;
                    Matter matter = svr_equip.m_crystal_list[i];

                    if (i == (imax - 1))
                    {
                        if (ResearchModel.GetLevel(EquipmentModel.GetSpecialSlotResearchIdByPos(equip_info.m_pos, equip_info.m_category)) > 0)
                        {
                            ut["equipment_status"]["bottom_gem_info"][gem_name]["lock_icon"].active = false;
                        }
                        else
                        {
                            ut["equipment_status"]["bottom_gem_info"][gem_name]["lock_icon"].active = true;
                        }
                    }

                    // A gem id of -1 marks an empty socket, whose icon is hidden.
                    if (matter.m_id == -1)
                    {
                        ut["equipment_status"]["bottom_gem_info"][gem_name]["icon"].active = false;
                    }
                    else// 有匹配项的话
                    {
                        ut["equipment_status"]["bottom_gem_info"][gem_name]["icon"].active = true;
                        ut["equipment_status"]["bottom_gem_info"][gem_name]["icon"].icon = matter.m_icon_name;
                    }
                }

                if (equip_info.m_category == EquipmentModel.EQUIP_CATEGORY.SOUL)
                {
                    ut["equipment_status"]["soul_status"].SetTab();
                    // The state shown comes from the server copy looked up by svr id, not from the
                    // plan's own entry.
                    HeroSvrEquipment svr_equip2 = EquipmentModel.GetSvrEquipment(svr_equip.m_svr_equip_id);
                    bool is_wear_soul_equip = (svr_equip2.m_status == (int)GAMEEQUIPMENT_STATUS.DRAGON_WEAR) ? true : false;
                    bool is_soul_type = (svr_equip2.m_ge.m_category == EquipmentModel.EQUIP_CATEGORY.SOUL) ? true : false;
                    if(is_soul_type)
                    {
                        long time_diff = 0L;
                        // An unworn item with no end time shows m_up_effect_time as a fixed
                        // duration; otherwise the label shows end time minus game time, e.g. end
                        // 5000 and now 4700 show 300 s.
                        if (!is_wear_soul_equip && (svr_equip2.m_end_time <= 0))
                        {
                            time_diff = svr_equip2.m_up_effect_time;
                        }
                        else
                        {
                            time_diff = svr_equip2.m_end_time - TimerManager.GameTime();
                        }
                        ut["equipment_status"]["soul_status"]["time_left_desc"].text = Util.SecToHMS((int)time_diff);
                    }
                    if ((is_wear_soul_equip && is_soul_type) || (is_soul_type && (svr_equip2.m_end_time > 0)))//解掉了的装备依然在CD状态的话，依然需要记录，以便时间到了刷新面板
                    {
                        // Removing first keeps Add from throwing when the key is already present.
                        if (m_weared_soul_equips.ContainsKey(ut["equipment_status"].transform))
                        {
                            m_weared_soul_equips.Remove(ut["equipment_status"].transform);
                        }
                        m_weared_soul_equips.Add(ut["equipment_status"].transform, svr_equip2);
                    }
                }
                else
                {
                    ut["equipment_status"]["normal_status"].SetTab();
                }
            }
            else if (equip_pos.m_status == (int)DOC_EQUIP_STATUS_TYPE.EMPTY)
            {
                ut["equipment_status"].active = false;
                ut["no_equipment_status"].active = true;
                ut["lock_status"].active = false;
                ut["no_equipment_status"]["item_icon"].icon = DataUtil.GetIconName(ICON_TYPE.EUIPMENT_DEFAULT_TYPE, equip_pos.m_pos);

                bool has_more_save_equip = EquipmentModel.HasMorePlanEquipByType(equip_pos.m_pos, plan_id);
                ut["no_equipment_status"]["has_equip_status"].active = has_more_save_equip;
            }
            else
            {
                ut["equipment_status"].active = false;
                ut["no_equipment_status"].active = false;
                ut["lock_status"].active = true;
                ut["lock_status"]["item_icon"].icon = DataUtil.GetIconName(ICON_TYPE.EUIPMENT_DEFAULT_TYPE, equip_pos.m_pos);
            }
        }
        // Cancel, then restart: this method runs once per row, and the timer must be scheduled
        // only once.
        CancelInvoke("UpdateSelfEquipment");
        InvokeRepeating("UpdateSelfEquipment", 1f, 1f);
    }

    /// <summary>
    /// Runs every second while the plan tab is visible, and stops itself when the tab is hidden or
    /// any tracked item's time runs out. On reaching zero it stops before broadcasting the refresh,
    /// and the rebuilt page starts the timer again.
    /// </summary>
    void UpdateSelfEquipment()
    {
        //我方拆解灵魂装备的面板刷新动画因为时间益起，cd时间不断缩小最后到0触发timeout的通知。
        //外军信息界面由服务器发送全盘信息更新信息。
        //把技能/我方配置信息界面，放入这个侦测是否有timeout.
        if (!m_ui_container["mode_page"].active)
        {
            CancelInvoke("UpdateSelfEquipment");
            return;
        }

        foreach (Transform trans in m_weared_soul_equips.Keys)
        {
            HeroSvrEquipment svr_equip = m_weared_soul_equips[trans];
            long time_diff = svr_equip.m_end_time - TimerManager.GameTime();
            if(time_diff<=0)
            {
                CancelInvoke("UpdateSelfEquipment");
                MsgManager.Broadcast(MsgHelper.Action("CombatMode", "action_refresh"), new Hashtable());
                return;
            }else
            {
                // Keys are equipment_status transforms, so this finds the same soul_status label
                // that SetModeEquipmentsInfo filled in.
                m_ui_container[trans]["soul_status"]["time_left_desc"].text = Util.SecToHMS((int)time_diff);
            }
        }
    }

    /// <summary>
    /// Same as view_close: plays the tween backward, or hides the window if there is no tween.
    /// </summary>
    IEnumerator view_back_btn(Hashtable hash_param)
    {
        if (play_tween != null)
        {
            play_tween.Play(false);
        }
        else
        {
            m_ui_container[m_trans].active = false;
        }
        yield break;
    }

    void view_refresh(Hashtable hash_param)
    {
        m_hero_plan_detail = (DragonPlanDetail)hash_param["plan_detail"];
        // Passes re_pos false to UpdateView, unlike view_open, which uses the default true.
        SetModePage(false);
    }

    void LoadDynEquipItem(){
        for (int i = 1; i <= 7; i++)
        {
            string equip_item_name = Util.AddParam(i) + equipments_name;
            UiUtil.LoadEquipItemPrefab(m_ui_container["mode_page"]["mode_detail_scroll_view"]["mode_list_panel"]["body_content"][equip_item_name].transform);
        }
    }
}

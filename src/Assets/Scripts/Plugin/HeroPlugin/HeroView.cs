/*
 * Drives the hero window: it fills the hero page, the experience purchase list, the two skill
 * trees and the plan drop-down from hashtables handed to its view_ methods, writing into nodes
 * looked up by name in m_ui_container. view_init must run first, because it prepares the widget
 * cache and the two InstantianObjList lists. view_open then chooses a status and broadcasts a
 * matching "Hero" action; the view_ handlers cache the received data in fields such as
 * m_dragon_detail and call the Set* helpers. Three Unity repeating timers redraw countdowns each
 * second (soul equipment, energy, captivity). Each timer cancels itself when its page is hidden or
 * its time runs out, and some broadcast a refresh action when they stop.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HeroView : WindowBaseView
{
    /// <summary>
    /// Fetched from the window root in view_init; when it exists, the back button plays it in
    /// reverse instead of hiding the root at once.
    /// </summary>
    private UIPlayTween play_tween;

    private Vector3 m_equip_group_display_pos = new Vector3(320, 0, 0);
    /// <summary>
    /// Replaced in view_init by a device-dependent value, so the initializer here only applies
    /// before view_init runs.
    /// </summary>
    private Vector3 m_equip_group_hide_pos = new Vector3(320, 0, 0);

    private DragonDetail m_dragon_detail;
    private HeroSkillDetail m_skill_detail;
    private DragonPlanDetail m_hero_plan_detail;
    private Item m_item;

    /// <summary>
    /// Filled by view_hero_buy_experience_page and read by index in SetExpItemValue; it stays null
    /// until that page has been shown once.
    /// </summary>
    private List<Item> m_item_list = null;
    /// <summary>
    /// Per-tab skill lists; the point counters read m_remain_point from element 0 only, so every
    /// brief in a list is treated as carrying the same remaining count.
    /// </summary>
    private List<HeroSkillBrief> m_normal_skill_brief = null;
    private List<HeroSkillBrief> m_monster_skill_brief = null;

    /// <summary>
    /// m_page_tab_root switches whole pages, m_hero_point_tab holds the two point-status nodes, and
    /// m_hero_tree_tab switches between the normal and monster skill trees.
    /// </summary>
    private TabGroup m_page_tab_root = new TabGroup();
    private TabGroup m_hero_point_tab = new TabGroup();
    private TabGroup m_hero_tree_tab = new TabGroup();

    /// <summary>
    /// Compared only with HeroSkillModel.SkillType.DRAGON; any other value is handled as the
    /// monster tree by view_refresh_skill_point and view_hero_skill_tree_page.
    /// </summary>
    private int m_skill_tree_tab_status = 0;

    enum EQUIP_GROUP_STATUS
    {
        display = 0,
        hide,
        reset_hide,
        reset_display
    }

    /// <summary>
    /// Last remaining-point counts seen for each tree, stored when the skill tree page or a point
    /// refresh arrives.
    /// </summary>
    private int m_skill_remain_point = 0;
    private int m_monster_remain_point = 0;

    /// <summary>
    /// Widget names handed to m_ui_container.Prepare in view_init before any of them is indexed by
    /// name.
    /// </summary>
    private static string[] needAddWidgetObj = new string[]{
                                                                   "hero_page",
                                                                   "hero_select_equipment_page",
                                                                   "hero_skill_tree_scroll_view",
                                                                   "hero_monster_skill_tree_scroll_view",
                                                                   "hero_big_icon",
                                                                   "hero_big_icon_bg",
                                                                   "hero_show_status",
                                                                   "dragon_exp_root",
                                                                   "hero_buy_experience_list_panel",
                                                                   "hero_buy_experience_list_root",
                                                                   "level_progress_info",
                                                                   "hero_skill_tree_tab",
                                                                   "hero_monster_skill_tree_tab",
                                                                   "hero_skill_root",
                                                                   "hero_monster_root",
                                                                   "max_level_status",
                                                                   "normal_level_status",
                                                                   "have_point_status",
                                                                   "no_point_status",
                                                                   "question_btn",
                                                                   "show_marching_status",
                                                                   "item_status"};

    /// <summary>
    /// Sets up the widget cache, tab groups and both recycled lists once; the other handlers assume
    /// these are ready.
    /// </summary>
    public override void view_init(System.Collections.Hashtable map)
    {
        play_tween = m_trans.GetComponent<UIPlayTween>();

        // Prepare has to come before the indexer lookups below, which resolve these names.
        m_ui_container.Prepare(needAddWidgetObj);

        m_page_tab_root.AddTab(m_ui_container["hero_page"].transform);

        m_hero_point_tab.AddTab(m_ui_container["have_point_status"].transform);
        m_hero_point_tab.AddTab(m_ui_container["no_point_status"].transform);

        m_hero_tree_tab.AddTab(m_ui_container["hero_skill_tree_tab"].transform);
        m_hero_tree_tab.AddTab(m_ui_container["hero_monster_skill_tree_tab"].transform);

        window_depth = 4;

        // The plan list recycles a single "plan_list_item" template inside list_panel/list_root
        // and scrolls vertically; its rows are filled by the SetDynamic callback.
        m_hero_plan_objlist.Init(m_ui_container["hero_page"]["hero_plan_root"]["plan_drop_down_list"]["list_panel"].transform,
                                m_ui_container["hero_page"]["hero_plan_root"]["plan_drop_down_list"]["list_panel"]["list_root"].transform,
                                new List<InstantianObjList.Item> { new InstantianObjList.Item { m_name = "plan_list_item" } }, 35, 0, 1,
                                InstantianObjList.ScrollDirection.Vertical, false);
        // SetHeroPlanItemValue is called per visible row with the row index once SetLayerMaxIdx
        // sets the row count.
        m_hero_plan_objlist.SetDynamic(SetHeroPlanItemValue);

        // Unlike the plan list, this list passes no template items; its rows are filled by
        // SetExpItemValue.
        m_exp_item_list.Init(m_ui_container["hero_buy_experience_list_panel"].transform, m_ui_container["hero_buy_experience_list_root"].transform,
                                null, 170, 0, 1, InstantianObjList.ScrollDirection.Vertical, false);
        m_exp_item_list.SetDynamic(SetExpItemValue);

        // The equipment group's hidden offset depends on whether Util.IsIpad reports a tablet.
        if(Util.IsIpad())
        {
            m_equip_group_hide_pos = new Vector3(410, 0, 0);
        }
        else
        {
            m_equip_group_hide_pos = new Vector3(431, 0, 0);
        }
    }

    /// <summary>
    /// Opens the window and routes to a page: it reads "status" from map, copies only the keys that
    /// page needs into a fresh table, calls SetPage, then broadcasts "&lt;window
    /// name&gt;:action_open:end".
    /// </summary>
    public override IEnumerator view_open(System.Collections.Hashtable map)
    {
        Util.SetActive(m_trans, true);

        // Each opening starts with the plan drop-down collapsed.
        m_plan_list_expand = false;

        int status = 0;
        // A map without "status" opens the main hero page.
        if (!map.ContainsKey("status"))
        {
            status = (int)WINDOW_STATUS.hero_page;
        }
        else
        {
            status = (int)map["status"];
        }
        // Only "pos" for the equipment page and "re_pos" for the experience and skill tree pages
        // are forwarded; any other key in map is dropped.
        Hashtable hash_map = new Hashtable();
        if (status == (int)WINDOW_STATUS.hero_select_equipment_page)
        {
            if (map.ContainsKey("pos"))
            {
                int pos = (int)map["pos"];
                hash_map.Clear();
                hash_map.Add("pos", pos);
            }
        }
        else if (status == (int)WINDOW_STATUS.hero_buy_experience_page)
        {
            if (map.ContainsKey("re_pos"))
            {
                bool re_pos = (bool)map["re_pos"];
                hash_map.Clear();
                hash_map.Add("re_pos", re_pos);
            }
        }
        else if (status == (int)WINDOW_STATUS.hero_skill_tree_page)
        {
            if (map.ContainsKey("re_pos"))
            {
                bool re_pos = (bool)map["re_pos"];
                hash_map.Clear();
                hash_map.Add("re_pos", re_pos);
            }
        }

        // SetPage sends every status except the experience page to action_hero_page, so the
        // equipment and skill tree statuses land on the hero page too.
        SetPage(status, hash_map);

        Hashtable temp = new Hashtable();
        // The plugin name is the window transform name with WindowManager.WINDOW_END removed, and
        // it also prefixes the broadcast message name.
        temp.Add("plugin", m_trans.name.Replace(WindowManager.WINDOW_END, string.Empty));
        MsgManager.Broadcast(m_trans.name.Replace(WindowManager.WINDOW_END, string.Empty) + ":action_open:end", temp);

        yield break;
    }


    /// <summary>
    /// Hides the window root, then broadcasts "&lt;window name&gt;:action_close:end" with the same
    /// plugin payload as view_open.
    /// </summary>
    public override IEnumerator view_close(System.Collections.Hashtable hash_param)
    {
        m_ui_container[m_trans].active = false;
        Hashtable temp = new Hashtable();
        temp.Add("plugin", m_trans.name.Replace(WindowManager.WINDOW_END, string.Empty));
        MsgManager.Broadcast(m_trans.name.Replace(WindowManager.WINDOW_END, string.Empty) + ":action_close:end", temp);
        yield break;
    }

    /// <summary>
    /// With a UIPlayTween on the root, plays it backwards; without one, hides the root immediately.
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

    /// <summary>
    /// Shows the hero page tab first, so the tab switch happens even when hash_param carries no
    /// hero data.
    /// </summary>
    IEnumerator view_hero_page(Hashtable hash_param)
    {
        m_page_tab_root.SetTab(m_ui_container["hero_page"].transform);
        // Without "hero_detail" the page keeps whatever was drawn before; hero_equip_list and
        // hero_plan_detail are read only when this key exists.
        if (!hash_param.ContainsKey("hero_detail"))
        {
            yield break;
        }
        m_dragon_detail = (DragonDetail)hash_param["hero_detail"];
        m_dragon_equip_list = (List<DragonEquip>)hash_param["hero_equip_list"];
        m_hero_plan_detail = (DragonPlanDetail)hash_param["hero_plan_detail"];
        // "item" is optional, but SetHeroDeadStatus reads m_item, so a dead hero needs an earlier
        // or current call that supplied it.
        if (hash_param.ContainsKey("item"))
        {
            m_item = (Item)hash_param["item"];
        }

        // Equipment slots are drawn before status, energy and plan info; both steps read the
        // m_dragon_detail assigned above.
        SetEquipmentsInfo();

        SetHeroInfo(hash_param);
    }

    string gem_item_name = "_gem_item";
    InstantianObjList m_exp_item_list = new InstantianObjList();
    InstantianObjList m_hero_plan_objlist = new InstantianObjList();
    string equipments_name = "equipment_item";
    string skill_tree_name = "tech_item";

    List<DragonEquip> m_dragon_equip_list = new List<DragonEquip>();
    /// <summary>
    /// Maps each worn soul item's equipment_status transform to its server data so
    /// UpdateSelfEquipment can redraw countdowns without walking the whole list again.
    /// </summary>
    Dictionary<Transform, HeroSvrEquipment> m_weared_soul_equips = new Dictionary<Transform, HeroSvrEquipment>();
    /// <summary>
    /// Draws every slot in m_dragon_equip_list, rebuilds the soul-equipment countdown map, and
    /// restarts the one-second UpdateSelfEquipment timer.
    /// </summary>
    void SetEquipmentsInfo()
    {
        // Whether the shown hero belongs to the local user; only then does an empty slot check for
        // spare equipment.
        bool is_self = (m_dragon_detail.m_user_id == UserData.GetUserId()) ? true : false;
        // Rebuilt on each call so soul items removed since the last draw stop being counted down.
        m_weared_soul_equips = new Dictionary<Transform, HeroSvrEquipment>();

        for (int i = 0; i < m_dragon_equip_list.Count; i++)
        {
            DragonEquip dragon_equip = m_dragon_equip_list[i];

            DragonEquipPos equip_pos = dragon_equip.m_equip_pos;

            // Slot widgets are named by the slot position passed through Util.AddParam and
            // prefixed to "equipment_item".
            UITransform equipment = m_ui_container[Util.AddParam(equip_pos.m_pos) + equipments_name];

            UiUtil.LoadEquipItemPrefab(equipment.transform);

            // m_status 0 draws the worn item, 1 draws an empty slot, and any other value shows the
            // lock state.
            if (equip_pos.m_status == 0)
            {
                HeroSvrEquipment svr_equip = m_dragon_equip_list[i].m_svr_equip;

                GameEquipment cfg_equip = EquipmentModel.GetGameEquipment(svr_equip.m_id);

                equipment["equipment_status"].SetTab();

                equipment["equipment_status"]["item_icon"].icon = cfg_equip.m_basic.m_icon_name;

                equipment["equipment_status"]["item_quality"].icon = DataUtil.GetIconName(ICON_TYPE.EQUIP_QUALITY_SMALL, svr_equip.m_level);

                // At most four crystal sockets are drawn; with three crystals, indices 0 to 2 are
                // filled and index 2 gets the lock decision below.
                int i_item_count = Mathf.Min(svr_equip.m_crystal_list.Count, 4);
                for (int j = 0; j < i_item_count; j++)
                {
                    string gem_name = Util.AddParam(j) + gem_item_name;

                    Matter matter = svr_equip.m_crystal_list[j];
                    // Only the last drawn socket has a lock icon, shown while the special-slot
                    // research for this item's position and category is below level 1.
                    if (j == i_item_count - 1)
                    {
                        if (ResearchModel.GetLevel(EquipmentModel.GetSpecialSlotResearchIdByPos(cfg_equip.m_pos,cfg_equip.m_category)) > 0)
                        {
                            equipment["equipment_status"]["bottom_gem_info"][gem_name]["lock_icon"].active = false;
                        }
                        else
                        {
                            equipment["equipment_status"]["bottom_gem_info"][gem_name]["lock_icon"].active = true;
                        }
                    }

                    // A crystal whose m_id is -1 hides its socket icon rather than loading one.
                    if (matter.m_id == -1)
                    {
                        equipment["equipment_status"]["bottom_gem_info"][gem_name]["icon"].active = false;
                    }
                    else
                    {
                        equipment["equipment_status"]["bottom_gem_info"][gem_name]["icon"].active = true;
                        equipment["equipment_status"]["bottom_gem_info"][gem_name]["icon"].icon = matter.m_icon_name;
                    }
                }

                if (cfg_equip.m_category == EquipmentModel.EQUIP_CATEGORY.SOUL)
                {
                    equipment["equipment_status"]["soul_status"].SetTab();

                    // Clamped at zero so an expired item reads as no time left; for example, end
                    // 5000 and game time 5200 shows 0, not -200.
                    long left_time = svr_equip.m_end_time - TimerManager.GameTime();
                    if (left_time <= 0)
                    {
                        left_time = 0;
                    }
                    equipment["equipment_status"]["soul_status"]["time_left_desc"].text = Util.SecToHMS((int)left_time);

                    // Dictionary.Add throws on a repeated key, so an entry for the same transform
                    // is removed before adding.
                    if (m_weared_soul_equips.ContainsKey(equipment["equipment_status"].transform))
                    {
                        m_weared_soul_equips.Remove(equipment["equipment_status"].transform);
                    }

                    m_weared_soul_equips.Add(equipment["equipment_status"].transform, svr_equip);
                }
                else
                {
                    equipment["equipment_status"]["normal_status"].SetTab();
                }
            }
            else if (equip_pos.m_status == 1) // unequiped 
            {
                equipment["no_equipment_status"].SetTab();

                equipment["no_equipment_status"]["item_icon"].icon = DataUtil.GetIconName(ICON_TYPE.EUIPMENT_DEFAULT_TYPE, equip_pos.m_pos);

                // Another player's hero never shows the spare-equipment hint, because
                // EquipmentModel only reflects the local user.
                if (is_self)
                {
                    bool has_more_equip = EquipmentModel.HasMoreEquipByType(equip_pos.m_pos);
                    equipment["no_equipment_status"]["has_equip_status"].active = has_more_equip;
                }
                else
                {
                    equipment["no_equipment_status"]["has_equip_status"].active = false;
                }
            }
            else // locked
            {
                equipment["lock_status"].SetTab();
            }
        }

        // Cancelling first keeps a single repeating UpdateSelfEquipment timer however often the
        // slots are redrawn; it first fires after one second.
        CancelInvoke("UpdateSelfEquipment");
        InvokeRepeating("UpdateSelfEquipment", 1f, 1f);
    }
    /// <summary>
    /// Per-second countdown for worn soul items; it stops when the hero page is hidden and on the
    /// first expired item.
    /// </summary>
    private void UpdateSelfEquipment()
    {
        if (m_ui_container["hero_page"].active == false)
        {
            CancelInvoke("UpdateSelfEquipment");

            return;
        }

        foreach (Transform equip_trans in m_weared_soul_equips.Keys)
        {
            HeroSvrEquipment svr_equipment = m_weared_soul_equips[equip_trans];

            long left_time = svr_equipment.m_end_time - TimerManager.GameTime();

            // On expiry the timer stops and action_refresh_hero_equips is broadcast with an empty
            // table; the remaining items are not redrawn this tick.
            if (left_time <= 0)
            {
                CancelInvoke("UpdateSelfEquipment");
                MsgManager.Broadcast(MsgHelper.Action("Hero", "action_refresh_hero_equips"), new Hashtable());
                return;
            }

            m_ui_container[equip_trans]["soul_status"]["time_left_desc"].text = Util.SecToHMS((int)left_time);
        }

    }

    /// <summary>
    /// Redraws the slots only while the hero page is visible and new data is attached; otherwise
    /// the broadcast is ignored.
    /// </summary>
    IEnumerator view_refresh_hero_equips(Hashtable hash_param)
    {
        if (m_ui_container["hero_page"].active == true && hash_param.ContainsKey("hero_detail"))
        {

            m_dragon_detail = (DragonDetail)hash_param["hero_detail"];
            m_dragon_equip_list = (List<DragonEquip>)hash_param["hero_equip_list"];

            SetEquipmentsInfo();
        }
        yield break;
    }

    /// <summary>
    /// Draws level, energy and plan info, then selects the status panel for
    /// m_dragon_detail.m_status; a status not listed leaves the status panel unchanged.
    /// </summary>
    void SetHeroInfo(Hashtable hash_param)
    {
        SetHeroBasicInfo();
        SetHeroEnergy();

        SetHeroPlanInfo(hash_param);

        switch (m_dragon_detail.m_status)
        {
            case (int)HERO_STATUS.DEAD:  // dead
                m_ui_container["hero_show_status"]["show_dead_status"].SetTab();
                SetHeroDeadStatus();
                break;
            // Suicide, captured and waiting for release share the captured panel;
            // SetHeroReleaseStatus tells them apart.
            case (int)HERO_STATUS.SUICIDE:
            case (int)HERO_STATUS.CAPTURED:  // captured
            case (int)HERO_STATUS.WAIT_FOR_RELEASE:
                m_ui_container["hero_show_status"]["show_captured_status"].SetTab();
                SetHeroReleaseStatus();
                break;
            case (int)HERO_STATUS.NORMAL:  // normal
                m_ui_container["hero_show_status"]["show_normal_status"].SetTab();
                break;
            case (int)HERO_STATUS.MARCHING:  // marching
                m_ui_container["hero_show_status"]["show_marching_status"].SetTab();
                SetHeroMarchingStatus();
                break;
        }
    }

    /// <summary>
    /// Draws the energy bar from UserData and, while energy is below the maximum, starts the
    /// per-second UpdateHeroEnergy timer.
    /// </summary>
    void SetHeroEnergy()
    {
        m_ui_container["hero_page"]["energy_progress_info"]["energy_icon"].icon = DataUtil.GetIconName(ICON_TYPE.ICON_MISSING, (int)ICON_MISSING_ID.HERO_ENERGY);
        int max_energy = UserData.GetHeroMaxEnergy();
        int energy = UserData.GetHeroEnergy();
        // Energy above the maximum is shown as full; for example, 130 of 120 shows 120/120 and a
        // slider of 1.0, while 30 of 120 gives 0.25.
        energy = energy <= max_energy ? energy : max_energy;

        float energy_progress = energy * 1.0f / max_energy;

        Transform count_trans = m_ui_container["hero_page"]["energy_progress_bar"]["energy_num_desc"].transform;
        m_ui_container[count_trans].text = DocmData.GetEscLabel(8, Util.LongValueToCommaString(energy) + "&" + Util.LongValueToCommaString(max_energy));
        m_ui_container["hero_page"]["energy_progress_bar"].sliderValue = energy_progress;

        // Seconds until the next recovery, clamped at zero when the recovery time has already
        // passed.
        long left_time = UserData.GetEnergyRecoveryTime() < TimerManager.GameTime() ? 0 : UserData.GetEnergyRecoveryTime() - TimerManager.GameTime();
        // When full, the count text moves to the bar's center marker and the timer text is hidden;
        // otherwise it sits at the left marker beside the timer.
        if (energy >= max_energy)
        {
            count_trans.localPosition = m_ui_container["energy_progress_bar"]["progress_center"].transform.localPosition;
            m_ui_container["hero_page"]["energy_progress_bar"]["energy_time_desc"].active = false;
        }
        else
        {
            count_trans.localPosition = m_ui_container["energy_progress_bar"]["progress_left"].transform.localPosition;
            m_ui_container["hero_page"]["energy_progress_bar"]["energy_time_desc"].active = true;

            m_ui_container["hero_page"]["energy_progress_bar"]["energy_time_desc"].text = Util.SecToDHMS(left_time);
        }

        // The timer starts only below maximum; UpdateHeroEnergy cancels itself once energy is
        // full.
        if (energy < max_energy)
        {
            CancelInvoke("UpdateHeroEnergy");
            InvokeRepeating("UpdateHeroEnergy", 1f, 1f);
        }
    }

    /// <summary>
    /// Repeats the SetHeroEnergy drawing each second; it stops when the energy bar is hidden or
    /// energy reaches the maximum.
    /// </summary>
    private void UpdateHeroEnergy()
    {
        if (m_ui_container["hero_page"]["energy_progress_bar"].active == false)
        {
            CancelInvoke("UpdateHeroEnergy");

            return;
        }

        int max_energy = UserData.GetHeroMaxEnergy();
        int energy = UserData.GetHeroEnergy();
        energy = energy <= max_energy ? energy : max_energy;

        float energy_progress = energy * 1.0f / max_energy;

        Transform count_trans = m_ui_container["hero_page"]["energy_progress_bar"]["energy_num_desc"].transform;
        m_ui_container[count_trans].text = DocmData.GetEscLabel(8, Util.LongValueToCommaString(energy) + "&" + Util.LongValueToCommaString(max_energy));
        m_ui_container["hero_page"]["energy_progress_bar"].sliderValue = energy_progress;

        long left_time = UserData.GetEnergyRecoveryTime() < TimerManager.GameTime() ? 0 : UserData.GetEnergyRecoveryTime() - TimerManager.GameTime();
        if (energy >= max_energy)
        {
            count_trans.localPosition = m_ui_container["progress_center"].transform.localPosition;
            m_ui_container["hero_page"]["energy_progress_bar"]["energy_time_desc"].active = false;
        }
        else
        {
            count_trans.localPosition = m_ui_container["progress_left"].transform.localPosition;
            m_ui_container["hero_page"]["energy_progress_bar"]["energy_time_desc"].active = true;

            m_ui_container["hero_page"]["energy_progress_bar"]["energy_time_desc"].text = Util.SecToDHMS(left_time);
        }

        // Stops after the full-energy frame is drawn, so the last tick still shows the full bar.
        if (energy >= max_energy)
        {
            CancelInvoke("UpdateHeroEnergy");
            return;
        }
    }

    /// <summary>
    /// Shows the marching target's server id and map coordinates, converted from m_target_pos_id by
    /// CityModel.IdToCoord.
    /// </summary>
    void SetHeroMarchingStatus()
    {
        int sid = UserData.GetServerId();
        m_ui_container["show_marching_status"]["bg"].icon = DataUtil.GetIconName(ICON_TYPE.ICON_BG, (int)ICON_BG_ID.BG_BIG_FRAME);
        Coord target_coord = CityModel.IdToCoord(m_dragon_detail.m_target_pos_id);
        m_ui_container["show_marching_status"]["march_target_desc"].text = DocmData.GetEscLabel(86, m_dragon_detail.m_target_sid + "&" + target_coord.m_x + "&" + target_coord.m_y);
    }

    /// <summary>
    /// Fills the captured panel: captor name and position, then a countdown and progress bar that
    /// depend on the hero status, then resizes the backgrounds to the content.
    /// </summary>
    void SetHeroReleaseStatus()
    {
        HeroCaptorBrief hero_captor_brief = m_dragon_detail.m_hero_captor_brief;

        string captured_by_user_name = string.Empty;
        if (string.IsNullOrEmpty(hero_captor_brief.m_alliance_nickname))
        {
            captured_by_user_name = hero_captor_brief.m_player_name;
        }
        else
        {
            captured_by_user_name = DocmData.GetEscLabel(46057, hero_captor_brief.m_alliance_nickname + "&" + hero_captor_brief.m_player_name);
        }
        // The shown name comes from DataUtil.GetFullUserName, told whether the captor has an
        // alliance nickname.
        captured_by_user_name = DataUtil.GetFullUserName(hero_captor_brief.m_player_name, hero_captor_brief.m_ksid, hero_captor_brief.m_alliance_nickname, string.IsNullOrEmpty(hero_captor_brief.m_alliance_nickname) == false);
        m_ui_container["show_captured_status"]["captured_by_desc"].text = captured_by_user_name;

        m_ui_container["show_captured_status"]["status_icon"].icon = DataUtil.GetIconName(ICON_TYPE.REPORT_ILLUST, 26);
        m_ui_container["show_captured_status"]["status_icon"].limit_tex_size = 600;

        Coord capture_pos = CityModel.IdToCoord(m_dragon_detail.m_hero_captor_brief.m_pos_id);
        m_ui_container["show_captured_status"]["captured_by_position_desc"].text = DocmData.GetEscLabel(86, m_dragon_detail.m_hero_captor_brief.m_sid + "&" + capture_pos.m_x + "&" + capture_pos.m_y);

        long left_time = 0;
        float progress_val = 0;

        // Suicide shows only a status label and starts no timer; captured and waiting for release
        // each run a countdown and start RefreshHeroReleaseInfo.
        switch (m_dragon_detail.m_status)
        {
            case (int)HERO_STATUS.SUICIDE:
                m_ui_container["show_captured_status"]["captured_status_root"]["marching_root"].SetTab();
                m_ui_container["show_captured_status"]["captured_status_root"]["marching_root"]["status_desc"].text = DocmData.GetLabel(61011);
                break;
            case (int)HERO_STATUS.CAPTURED:  // captured
                {
                    m_ui_container["show_captured_status"]["captured_status_root"]["killed_root"].SetTab();
                    m_ui_container["show_captured_status"]["captured_status_root"]["killed_root"]["status_desc"].text = DocmData.GetLabel(55022);
                    // Time until m_can_kill_time, clamped at zero; join 1000, can-kill 4600 and
                    // game time 1900 leave 2700 seconds.
                    left_time = hero_captor_brief.m_can_kill_time - TimerManager.GameTime();
                    if (left_time < 0)
                    {
                        left_time = 0;
                    }
                    m_ui_container["show_captured_status"]["progress_bar"].text = Util.SecToDHMS(left_time);

                    // Fraction of the join-to-can-kill span already passed; with the numbers
                    // above, (1900-1000)/(4600-1000) = 0.25.
                    progress_val = (1.0f * (TimerManager.GameTime() - hero_captor_brief.m_join_time)) / (hero_captor_brief.m_can_kill_time - hero_captor_brief.m_join_time);
                    m_ui_container["show_captured_status"]["killed_root"]["progress_bar"].sliderValue = progress_val;

                    SetSuicideStatus(m_ui_container["show_captured_status"]["killed_root"].transform);

                    CancelInvoke("RefreshHeroReleaseInfo");
                    InvokeRepeating("RefreshHeroReleaseInfo", 1f, 1f);
                }
                break;
            case (int)HERO_STATUS.WAIT_FOR_RELEASE:  // wait for release
                {
                    m_ui_container["show_captured_status"]["captured_status_root"]["killed_root"].SetTab();
                    m_ui_container["show_captured_status"]["captured_status_root"]["killed_root"]["status_desc"].text = DocmData.GetLabel(55023);
                    // Same scheme over the span from m_can_kill_time to m_auto_release_time.
                    left_time = hero_captor_brief.m_auto_release_time - TimerManager.GameTime();
                    if (left_time < 0)
                    {
                        left_time = 0;
                    }
                    m_ui_container["show_captured_status"]["progress_bar"].text = Util.SecToDHMS(left_time);

                    progress_val = (1.0f * (TimerManager.GameTime() - hero_captor_brief.m_can_kill_time)) / (hero_captor_brief.m_auto_release_time - hero_captor_brief.m_can_kill_time);
                    m_ui_container["show_captured_status"]["killed_root"]["progress_bar"].sliderValue = progress_val;

                    SetSuicideStatus(m_ui_container["show_captured_status"]["killed_root"].transform);

                    CancelInvoke("RefreshHeroReleaseInfo");
                    InvokeRepeating("RefreshHeroReleaseInfo", 1f, 1f);
                }
                break;
        }

        // Stacks the status block above the buttons with a 10 unit gap before the content bounds
        // are measured.
        UiUtil.SetWidgetUpDown(m_ui_container["captured_status_root"].transform, m_ui_container["btn_root"].transform, 10f);

        // The two background textures take fixed widths and the measured content height plus 20
        // and 30 units of padding.
        Bounds bound = NGUIMath.CalculateRelativeWidgetBounds(m_ui_container["show_captured_status"]["content_root"].transform);
        m_ui_container["show_captured_status"]["frame_front_bg_root"].tex_size = new Vector2(624f, bound.size.y + 20f);
        m_ui_container["show_captured_status"]["big_bg"].tex_size = new Vector2(644f, bound.size.y + 30f);
    }

    /// <summary>
    /// Shows whether the hero can use the suicide potion, based on the action found by buff id
    /// DragonKillFreeze; a valid action id means the freeze is running.
    /// </summary>
    void SetSuicideStatus(Transform root)
    {
        ActionDetail suicide_action = ActionModel.GetItemActionByBuffId(ActionDetail.BufferIdType.DragonKillFreeze);
        if (suicide_action.m_action_id != ActionDetail.INVALID_ACTION_ID)
        {
            // freeze
            long time_left = suicide_action.m_time_end - TimerManager.GameTime();
            // Once the freeze has ended, the release timer stops and action_refresh_hero_status is
            // broadcast, leaving the panel as it was.
            if (time_left < 0)
            {
                CancelInvoke("RefreshHeroReleaseInfo");
                MsgManager.Broadcast(MsgHelper.Action("Hero", "action_refresh_hero_status"), new Hashtable());
                return;
            }
            else
            {
                m_ui_container[root]["cannot_suicide_status"].SetTab();
                m_ui_container[root]["cannot_suicide_status"]["can_suicide_potion_btn"]["bg"].icon = DataUtil.GetIconName(ICON_TYPE.ICON_MISSING, (int)ICON_MISSING_ID.DRAGON_SUICIDE_POSTION);
                // Elapsed share of the freeze; m_time_cost 600 with 150 seconds left gives
                // (600-150)/600 = 0.75.
                m_ui_container[root]["cannot_suicide_status"]["progress_bar"].sliderValue = (suicide_action.m_time_cost - time_left) * 1.0f / (suicide_action.m_time_cost);
                m_ui_container[root]["cannot_suicide_status"]["progress_bar"].text = Util.SecToDHMS(time_left);
            }
        }
        else
        {
            // normal
            m_ui_container[root]["can_suicide_status"].SetTab();
            m_ui_container[root]["can_suicide_status"]["can_suicide_potion_btn"]["bg"].icon = DataUtil.GetIconName(ICON_TYPE.ICON_MISSING, (int)ICON_MISSING_ID.DRAGON_SUICIDE_POSTION);
        }
    }

    /// <summary>
    /// Per-second captivity refresh; it stops when the captured panel is hidden, and when the
    /// countdown runs out it stops and broadcasts action_hero_page.
    /// </summary>
    void RefreshHeroReleaseInfo()
    {
        if (m_ui_container["hero_page"]["show_captured_status"].active == false)
        {
            CancelInvoke("RefreshHeroReleaseInfo");

            return;
        }

        long left_time = 0;
        long total_time = 0;
        float progress_val = 0;

        HeroCaptorBrief hero_captor_brief = m_dragon_detail.m_hero_captor_brief;

        // Left and total time are chosen by status; any other status leaves left_time at zero, so
        // the check below stops the timer.
        if (m_dragon_detail.m_status == (int)HERO_STATUS.CAPTURED)
        {
            left_time = hero_captor_brief.m_can_kill_time - TimerManager.GameTime();
            total_time = hero_captor_brief.m_can_kill_time - hero_captor_brief.m_join_time;
        }
        else if (m_dragon_detail.m_status == (int)HERO_STATUS.WAIT_FOR_RELEASE)
        {
            left_time = hero_captor_brief.m_auto_release_time - TimerManager.GameTime();
            total_time = hero_captor_brief.m_auto_release_time - hero_captor_brief.m_can_kill_time;
        }

        if (left_time <= 0)
        {
            CancelInvoke("RefreshHeroReleaseInfo");
            MsgManager.Broadcast(MsgHelper.Action("Hero", "action_hero_page"), new Hashtable());
            return;
        }

        // The suicide panel is redrawn every tick because the freeze can end while captivity
        // continues.
        SetSuicideStatus(m_ui_container["show_captured_status"]["killed_root"].transform);
        m_ui_container["show_captured_status"]["killed_root"]["progress_bar"].text = Util.SecToDHMS(left_time);
        // Progress is the elapsed part of the span; total 3600 with 900 left gives 0.75.
        m_ui_container["show_captured_status"]["killed_root"]["progress_bar"].sliderValue = (total_time - left_time)*1.0f / total_time;
    }

    /// <summary>
    /// Draws the dead panel: the owned revive item count when any is owned, otherwise its price on
    /// the instant revive button.
    /// </summary>
    void SetHeroDeadStatus()
    {
        m_ui_container["show_dead_status"]["status_icon"].icon = DataUtil.GetIconName(ICON_TYPE.REPORT_ILLUST, 9);
        m_ui_container["show_dead_status"]["status_icon"].limit_tex_size = 600;

        if (m_item.m_own > 0)
        {
            m_ui_container["item_status"]["have_item_status"].SetTab();
            m_ui_container["item_status"]["have_item_status"]["item_desc"].text = m_item.m_own.ToString();
        }
        else
        {
            m_ui_container["item_status"]["not_have_item_status"].SetTab();
            m_ui_container["item_status"]["not_have_item_status"]["instant_revive_btn"]["sp_info"]["gem_desc"].text = m_item.m_price.ToString();
            DataUtil.SetBtnInnerInfo(m_ui_container["item_status"]["not_have_item_status"]["instant_revive_btn"]["sp_info"].transform);
        }
    }

    /// <summary>
    /// Draws name, level, scene textures and the experience bar from m_dragon_detail.
    /// </summary>
    void SetHeroBasicInfo()
    {
        m_ui_container["hero_info_root"]["info_root"]["hero_icon"].icon = DataUtil.GetIconName(ICON_TYPE.ICON_MISSING, (int)ICON_MISSING_ID.DRAGON_SCENE_AVATAR);
        m_ui_container["hero_info_root"]["info_root"]["name_desc"].text = m_dragon_detail.m_name;
        m_ui_container["hero_info_root"]["info_root"]["lv_desc"].text = m_dragon_detail.m_level.ToString();

        IconCtrl.LoadIcon(m_ui_container["dragon_exp_root"]["bg_down_sp"].transform, DataUtil.GetIconName(ICON_TYPE.ICON_SMALL_TEXTURE, (int)ICON_SMALL_TEXTURE_ID.DRAGON_SCENE_BG));
        IconCtrl.LoadIcon(m_ui_container["window_top_root"]["title_bg"].transform, DataUtil.GetIconName(ICON_TYPE.ICON_SMALL_TEXTURE, (int)ICON_SMALL_TEXTURE_ID.DRAGON_SCENE_TOP));
        IconCtrl.LoadIcon(m_ui_container["window_top_root"]["title_b_left"].transform, DataUtil.GetIconName(ICON_TYPE.ICON_SMALL_TEXTURE, (int)ICON_SMALL_TEXTURE_ID.DRAGON_SCENE_TOP));
        IconCtrl.LoadIcon(m_ui_container["dragon_exp_root"]["bg_top"].transform, DataUtil.GetIconName(ICON_TYPE.ICON_SMALL_TEXTURE, (int)ICON_SMALL_TEXTURE_ID.DRAGON_SCENE_PROGRESS));

        // At the top level the bar is full with a fixed label; captured, waiting, dead or suicided
        // heroes show their experience but lose the add button; all others keep it.
        if (m_dragon_detail.m_level >= m_dragon_detail.m_top_level)
        {
            m_ui_container["dragon_exp_root"]["exp_progress_bar"].text = DocmData.GetLabel(47000);
            m_ui_container["dragon_exp_root"]["exp_progress_bar"].sliderValue = 1.0f;
            m_ui_container["dragon_exp_root"]["add_exp_btn"].active = false;
        }
        else if (m_dragon_detail.m_status == (int)HERO_STATUS.CAPTURED || m_dragon_detail.m_status == (int)HERO_STATUS.WAIT_FOR_RELEASE || m_dragon_detail.m_status == (int)HERO_STATUS.DEAD || m_dragon_detail.m_status == (int)HERO_STATUS.SUICIDE)
        {
            m_ui_container["dragon_exp_root"]["exp_progress_bar"].text = DocmData.GetEscLabel(8, Util.LongValueToString(m_dragon_detail.m_cur_level_exp, ValueToChinese.CHINESE_UNIT_LEVEL.BILLION) + "&" + Util.LongValueToString(m_dragon_detail.m_next_level_exp, ValueToChinese.CHINESE_UNIT_LEVEL.BILLION));
            // A zero next-level requirement gives an empty bar instead of dividing by zero;
            // otherwise 250 of 1000 gives 0.25.
            if (m_dragon_detail.m_next_level_exp == 0)
            {
                m_ui_container["dragon_exp_root"]["exp_progress_bar"].sliderValue = 0f;
            }
            else
            {
                m_ui_container["dragon_exp_root"]["exp_progress_bar"].sliderValue = m_dragon_detail.m_cur_level_exp * 1f / m_dragon_detail.m_next_level_exp;
            }
            m_ui_container["dragon_exp_root"]["add_exp_btn"].active = false;
        }
        else
        {
            m_ui_container["dragon_exp_root"]["exp_progress_bar"].text = DocmData.GetEscLabel(8, Util.LongValueToString(m_dragon_detail.m_cur_level_exp, ValueToChinese.CHINESE_UNIT_LEVEL.BILLION) + "&" + Util.LongValueToString(m_dragon_detail.m_next_level_exp, ValueToChinese.CHINESE_UNIT_LEVEL.BILLION));
            if (m_dragon_detail.m_next_level_exp == 0)
            {
                m_ui_container["dragon_exp_root"]["exp_progress_bar"].sliderValue = 0f;
            }
            else
            {
                m_ui_container["dragon_exp_root"]["exp_progress_bar"].sliderValue = m_dragon_detail.m_cur_level_exp * 1f / m_dragon_detail.m_next_level_exp;
            }
            m_ui_container["dragon_exp_root"]["add_exp_btn"].active = true;
        }
    }

    IEnumerator view_hero_select_equipment_page(Hashtable hash_param)
    {
        yield break;
    }

    /// <summary>
    /// Shows the experience purchase page, draws the level progress and sizes the item list to
    /// m_item_list.
    /// </summary>
    IEnumerator view_hero_buy_experience_page(Hashtable hash_param)
    {
        m_page_tab_root.SetTab(m_ui_container["hero_buy_experience_page"].transform);

        // "item_list" and "hero_detail" are read without a key check, so callers must supply both.
        m_item_list = (List<Item>)hash_param["item_list"];

        bool re_pos = true;
        if (hash_param.ContainsKey("re_pos"))
        {
            re_pos = (bool)hash_param["re_pos"];
        }

        DragonDetail hero_detail = (DragonDetail)hash_param["hero_detail"];
        // At the top level the handler returns before SetLayerMaxIdx, so the item list is not
        // resized.
        if (hero_detail.m_level >= hero_detail.m_top_level) // max level
        {
            yield break;
        }
        else if (hero_detail.m_level < hero_detail.m_top_level)
        {
            m_ui_container["level_progress_info"]["level_lb"].text = DocmData.GetEscLabel(6, hero_detail.m_level.ToString());
            m_ui_container["level_progress_info"]["progress_bar"]["count_desc"].text =
                DocmData.GetEscLabel(8, Util.LongValueToCommaString(hero_detail.m_cur_level_exp) + "&" + Util.LongValueToCommaString(hero_detail.m_next_level_exp));
            // Here a zero requirement shows a full bar, unlike SetHeroBasicInfo, which shows an
            // empty one.
            if (hero_detail.m_next_level_exp == 0)
            {
                m_ui_container["level_progress_info"]["progress_bar"].sliderValue = 1f;
            }
            else
            {
                m_ui_container["level_progress_info"]["progress_bar"].sliderValue = hero_detail.m_cur_level_exp * 1f / hero_detail.m_next_level_exp;
            }

        }

        // SetLayerMaxIdx sets the row count; re_pos defaults to true when the caller omits it.
        m_exp_item_list.SetLayerMaxIdx(m_item_list.Count, re_pos, false);
    }

    /// <summary>
    /// Redraws level and experience from the cached m_dragon_detail without new data.
    /// </summary>
    IEnumerator view_refresh_exp_progress(Hashtable hash_param)
    {
        SetHeroBasicInfo();

        yield break;
    }

    /// <summary>
    /// Updates one skill after a point is spent: point counters and reset button for the active
    /// tree, that skill's tree node and links, and an optional unlock effect.
    /// </summary>
    IEnumerator view_refresh_skill_point(Hashtable hash_param)
    {
        HeroSkillBrief hero_skill_brief = (HeroSkillBrief)hash_param["hero_skill_brief"];
        bool is_need_anim = (bool)hash_param["is_unlock"];
        Transform item_root = null;
        // The tree updated follows m_skill_tree_tab_status, not the brief, so the right tab must
        // already be active.
        if (m_skill_tree_tab_status == (int)HeroSkillModel.SkillType.DRAGON)
        {
            m_skill_remain_point = hero_skill_brief.m_remain_point;
            item_root = m_ui_container["hero_skill_tree_scroll_view"].transform;
            if (hero_skill_brief.m_remain_point > 0)
            {
                m_ui_container["hero_skill_root"].active = true;
                m_ui_container["hero_skill_root"]["num_lb"].text = hero_skill_brief.m_remain_point.ToString();
            }
            else
            {
                m_ui_container["hero_skill_root"].active = false;
            }
            m_ui_container["skill_point_desc"].text = DocmData.GetEscLabel(47077, hero_skill_brief.m_remain_point.ToString());
            // The reset button only appears once at least one point has been spent in this tree.
            if (HeroSkillModel.GetDragonConsumedSkillPoint() == 0)
            {
                m_ui_container[item_root]["reset_skill_btn"].active = false;
            }
            else
            {
                m_ui_container[item_root]["reset_skill_btn"].active = true;
            }
        }
        else
        {
            m_monster_remain_point = hero_skill_brief.m_remain_point;
            item_root = m_ui_container["hero_monster_skill_tree_scroll_view"].transform;
            if (hero_skill_brief.m_remain_point > 0)
            {
                m_ui_container["hero_monster_root"].active = true;
                m_ui_container["hero_monster_root"]["num_lb"].text = hero_skill_brief.m_remain_point.ToString();
            }
            else
            {
                m_ui_container["hero_monster_root"].active = false;
            }
            m_ui_container["skill_point_desc"].text = DocmData.GetEscLabel(47077, hero_skill_brief.m_remain_point.ToString());
            if (HeroSkillModel.GetMonsterConsumedSkillPoint() == 0)
            {
                m_ui_container[item_root]["reset_skill_btn"].active = false;
            }
            else
            {
                m_ui_container[item_root]["reset_skill_btn"].active = true;
            }
        }

        // Built the same way as in SetHeroSkillTree; SetSkillTreeItemValue only reads the keys, so
        // the stored values are never used.
        Dictionary<string, Transform> line_item_tran_dic = new Dictionary<string, Transform>();
        Dictionary<string, Transform> common_line_item_tran_dic = new Dictionary<string, Transform>();
        Transform line_root = m_ui_container[item_root]["line_wall_tech_tree_sp_root"].transform;
        for (int i = 0; i < line_root.childCount; i++)
        {
            Transform child = line_root.GetChild(i);
            if (child.name.EndsWith("line_item"))
            {
                line_item_tran_dic.Add(child.name, this.transform);
            }
            else if (child.name.EndsWith("line_item_common"))
            {
                common_line_item_tran_dic.Add(child.name, this.transform);
            }
        }

        // SetSkillTreeItemValue returns the node it drew, which hosts the effect below.
        Transform trans = SetSkillTreeItemValue(hero_skill_brief, item_root, line_item_tran_dic, common_line_item_tran_dic);

        // With "is_unlock" true, a sound plays and the HeroSkill_effect01 animation is loaded onto
        // the node; otherwise the node's effect root is hidden.
        if (is_need_anim)
        {
            MusicManager.Play(Enum_Music.herojiadian.ToString());
            ResourceManager.LoadAnimation(m_ui_container[trans]["status_root"]["anim_root"].transform, "animation/HeroSkill_effect01", null);
            m_ui_container[trans]["status_root"]["anim_root"].active = true;
        }
        else
        {
            m_ui_container[trans]["status_root"]["anim_root"].active = false;
        }

        yield break;
    }

    /// <summary>
    /// Only replaces m_dragon_detail; nothing is redrawn, so the new name shows at the next draw
    /// that reads it.
    /// </summary>
    IEnumerator view_refresh_hero_name(Hashtable hash_param)
    {
        m_dragon_detail = (DragonDetail)hash_param["hero_detail"];

        yield break;
    }

    /// <summary>
    /// Same as the name refresh: the cached detail is swapped and nothing is redrawn.
    /// </summary>
    IEnumerator view_refresh_hero_icon(Hashtable hash_param)
    {
        m_dragon_detail = (DragonDetail)hash_param["hero_detail"];
        yield break;
    }

    /// <summary>
    /// Rebuilds the hero page by broadcasting action_hero_page with a null payload, and only while
    /// that page is visible.
    /// </summary>
    IEnumerator view_refresh_hero_status(Hashtable hash_param)
    {
        if(m_ui_container["hero_page"].active)
        {
            MsgManager.Broadcast(MsgHelper.Action("Hero", "action_hero_page"), null);
        }
        
        yield break;
    }

    /// <summary>
    /// Fills one experience item row; indices past the end of m_item_list are skipped.
    /// </summary>
    void SetExpItemValue(Transform trans, int idx)
    {
        if (idx >= m_item_list.Count)
        {
            return;
        }

        // The item id is prefixed to the row name through Util.AddParam, so other handlers can
        // find the item from the row.
        trans.name = Util.AddParam(m_item_list[idx].m_id) + trans.name;

        m_ui_container[trans]["item_name"].text = m_item_list[idx].m_name;
        m_ui_container[trans]["item_icon"].icon = m_item_list[idx].m_icon_name;
        m_ui_container[trans]["item_desc"].text = m_item_list[idx].m_desc;
        // Owned items show the owned count; otherwise the buy section shows the current price from
        // ItemModel.
        if (m_item_list[idx].m_own > 0)
        {
            m_ui_container[trans]["have_item_status"].active = true;
            m_ui_container[trans]["buy_item_status"].active = false;
            m_ui_container[trans]["have_item_status"]["own_lb"].text = DocmData.GetEscLabel(38, Util.LongValueToCommaString(m_item_list[idx].m_own));
        }
        else
        {
            m_ui_container[trans]["have_item_status"].active = false;
            m_ui_container[trans]["buy_item_status"].active = true;
            m_ui_container[trans]["buy_item_status"]["need_lb"].text = Util.LongValueToCommaString(ItemModel.GetItemNowPrice(m_item_list[idx].m_id));
        }
    }

    /// <summary>
    /// Shows the skill tree page, sets both point badges from optional counts, then broadcasts the
    /// tab action for the stored tree.
    /// </summary>
    IEnumerator view_hero_skill_tree_page(Hashtable hash_param)
    {
        m_page_tab_root.SetTab(m_ui_container["hero_skill_tree_page"].transform);
        if (hash_param.ContainsKey("skill_remain_point"))
        {
            m_skill_remain_point = (int)hash_param["skill_remain_point"];
            // A missing count hides its badge, and zero or less hides it too.
            if (m_skill_remain_point > 0)
            {
                m_ui_container["hero_skill_root"].active = true;
                m_ui_container["hero_skill_root"]["num_lb"].text = m_skill_remain_point.ToString();
            }
            else
            {
                m_ui_container["hero_skill_root"].active = false;
            }
        }
        else
        {
            m_ui_container["hero_skill_root"].active = false;
        }
        if (hash_param.ContainsKey("monster_remain_point"))
        {
            m_monster_remain_point = (int)hash_param["monster_remain_point"];
            if (m_monster_remain_point > 0)
            {
                m_ui_container["hero_monster_root"].active = true;
                m_ui_container["hero_monster_root"]["num_lb"].text = m_monster_remain_point.ToString();
            }
            else
            {
                m_ui_container["hero_monster_root"].active = false;
            }
        }
        else
        {
            m_ui_container["hero_monster_root"].active = false;
        }

        // Without "tab_status", the tree last used stays selected.
        if (hash_param.ContainsKey("tab_status"))
        {
            m_skill_tree_tab_status = (int)hash_param["tab_status"];
        }

        bool re_pos = true;
        if (hash_param.ContainsKey("re_pos"))
        {
            re_pos = (bool)hash_param["re_pos"];
        }
        Hashtable hash_map = new Hashtable();
        hash_map.Add("re_pos", re_pos);

        // The tab action is passed re_pos, defaulting to true, so the tab handler can decide
        // whether to reset the view.
        if (m_skill_tree_tab_status == (int)HeroSkillModel.SkillType.DRAGON)
        {
            MsgManager.Broadcast(MsgHelper.Action("Hero", "action_skill_tab_btn"), hash_map);
        }
        else
        {
            MsgManager.Broadcast(MsgHelper.Action("Hero", "action_monster_skill_tab_btn"), hash_map);
        }

        yield break;
    }

    /// <summary>
    /// One camera view per skill tree; UpdateView is called after a tree is drawn, with re_pos
    /// chosen by the caller.
    /// </summary>
    CameraView m_skill_tree_camera_view = new CameraView();
    CameraView m_monster_skill_tree_camera_view = new CameraView();

    /// <summary>
    /// Switches to the normal skill tree, marks its tab button, then draws the tree and counters if
    /// "hero_skill_brief" is present.
    /// </summary>
    IEnumerator view_skill_tab_btn(Hashtable hash_param)
    {
        ButtonGroupGameobject m_hero_tree_btn_grp = m_ui_container["hero_skill_tab_group"].transform.GetComponent<ButtonGroupGameobject>();

        m_hero_tree_tab.SetTab(m_ui_container["hero_skill_tree_tab"].transform);
        m_hero_tree_btn_grp.ClickOnObject(m_ui_container["skill_tab_btn"].transform);

        // Set before the early exit, so later point refreshes target this tree even when no data
        // came with the click.
        m_skill_tree_tab_status = (int)HeroSkillModel.SkillType.DRAGON;

        bool re_pos = true;
        if (hash_param.ContainsKey("re_pos"))
        {
            re_pos = (bool)hash_param["re_pos"];
        }
        if(!hash_param.ContainsKey("hero_skill_brief"))
        {
            yield break;
        }
        m_normal_skill_brief = (List<HeroSkillBrief>)hash_param["hero_skill_brief"];

        Transform item_root = m_ui_container["hero_skill_tree_scroll_view"].transform;
        SetHeroSkillTree(m_normal_skill_brief, item_root);

        // An empty list shows zero points and hides the badge instead of reading element 0.
        if (m_normal_skill_brief.Count > 0)
        {
            m_ui_container["skill_point_desc"].text = DocmData.GetEscLabel(47077, m_normal_skill_brief[0].m_remain_point.ToString());
            if (m_normal_skill_brief[0].m_remain_point > 0)
            {
                m_ui_container["hero_skill_root"].active = true;
                m_ui_container["hero_skill_root"]["num_lb"].text = m_normal_skill_brief[0].m_remain_point.ToString();
            }
            else
            {
                m_ui_container["hero_skill_root"].active = false;
            }
        }
        else
        {
            m_ui_container["skill_point_desc"].text = DocmData.GetEscLabel(47077, "0");
            m_ui_container["hero_skill_root"].active = false;
        }

        // The reset button is shown only once dragon skill points have been spent.
        if (HeroSkillModel.GetDragonConsumedSkillPoint() == 0)
        {
            m_ui_container[item_root]["reset_skill_btn"].active = false;
        }
        else
        {
            m_ui_container[item_root]["reset_skill_btn"].active = true;
        }

        m_skill_tree_camera_view.UpdateView(re_pos,false, true);
    }

    /// <summary>
    /// Mirror of view_skill_tab_btn for the monster tree, with its own cached list, badge, reset
    /// check and camera view.
    /// </summary>
    IEnumerator view_monster_skill_tab_btn(Hashtable hash_param)
    {
        ButtonGroupGameobject m_hero_tree_btn_grp = m_ui_container["hero_skill_tab_group"].transform.GetComponent<ButtonGroupGameobject>();

        m_hero_tree_tab.SetTab(m_ui_container["hero_monster_skill_tree_tab"].transform);
        m_hero_tree_btn_grp.ClickOnObject(m_ui_container["monster_skill_tab_btn"].transform);

        m_skill_tree_tab_status = (int)HeroSkillModel.SkillType.MONSTER;

        bool re_pos = true;
        if (hash_param.ContainsKey("re_pos"))
        {
            re_pos = (bool)hash_param["re_pos"];
        }
        if(!hash_param.ContainsKey("hero_skill_brief"))
        {
            yield break;
        }
        m_monster_skill_brief = (List<HeroSkillBrief>)hash_param["hero_skill_brief"];

        Transform item_root = m_ui_container["hero_monster_skill_tree_scroll_view"].transform;
        SetHeroSkillTree(m_monster_skill_brief, item_root);

        if (m_monster_skill_brief.Count > 0)
        {
            m_ui_container["skill_point_desc"].text = DocmData.GetEscLabel(47077, m_monster_skill_brief[0].m_remain_point.ToString());
        }
        else
        {
            m_ui_container["skill_point_desc"].text = DocmData.GetEscLabel(47077, "0");
        }
        if (m_monster_skill_brief.Count > 0)
        {
            if (m_monster_skill_brief[0].m_remain_point > 0)
            {
                m_ui_container["hero_monster_root"].active = true;
                m_ui_container["hero_monster_root"]["num_lb"].text = m_monster_skill_brief[0].m_remain_point.ToString();
            }
            else
            {
                m_ui_container["hero_monster_root"].active = false;
            }
        }
        else
        {
            m_ui_container["hero_monster_root"].active = false;
        }

        if (HeroSkillModel.GetMonsterConsumedSkillPoint() == 0)
        {
            m_ui_container[item_root]["reset_skill_btn"].active = false;
        }
        else
        {
            m_ui_container[item_root]["reset_skill_btn"].active = true;
        }

        m_monster_skill_tree_camera_view.UpdateView(re_pos,false, true);
    }
    /// <summary>
    /// Draws every skill in the list into item_root after gathering the names of its link line
    /// widgets.
    /// </summary>
    private void SetHeroSkillTree(List<HeroSkillBrief> skill_brief_list, Transform item_root)
    {
        Dictionary<string, Transform> line_item_tran_dic = new Dictionary<string, Transform>();
        Dictionary<string, Transform> common_line_item_tran_dic = new Dictionary<string, Transform>();
        Transform line_root = m_ui_container[item_root]["line_wall_tech_tree_sp_root"].transform;
        for (int i = 0; i < line_root.childCount; i++)
        {
            Transform child = line_root.GetChild(i);
            // A name ending in "line_item_common" does not end in "line_item", so each child lands
            // in at most one set; Dictionary.Add throws if two children share a name.
            if (child.name.EndsWith("line_item"))
            {
                line_item_tran_dic.Add(child.name, this.transform);
            }
            else if (child.name.EndsWith("line_item_common"))
            {
                common_line_item_tran_dic.Add(child.name, this.transform);
            }
        }

        for (int i = 0; i < skill_brief_list.Count; i++)
        {
            SetSkillTreeItemValue(skill_brief_list[i], item_root, line_item_tran_dic, common_line_item_tran_dic);
        }
    }

    /// <summary>
    /// Draws one skill node, named by its show id and "tech_item", then sets the link lines tied to
    /// that id; returns the node.
    /// </summary>
    Transform SetSkillTreeItemValue(HeroSkillBrief skill_brief, Transform item_root, Dictionary<string, Transform> line_item_tran_dic, Dictionary<string, Transform> common_line_item_tran_dic)
    {
        string name = string.Empty;
        int skill_brief_show_id = skill_brief.m_show_id;
        name = Util.AddParam(skill_brief_show_id) + skill_tree_name;

        Transform trans = m_ui_container[item_root][name].transform;

        m_ui_container[trans]["tech_name_desc"].text = skill_brief.m_name;
        m_ui_container[trans]["tech_level_desc"].text = DocmData.GetEscLabel(8, skill_brief.m_cur_point + "&" + skill_brief.m_top_point);
        // Fill is current over top points; 3 of 5 gives 0.6.
        m_ui_container[trans]["progress_bar"].sliderValue = (skill_brief.m_cur_point * 1.0f) / skill_brief.m_top_point;
        m_ui_container[trans]["tech_icon"].icon = skill_brief.m_icon_name;

        // Only locked skills draw their links in the locked state; full-level and available skills
        // draw them unlocked.
        bool line_btn_status = true;
        if (skill_brief.m_status == (int)DRAGON_SKILL_STATUS.FULL_LEVEL)
        {
            m_ui_container[trans]["full_level_status"].active = true;
            m_ui_container[trans]["can_upgrade_status"].active = false;
            m_ui_container[trans]["lock_status"].active = false;
        }
        else if (skill_brief.m_status == (int)DRAGON_SKILL_STATUS.AVAILABLE)
        {
            m_ui_container[trans]["can_upgrade_status"].active = true;
            m_ui_container[trans]["full_level_status"].active = false;
            m_ui_container[trans]["lock_status"].active = false;
        }
        else // DRAGON_SKILL_STATUS.LOCKED
        {
            line_btn_status = false;
            m_ui_container[trans]["lock_status"].active = true;
            m_ui_container[trans]["full_level_status"].active = false;
            m_ui_container[trans]["can_upgrade_status"].active = false;
        }

        m_ui_container[trans]["status_root"]["anim_root"].active = false;

        // The direct link is named like the node but ends in "line_item", and only exists when the
        // tree layout has one.
        string line_item_name = Util.AddParam(skill_brief_show_id) + "line_item";
        if (line_item_tran_dic.ContainsKey(line_item_name))
        {
            m_ui_container[item_root]["line_wall_tech_tree_sp_root"][line_item_name]["unlock_status"].active = line_btn_status;
            m_ui_container[item_root]["line_wall_tech_tree_sp_root"][line_item_name]["lock_status"].active = !line_btn_status;
        }

        string common_line_item_key = Util.AddParam(skill_brief_show_id);
        // Shared links are matched by the id prefix anywhere in the name, and the break means just
        // the first match in enumeration order is updated.
        foreach (string key in common_line_item_tran_dic.Keys)
        {
            if (key.Contains(common_line_item_key))
            {
                m_ui_container[item_root]["line_wall_tech_tree_sp_root"][key]["unlock_status"].active = line_btn_status;
                m_ui_container[item_root]["line_wall_tech_tree_sp_root"][key]["lock_status"].active = !line_btn_status;
                break;
            }
        }

        return trans;
    }

    /// <summary>
    /// Maps a window status to its opening action: the experience page gets its own action and
    /// every other value opens the hero page, both with the forwarded hash_map.
    /// </summary>
    private void SetPage(int idx, Hashtable hash_map)
    {
        int status = idx;
        switch (status)
        {
            case (int)WINDOW_STATUS.hero_buy_experience_page:
                MsgManager.Broadcast(MsgHelper.Action("Hero", "action_hero_buy_experience_page"), hash_map);
                break;
            default:
                MsgManager.Broadcast(MsgHelper.Action("Hero", "action_hero_page"), hash_map);
                break;
        }
    }

    #region hero plan info
    /// <summary>
    /// True while the plan drop-down shows the expanded list; reset on each view_open.
    /// </summary>
    bool m_plan_list_expand = false;

    /// <summary>
    /// Forces the collapsed state when DragonModel.CanOperateDragon returns false, then draws the
    /// state in effect.
    /// </summary>
    void SetHeroPlanInfo(Hashtable hash_param)
    {
        if (DragonModel.CanOperateDragon() == false)
        {
            m_plan_list_expand = false;
        }

        if (m_plan_list_expand == true)
        {
            SetHeroPlanExpandInfo(hash_param);
        }
        else
        {
            SetHeroPlanCollapseInfo();
        }
    }

    /// <summary>
    /// Shows the expanded list with the current plan name, cut by ConstrainString to 8, and sizes
    /// the list to the plan slot limit from game data.
    /// </summary>
    void SetHeroPlanExpandInfo(Hashtable hash_param)
    {
        bool re_pos = false;
        if (hash_param.ContainsKey("re_pos"))
        {
            re_pos = (bool)hash_param["re_pos"];
        }

        Transform trans = m_ui_container["hero_page"]["hero_plan_root"]["plan_drop_down_list"]["expand_status"].transform;

        m_ui_container[trans].SetTab();
        m_ui_container[trans]["list_expand_bottom_btn"]["list_bottom_desc"].text = DocmData.GetEscLabel(47291, UiUtil.ConstrainString(m_hero_plan_detail.m_cur_plan_name + " ",8));

        // Rows run up to HERO_PLAN_MAX_NUM even when fewer plans exist; the extra rows are drawn
        // locked.
        int slot_count = GameData.GetBasicFactor((int)GAME_BASIC_FACTOR.HERO_PLAN_MAX_NUM);
        m_hero_plan_objlist.SetLayerMaxIdx(slot_count, re_pos, false);
    }

    /// <summary>
    /// Shows the collapsed bar with the current plan name only; no list rows are built.
    /// </summary>
    void SetHeroPlanCollapseInfo()
    {
        Transform trans = m_ui_container["hero_page"]["hero_plan_root"]["plan_drop_down_list"]["collapse_status"].transform;

        m_ui_container[trans].SetTab();
        m_ui_container[trans]["list_collapse_bottom_btn"]["list_bottom_desc"].text = DocmData.GetEscLabel(47291, UiUtil.ConstrainString(m_hero_plan_detail.m_cur_plan_name + " ", 8));
    }

    /// <summary>
    /// Row indices are zero-based and plan ids one-based: row 0 is plan 1, and the row name gets
    /// that plan number as a prefix.
    /// </summary>
    void SetHeroPlanItemValue(Transform trans, int idx)
    {
        trans.name = Util.AddParam(idx + 1) + trans.name;

        if (idx < m_hero_plan_detail.m_plan_brief_list.Count)
        {
            // plan
            if ((idx + 1) == m_hero_plan_detail.m_cur_plan_id)
            {
                m_ui_container[trans]["selected_status"].SetTab();

                m_ui_container[trans]["selected_status"]["item_desc"].text = m_hero_plan_detail.m_plan_brief_list[idx].m_plan_name;
            }
            else
            {
                m_ui_container[trans]["unselected_status"].SetTab();

                m_ui_container[trans]["unselected_status"]["item_desc"].text = m_hero_plan_detail.m_plan_brief_list[idx].m_plan_name;
            }
        }
        else
        {
            // locked
            m_ui_container[trans]["locked_status"].SetTab();
            // Rows past the known plans show the locked label with their plan number, so with two
            // plans and four slots rows 2 and 3 show 3 and 4.
            m_ui_container[trans]["locked_status"]["item_desc"].text = DocmData.GetEscLabel(47292, (idx + 1).ToString());
        }
    }
    #endregion

    #region plan btn handler

    /// <summary>
    /// The button inside the expanded list collapses it: the flag turns off, the panels swap and
    /// the plan info is redrawn.
    /// </summary>
    void view_list_expand_bottom_btn(Hashtable hash_param)
    {
        m_plan_list_expand = false;
        m_ui_container["hero_page"]["hero_plan_root"]["plan_drop_down_list"]["expand_status"].active = false;
        m_ui_container["hero_page"]["hero_plan_root"]["plan_drop_down_list"]["collapse_status"].active = true;

        SetHeroPlanInfo(hash_param);
    }

    /// <summary>
    /// The button on the collapsed bar expands the list; SetHeroPlanInfo may still collapse it
    /// again when the dragon cannot be operated.
    /// </summary>
    void view_list_collapse_bottom_btn(Hashtable hash_param)
    {
        m_plan_list_expand = true;
        m_ui_container["hero_page"]["hero_plan_root"]["plan_drop_down_list"]["expand_status"].active = true;
        m_ui_container["hero_page"]["hero_plan_root"]["plan_drop_down_list"]["collapse_status"].active = false;
        SetHeroPlanInfo(hash_param);
    }
    #endregion
}

/*
 * Drives a Unity research screen with three pages: a category list, a category's tech tree and a
 * single tech's detail page. The page shown is chosen through tab groups built in view_init, so
 * view_init must run before any other handler. The view_ methods take Hashtable payloads and fill
 * widgets from them. To ask for new data, the view broadcasts actions back to its plugin.
 * Countdowns poll game time once a second through InvokeRepeating; when one runs out, the view
 * rebroadcasts to redraw the page. Tree nodes are built by a coroutine that decorates a pooled
 * status prefab, and view_close cancels every timer, empties the pool and destroys the loaded tree
 * root.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ResearchView : BuildingBaseView
{
    /// <summary>
    /// Optional tween on the view root. It is played forward on open and backward on close, and is
    /// null-checked both times.
    /// </summary>
    UIPlayTween m_play_tween;

    /// <summary>
    /// Category briefs from the latest list-page payload. SetTechTypeItem indexes into this list,
    /// so it must be assigned before the category rows are filled.
    /// </summary>
    List<ResearchCategoryBrief> m_tech_type_list;

    /// <summary>
    /// Row instantiators for the detail page's requirements and rewards. They are created once in
    /// view_init and resized on every detail refresh.
    /// </summary>
    ObjInstantian m_require_list;
    ObjInstantian m_reward_list;

    /// <summary>
    /// Briefs for the tree currently shown. Position i in this list matches the node and line names
    /// built from index i.
    /// </summary>
    List<ResearchBrief> m_tech_list;

    CameraView m_economics_camera_view;

    CameraView m_wall_camera_view;

    CameraView m_troop_camera_view;

    /// <summary>
    /// Scrolls the detail page content; it is updated at the end of every detail refresh using the
    /// payload's re_pos flag.
    /// </summary>
    CameraView m_content_camera_view;

    /// <summary>
    /// Scrolls the tech tree page; PreviewResearchItem also uses it to bring a node into view.
    /// </summary>
    CameraView m_tech_tree_camera_view;

	/// <summary>
	/// Prefix of the tree root prefab path; LoadTechTreeRoot appends a category-specific name to
	/// it.
	/// </summary>
	string m_tech_prefab_path = "prefab/ui/ui_research_tree/";

    /// <summary>
    /// Vertical list of category rows. Slot 0 holds one split background and the category rows
    /// follow it.
    /// </summary>
    public InstantianObjList m_tech_type_ui_list = new InstantianObjList();

    /// <summary>
    /// Each TabGroup switches among the transforms registered with it in view_init, and SetTab is
    /// given one of those same transforms.
    /// </summary>
    TabGroup m_page_tabs = new TabGroup();

    TabGroup m_tech_tree_tab = new TabGroup();

    TabGroup m_detail_page_status_tabs = new TabGroup();

    /// <summary>
    /// Pool of research status prefab copies attached to tree nodes. ReturnAllItem recycles them
    /// before a refill, and Clear releases them on close.
    /// </summary>
    ObjInstantian m_tech_tree_item_inst     = new ObjInstantian();
    private static BetterList<Transform> m_tech_item_pool = new BetterList<Transform>();
    /// <summary>
    /// Taken from the list-page payload. It decides whether the researching row, the selection
    /// frame and the list countdown are shown.
    /// </summary>
    bool m_is_researching;

    /// <summary>
    /// Research action in progress. Its end time and total cost drive the list-page progress bar.
    /// </summary>
    ActionDetail m_cur_research_action      = new ActionDetail();

    /// <summary>
    /// Tech shown on the detail page. The detail countdowns send it back so the same tech is
    /// reopened when time runs out.
    /// </summary>
    int m_cur_tech_id;

    /// <summary>
    /// Upgrading action for the detail page. SetConstructionTime re-fetches it by its own id on
    /// every tick.
    /// </summary>
    ActionDetail m_action_detail;

    /// <summary>
    /// Instantiated tree root for the current category. It is reused by refreshes and destroyed on
    /// close or when another category is picked.
    /// </summary>
    Transform m_last_tree_frame_tran;

    /// <summary>
    /// re_pos flag of the last tree payload. When it is true, InitTechTreeItem also spreads node
    /// creation over several frames.
    /// </summary>
    bool m_repos = false;

    /// <summary>
    /// Tree node of the tech being researched, together with its end time;
    /// UpdateResearchingTechStatus polls both.
    /// </summary>
    Transform m_researching_tech;

    long m_researching_tech_end_time;

    int m_researching_id;

    /// <summary>
    /// End time counted down on the detail page's "researching other" panel. It is reset to 0 once
    /// it expires.
    /// </summary>
    long m_detail_end_time;

    public override void view_init(Hashtable map)
    {
        // Base initialisation runs before the container lookups below use m_ui_container and
        // m_trans.
        base.view_init(map);

        m_ui_container.Prepare(new string[]
        {
            "gem_num_desc",
            "research_list_page",
            "research_tree_page",
            "research_detail_page",
            "construction_icon",
            "tree_page_title_desc",
            "research_list_panel",
            "research_list_root",
            "economics_tech_tree_scroll_view",
            "wall_tech_tree_scroll_view",
            "troop_tech_tree_scroll_view",
            "detail_page_title_desc",
            "detail_tech_icon",
            "detail_tech_info_desc",
            "require_list_root",
            "reward_list_root",
            "top_info",
            "require_info_root",
            "reward_info_root",
            "requirements_met_status",
            "researching_other_status",
            "lack_resources_status",
            "lack_rely_status",
            "concent_scroll_view",
            "selected_frame",
            "research_level_progress_bar",
            "tech_tree_use_item_root",
            "have_researching_top_left_pos",
            "no_researching_top_left_pos",
        });

        // Two row templates in order: template 0 is the split background and template 1 is a
        // category row. The list page instantiates them by these indices.
        List<InstantianObjList.Item> item_list = new List<InstantianObjList.Item>();
        item_list.Add(new InstantianObjList.Item
        {
            m_name = "split_bg",
            m_line_num = 1,
        });

        item_list.Add(new InstantianObjList.Item
        {
            m_name = "research_list_item",
            m_line_num = 1,
        });

        m_tech_type_ui_list.Init(m_ui_container["research_list_panel"].transform,
            m_ui_container["research_list_panel"]["research_list_root"].transform,
            item_list, InstantianObjList.ScrollDirection.Vertical, false, 1);

        m_play_tween = m_trans.GetComponent<UIPlayTween>();

        // The page transforms registered here are the ones view_research_list_page,
        // SetResearchTreeDetail and view_open_research_detail pass to SetTab.
        m_page_tabs.AddTab(m_ui_container["research_list_page"].transform);
        m_page_tabs.AddTab(m_ui_container["research_tree_page"].transform);
        m_page_tabs.AddTab(m_ui_container["research_detail_page"].transform);

        m_tech_tree_tab.AddTab(m_ui_container["economics_tech_tree_scroll_view"].transform);
        m_tech_tree_tab.AddTab(m_ui_container["wall_tech_tree_scroll_view"].transform);
        m_tech_tree_tab.AddTab(m_ui_container["troop_tech_tree_scroll_view"].transform);

        // Six mutually exclusive detail statuses. The detail page selects one from the research
        // status, or selects max_level_status_root when the tech is at top level.
        m_detail_page_status_tabs.AddTab(m_ui_container["research_detail_page"]["requirements_met_status"].transform);
        m_detail_page_status_tabs.AddTab(m_ui_container["research_detail_page"]["researching_other_status"].transform);
        m_detail_page_status_tabs.AddTab(m_ui_container["research_detail_page"]["lack_resources_status"].transform);
        m_detail_page_status_tabs.AddTab(m_ui_container["research_detail_page"]["lack_rely_status"].transform);
        m_detail_page_status_tabs.AddTab(m_ui_container["research_detail_page"]["research_upgrading_status_root"].transform);
        m_detail_page_status_tabs.AddTab(m_ui_container["research_detail_page"]["max_level_status_root"].transform);

        m_require_list = new ObjInstantian();
        // Requirement and reward rows are laid out with the same spacing arguments, so the two
        // lists line up.
        m_require_list.Init(m_ui_container["require_list_root"].transform, 68, 0, 1, false);
        m_reward_list = new ObjInstantian();
        m_reward_list.Init(m_ui_container["reward_list_root"].transform, 68, 0, 1, false);

        m_content_camera_view = new CameraView();
        m_content_camera_view.Init(m_ui_container["concent_scroll_view"].transform, CameraView.ScrollDirection.Vertical);

        m_tech_tree_camera_view = new CameraView();
        m_tech_tree_camera_view.Init(m_ui_container["research_tree_page"]["tech_tree_scroll_view"].transform, CameraView.ScrollDirection.Vertical);

        // 研究状态图标 
        string tech_tree_item_status_prefab_path = "prefab/ui/ui_use_item/research_status_root";
        // The status prefab is loaded once. Each AddItem in InitTechTreeItem places a copy of it
        // under a tree node.
        m_tech_tree_item_inst.Init(m_ui_container["tech_tree_use_item_root"].transform,
            ResourceManager.Load(tech_tree_item_status_prefab_path) as GameObject,
            0, 0, 1);
    }

    public override IEnumerator view_open(Hashtable map)
    {
        // Clicks are enabled on open and disabled again in view_close.
        UiUtil.SetClickable(transform, true);

        m_ui_container[m_trans].active = true;
        if (m_play_tween != null)
        {
            m_play_tween.Play(true);
        }

        // "page_status" must be present and boxed as an int, or the unboxing cast throws. Only the
        // detail and list values trigger a page request; any other value opens the view with no
        // page filled.
        int page_status = (int)map["page_status"];

        if (page_status == (int)UI_RESEARCH_PAGE_STATUS.RESEARCH_DETAIL_PAGE)
        {
            MsgManager.Broadcast(MsgHelper.Action("Research", "action_open_research_detail"), map);
        }
        else if (page_status == (int)UI_RESEARCH_PAGE_STATUS.RESEACRH_LIST_PAGE)
        {
            MsgManager.Broadcast(MsgHelper.Action("Research", "action_research_list_page"), map);
        }

        // The coroutine finishes at once; the page content arrives through the broadcast handlers.
        yield break;
    }

    void view_research_list_page(Hashtable map)
    {
        // Switching to the list page hides the tree and detail pages registered in the same tab
        // group.
        m_page_tabs.SetTab(m_ui_container["research_list_page"].transform);

        Hashtable table = new Hashtable();
        table.Add("page_trans", m_ui_container["research_list_page"].transform);

        // Asks the current plugin to fill the shared building info block inside the list page.
        MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_set_building_info"), table);

        m_ui_container["gem_num_desc"].text = "" + (int)map["gems"];

        m_is_researching = (bool)map["is_researching"];

		Transform select_frame = m_ui_container["selected_frame"].transform;

        // While something is being researched, the researching row occupies the top area, so the
        // category list's top-left anchor moves to a lower marker; otherwise the anchor moves to
        // the upper marker.
        if (m_is_researching)
        {
            m_ui_container["research_list_page"]["researching_info_root"].active = true;
            m_ui_container["research_list_panel"]["top_left"].transform.position = m_ui_container["have_researching_top_left_pos"].transform.position;
        }
        else
        {
            // 如果没有研究中的科技要把一级标签的动画放到最上面
            m_ui_container["research_list_page"]["researching_info_root"].active = false;
            m_ui_container["research_list_panel"]["top_left"].transform.position = m_ui_container["no_researching_top_left_pos"].transform.position;
        }

        m_tech_type_list = (List<ResearchCategoryBrief>)(map["tech_type_list"]);
        List<Transform> tech_type_item_tran_list = new List<Transform>();
        // The first call builds the single split background from template 0. After the list is
        // cleared, the second call builds one row per category from template 1, so index i in the
        // list matches m_tech_type_list[i].
        m_tech_type_ui_list.GopInstantiate(1, ref tech_type_item_tran_list, 0, true, true, false, null);
        tech_type_item_tran_list.Clear();
        m_tech_type_ui_list.GopInstantiate(m_tech_type_list.Count, ref tech_type_item_tran_list, 1, false, true, false, null);
        for (int i = 0; i < tech_type_item_tran_list.Count; i++)
        {
            SetTechTypeItem(tech_type_item_tran_list[i], i);
        }

        if (m_is_researching)
        {
            // "cur_research_action" is read only in this branch, so the payload needs it only
            // while research is running.
            m_cur_research_action = (ActionDetail)map["cur_research_action"];

            ActionParamResearch param_research = (ActionParamResearch)m_cur_research_action.m_param;
            ResearchBrief tech_brief = ResearchModel.GetResearchBrief(param_research.m_id);
            m_ui_container["research_list_page"]["researching_info_root"]["icon"].icon = tech_brief.m_icon_name;

            // SetTechTypeItem renamed each row by prefixing its category. Building the same prefix
            // here finds the row of the tech being researched, and the selection frame is moved
            // under that row's anim_root.
            string category_path = Util.AddParam(tech_brief.m_category);

            string item_path = category_path + "research_list_item";

            ResourceManager.LoadAnimation(select_frame, "animation/CamlanThrone-ef01");
            m_ui_container[select_frame].active = true;

            m_ui_container[select_frame].parent = m_ui_container[item_path]["anim_root"].transform;

            // The bar is drawn at once. CancelInvoke runs before InvokeRepeating so that reopening
            // the page never stacks a second one-second timer.
            SetResearchingProgressBar();

            CancelInvoke("UpdateResearchListPage");
            InvokeRepeating("UpdateResearchListPage", 1, 1);
        }
        else
        {
            m_ui_container[select_frame].active = false;
        }
    }

    void SetResearchingProgressBar()
    {
        // Remaining seconds are clamped at 0, so both the bar and the time text stop at
        // completion.
        long left_time = m_cur_research_action.m_time_end - TimerManager.GameTime();
        if (left_time < 0)
        {
            left_time = 0;
        }

        // about speed up btn time
        int free_instant_time = DataUtil.GetFreeInstantTime();
        // A free finish is offered when the remaining time fits inside the free instant window.
        // For example, with a free window of 300 and 120 seconds left, the free button shows and
        // the bar turns purple.
        if (free_instant_time >= left_time)
        {
            m_ui_container["researching_info_root"]["speed_up_status"].active = false;
            m_ui_container["researching_info_root"]["free_status"].active = true;
            m_ui_container["researching_info_root"]["help_status"].active = false;
            m_ui_container["researching_progress_bar"]["fg_sp"].sprite = "progressbar_purple";
        }
        else
        {
            m_ui_container["researching_progress_bar"]["fg_sp"].sprite = "progressbar_green";

            // The help button replaces speed-up only when the player is in an alliance, no help
            // has been counted yet and the action has no source alliance.
            if (AllianceModel.HasJoin() && m_cur_research_action.m_total_can_help == 0 && m_cur_research_action.m_source_alliance_id == 0)
            {
                m_ui_container["researching_info_root"]["speed_up_status"].active = false;
                m_ui_container["researching_info_root"]["free_status"].active = false;
                m_ui_container["researching_info_root"]["help_status"].active = true;
            }
            else
            {
                m_ui_container["researching_info_root"]["speed_up_status"].active = true;
                m_ui_container["researching_info_root"]["free_status"].active = false;
                m_ui_container["researching_info_root"]["help_status"].active = false;
            }
        }

        // Progress is the elapsed share of the total cost. For example, a cost of 600 with 150
        // left gives (600-150)/600 = 0.75.
        m_ui_container["researching_info_root"]["researching_progress_bar"].sliderValue = (m_cur_research_action.m_time_cost - left_time) * 1.0f / m_cur_research_action.m_time_cost;

        m_ui_container["researching_info_root"]["researching_progress_bar"].text = Util.SecToDHMS(left_time);

        // During a guide all three action buttons are hidden. This runs last, so it overrides
        // whichever button was chosen above.
        if (GuideModel.IsGuiding())
        {
           m_ui_container["researching_info_root"]["speed_up_status"].active = false;
           m_ui_container["researching_info_root"]["free_status"].active = false;
           m_ui_container["researching_info_root"]["help_status"].active = false;
        }
    }

    void UpdateResearchListPage()
    {
        // Stops polling as soon as the list page or its researching row is hidden, so a closed
        // page keeps no timer running.
        if (!m_ui_container["research_list_page"].active || !m_ui_container["researching_info_root"].active)
        {
            CancelInvoke("UpdateResearchListPage");
            return;
        }

        if (m_is_researching)
        {
            long end_time = m_cur_research_action.m_time_end;

            long left_time = end_time - TimerManager.GameTime();
            // When the research end time has passed, polling stops and the plugin is asked to
            // rebuild the list page with an empty payload.
            if (left_time <= 0)
            {
                CancelInvoke("UpdateResearchListPage");
                MsgManager.Broadcast(MsgHelper.Action("Research","action_research_list_page"), new Hashtable());
                return;
            }

            // just refresh time
            SetResearchingProgressBar();
        }
    }

    void view_fake_btn(Hashtable map)
    {
        m_ui_container["[1]tech_tree_root"]["[1]tech_item"]["researching_status"].active = true;
    }

    void view_open_research_detail(Hashtable map)
    {
        // The view root is shown here as well, because the timers also reach this handler through
        // a broadcast.
        m_ui_container[m_trans].active = true;

        m_page_tabs.SetTab(m_ui_container["research_detail_page"].transform);

        // The payload needs "tech_detail" and "re_pos"; the tech id is kept for the countdown
        // callbacks.
        ResearchDetail detail = (ResearchDetail)map["tech_detail"];

        m_cur_tech_id = detail.m_id;

        m_ui_container["research_level_progress_bar"]["desc"].text = DocmData.GetEscLabel(STRING_DEF._8_LV_LOWERCASE_NUM,
            detail.m_level.ToString() + "&" + detail.m_top_level.ToString());
        // The level bar is level over top level; for example, level 3 of 10 gives 0.3.
        m_ui_container["research_level_progress_bar"].sliderValue = (float)(detail.m_level * 1.0 / detail.m_top_level);

        // 判断是否可升级
        if (detail.m_research_status == (int)RESEARCH_STATUS.RESEARCH_CANNOT_UPGRADE)
        {
            // An icon that cannot be upgraded is tinted gray; every other status resets it to
            // white, because the widget keeps its last color.
            m_ui_container["basic_info_root"]["top_info"]["detail_tech_icon"].color = Color.gray;
        }
        else
        {
            m_ui_container["basic_info_root"]["top_info"]["detail_tech_icon"].color = Color.white;
        }
        

        if (detail.m_need_show_level_buff)
        {
            m_ui_container["basic_info_root"]["top_info"]["buff_desc_root"].active = true;
            // A buff value whose bonus type is non-zero is formatted through label 5, and one
            // whose type is zero is shown as a bare number. The next-level value is handled the
            // same way.
            string cur_desc = detail.m_cur_level_bonus_type != 0 ? DocmData.GetEscLabel(5, detail.m_cur_level_buff_value.ToString()) 
                : detail.m_cur_level_buff_value.ToString();
            string next_desc = detail.m_next_level_bonus_type != 0 ? DocmData.GetEscLabel(5, detail.m_next_level_buff_value.ToString())
                : detail.m_next_level_buff_value.ToString();
            m_ui_container["basic_info_root"]["top_info"]["buff_desc_root"]["cur_desc"].text = 
                DocmData.GetEscLabel(STRING_DEF._18041_CURRENT_BENEFIT, cur_desc);
            m_ui_container["basic_info_root"]["top_info"]["buff_desc_root"]["next_desc"].text = 
                DocmData.GetEscLabel(STRING_DEF._18042_NEXT_BENEFIT, next_desc);
        }
        else
        {
            m_ui_container["basic_info_root"]["top_info"]["buff_desc_root"].active = false;
        }

        UITransform research_detail_page = m_ui_container["research_detail_page"];

        research_detail_page["detail_page_title_desc"].text = detail.m_name;
        research_detail_page["detail_tech_icon"].icon = detail.m_icon_name;
        research_detail_page["detail_tech_info_desc"].text = detail.m_desc;

        // The description background height follows the description text, so the sections stacked
        // below it start at the right place.
        UiUtil.SetBackgroundHeight(research_detail_page["detail_tech_info_desc"].transform,
            research_detail_page["detail_tech_info_root"]["desc_bg"].transform, 24, 4);

        List<Transform> require_list = new List<Transform>();
        // Requirement rows are sized to the requirement count, then DataUtil fills each row from
        // the matching requirement.
        m_require_list.Instantiate(detail.m_requirement.Count, ref require_list, isCopyLastRecord: true);
        DataUtil.SetRequireListValues(require_list, detail.m_requirement, true);

        // 科技奖励
        int total_reward_num = detail.m_buff_list.Count + detail.m_reward_list.Count;
        List<Transform> reward_list = new List<Transform>();
        m_reward_list.Instantiate(total_reward_num, ref reward_list, isCopyLastRecord: true);
        DataUtil.SetUpgradeRewardsListValues(reward_list, detail.m_buff_list, detail.m_reward_list);

        // At top level, the buff block shown earlier is hidden again, and the requirement and
        // reward sections are hidden. The mastered text then shows either the current benefit or
        // the plain max-level label.
        if (detail.m_level == detail.m_top_level)
        {
            m_detail_page_status_tabs.SetTab(research_detail_page["max_level_status_root"].transform);

            m_ui_container["basic_info_root"]["top_info"]["buff_desc_root"].active = false;

            research_detail_page["require_info_root"].active = false;
            research_detail_page["reward_info_root"].active = false;

            if (detail.m_need_show_level_buff)
            {
                string v = detail.m_cur_level_bonus_type != 0 ? DocmData.GetEscLabel(5, detail.m_cur_level_buff_value.ToString())
                    : detail.m_cur_level_buff_value.ToString();
                research_detail_page["max_level_status_root"]["mastered_plus_desc"].text = DocmData.GetEscLabel(STRING_DEF._18041_CURRENT_BENEFIT, v);
            }
            else
            {
                research_detail_page["max_level_status_root"]["mastered_plus_desc"].text = DocmData.GetLabel(STRING_DEF._38000_MAX_LEVEL);
            }

            // Help info is stacked directly under the description, because the sections between
            // them are hidden.
            UiUtil.SetWidgetUpDown(research_detail_page["detail_tech_info_root"].transform,
                research_detail_page["help_info_root"].transform, 10, true);
        }
        else
        {
            research_detail_page["reward_info_root"].active = true;

            // Each research status selects one status panel. Statuses with no case here leave the
            // panel that was selected last.
            switch (detail.m_research_status)
            {
                case (int)RESEARCH_STATUS.RESEARCH_CAN_UPGRADE:
                    m_detail_page_status_tabs.SetTab(research_detail_page["requirements_met_status"].transform);

                    research_detail_page["requirements_met_status"]["gem_info"].text = Util.LongValueToCommaString(detail.m_gem_cost);
                    DataUtil.SetBtnInnerInfo(research_detail_page["requirements_met_status"]["gem_info"].transform);
                    research_detail_page["requirements_met_status"]["time_info"].text = Util.SecToDHMS(detail.m_upgrade_time);
                    DataUtil.SetBtnInnerInfo(research_detail_page["requirements_met_status"]["time_info"].transform);
                    research_detail_page["requirements_met_status"]["bound_time_info_root"]["basic_time_root"]["time_desc"].text = Util.SecToDHMS(detail.m_basic_upgrade_time);

					break;

                // These two statuses share one panel. The not-enough-resources-and-gems variant
                // hides the gem cost; the other fills it in.
                case (int)RESEARCH_STATUS.RESEARCH_RESEARCHING_OTEHR_TECH:
                case (int)RESEARCH_STATUS.RESEARCH_NO_NOT_ENOUGH_RESOURCE_AND_GEM:
                    m_detail_page_status_tabs.SetTab(research_detail_page["researching_other_status"].transform);

                    if (detail.m_research_status == (int)RESEARCH_STATUS.RESEARCH_NO_NOT_ENOUGH_RESOURCE_AND_GEM)
                    {
                        research_detail_page["researching_other_status"]["normal_status"].active = false;
                        research_detail_page["researching_other_status"]["lack_res_status"].active = true;
                    }
                    else
                    {
                        research_detail_page["researching_other_status"]["lack_res_status"].active = false;
                        research_detail_page["researching_other_status"]["normal_status"].active = true;
                        research_detail_page["researching_other_status"]["normal_status"]["gem_info"].text = Util.LongValueToCommaString(detail.m_gem_cost);
                        DataUtil.SetBtnInnerInfo(research_detail_page["researching_other_status"]["normal_status"]["gem_info"].transform);
                    }

                    // Shows the time until the other tech's research ends. RefreshDetailTimeLeft
                    // then updates that text every second from m_detail_end_time.
                    research_detail_page["researching_other_status"]["researching_time_desc"].text =  Util.SecToDHMS(detail.m_end_time - TimerManager.GameTime());
                    m_detail_end_time = detail.m_end_time;
                    InvokeRepeating("RefreshDetailTimeLeft", 1, 1);

                    break;

                case (int)RESEARCH_STATUS.RESEARCH_LACK_OF_RESOURCES:

                    m_detail_page_status_tabs.SetTab(research_detail_page["lack_resources_status"].transform);

                    break;

                case (int)RESEARCH_STATUS.RESEARCH_MORE_HIGH_LEVEL_NEED:
                case (int)RESEARCH_STATUS.RESEARCH_2_HIGH_LEVEL_TECH_NEED:

                    m_detail_page_status_tabs.SetTab(research_detail_page["lack_rely_status"].transform);

                    break;
                
                case (int)RESEARCH_STATUS.RESEARCH_UPGRADING:
                    m_detail_page_status_tabs.SetTab(research_detail_page["research_upgrading_status_root"].transform);
                    // The upgrading panel gets its own once-a-second countdown bound to the
                    // research action.
                    SetUpgradingValue(detail);
                    break;

                default:
                    break;
            }

            // Each section title is paired with its list before the sections themselves are
            // chained vertically.
            UiUtil.SetWidgetUpDown(research_detail_page["require_info_root"]["require_title"].transform,
                research_detail_page["require_info_root"]["require_list_root"].transform, 0, true);
            UiUtil.SetWidgetUpDown(research_detail_page["reward_info_root"]["reward_title"].transform,
                research_detail_page["reward_info_root"]["reward_list_root"].transform, 0, true);

            // While upgrading, requirements are irrelevant, so the reward section attaches
            // directly under the description. Otherwise the order is description, requirements,
            // rewards.
            if (detail.m_research_status == (int)RESEARCH_STATUS.RESEARCH_UPGRADING)
            {
                research_detail_page["require_info_root"].active = false;

                UiUtil.SetWidgetUpDown(research_detail_page["detail_tech_info_root"].transform,
                    research_detail_page["reward_info_root"].transform, 10, true);
            }
            else
            {
                research_detail_page["require_info_root"].active = true;

                UiUtil.SetWidgetUpDown(research_detail_page["detail_tech_info_root"].transform,
                    research_detail_page["require_info_root"].transform, 10, true);
                UiUtil.SetWidgetUpDown(research_detail_page["require_info_root"].transform,
                    research_detail_page["reward_info_root"].transform, 0, true);
            }
            

            // Help info always goes last, under the reward section.
            UiUtil.SetWidgetUpDown(research_detail_page["reward_info_root"].transform,
                research_detail_page["help_info_root"].transform, 10, true);
        }

        bool repos = (bool)map["re_pos"];
        m_content_camera_view.UpdateView(repos);
    }

    void SetUpgradingValue(ResearchDetail detail)
    {
        // Looks up the action by id and research action type. SetConstructionTime then re-fetches
        // it by id alone, so m_action_detail must be set before that call.
        m_action_detail = ActionModel.GetActionDetail(detail.m_action_id, (int)Const.ACTION_ENUM.ACTION_RESEARCH);
        SetConstructionTime(m_ui_container["research_detail_page"]["research_upgrading_status_root"].transform);
        // Cancelling first keeps a single upgrading timer when the detail page is refreshed
        // repeatedly.
        CancelInvoke("UpdateResearchUpgradingTime");
        InvokeRepeating("UpdateResearchUpgradingTime", 1, 1);
    }

    // 如果科技已经过了完成时间则返回值为true
    bool SetConstructionTime(Transform root)
    {
        // The action is re-read on every call so that speed-ups or completions elsewhere show up;
        // an id of -1 means the action no longer exists.
        m_action_detail = ActionModel.GetActionDetail(m_action_detail.m_action_id);

        // This early return leaves the panel as drawn and reports completion, so the caller
        // reopens the detail page.
        if (m_action_detail.m_action_id == -1)
        {
            // 行为不存在
            return true;
        }
        bool is_time_out = false;
        // This path does not clamp the remaining time: zero or less marks a timeout, and the text
        // and bar below are still set for that last tick.
        long left_time = m_action_detail.m_time_end - TimerManager.GameTime();
        if (left_time <= 0)
        {
            is_time_out = true;
        }

        int free_instant_time = DataUtil.GetFreeInstantTime();
        // Same button rule as the list page: free when the time left fits the free window, help
        // for an unhelped, non-alliance-sourced action in an alliance, and speed-up otherwise.
        if (free_instant_time >= left_time)
        {
            m_ui_container[root]["speed_up_status_root"].active = false;
            m_ui_container[root]["free_status_root"].active = true;
            m_ui_container[root]["help_status_root"].active = false;
        }
        else
        {
            // 需要将help显示出来
            if (AllianceModel.HasJoin() && m_action_detail.m_total_can_help == 0 && m_action_detail.m_source_alliance_id == 0)
            {
                m_ui_container[root]["speed_up_status_root"].active = false;
                m_ui_container[root]["free_status_root"].active = false;
                m_ui_container[root]["help_status_root"].active = true;
            }
            else
            {
                m_ui_container[root]["speed_up_status_root"].active = true;
                m_ui_container[root]["free_status_root"].active = false;
                m_ui_container[root]["help_status_root"].active = false;
            }
        }

        m_ui_container[root]["span_time"]["time_desc"].text = Util.SecToDHMS(left_time);
        // Fraction done is 1 minus the remaining share; for example, a cost of 600 with 150 left
        // gives 1 - 0.25 = 0.75.
        m_ui_container[root]["span_time"]["progress_bar"].sliderValue = 1f - 1.0f * left_time / m_action_detail.m_time_cost;

        return is_time_out;
    }

    void UpdateResearchUpgradingTime()
    {
        // Polling stops once the upgrading panel is no longer the active status.
        if(!m_ui_container["research_detail_page"]["research_upgrading_status_root"].active)
        {
            CancelInvoke("UpdateResearchUpgradingTime");
            return;
        }
            

        // On completion or a missing action, the timer stops and the detail page for the same tech
        // is requested again with re_pos false.
        if (SetConstructionTime(m_ui_container["research_detail_page"]["research_upgrading_status_root"].transform))
        {
            CancelInvoke("UpdateResearchUpgradingTime");
            Hashtable table = new Hashtable();
            table.Add("re_pos", false);
            table.Add("tech_id", m_cur_tech_id);
            MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_open_research_detail"), table);
            return;
        }
    }

    public override IEnumerator view_close(Hashtable map)
    {
        // The collider returned by SetClickable(false) is re-enabled when one exists.
        BoxCollider max_box_collider = UiUtil.SetClickable(transform, false);
        if(max_box_collider != null)
        {
            max_box_collider.enabled = true;
        }
        // CancelInvoke with no name stops every pending Invoke on this behaviour, covering all
        // four countdowns.
        CancelInvoke();

        m_tech_tree_item_inst.Clear();

        if (m_last_tree_frame_tran != null)
        {
            // After DestroyImmediate, Unity's overloaded null check treats the stored reference as
            // null, so the next tree page loads a fresh root.
            GameObject.DestroyImmediate(m_last_tree_frame_tran.gameObject);
        }

        if (m_play_tween != null)
        {
            m_play_tween.Play(false);
        }

        ClearParam();

        yield break;
    }

    void view_back_btn(Hashtable map)
    {

    }

    void view_tree_back_btn(Hashtable map)
    {
        // Returns to the list page through the same action that view_open uses for the list.
        MsgManager.Broadcast(MsgHelper.Action("Research","action_research_list_page"), new Hashtable());
    }

    /// <summary>
    /// Selecting a category recycles the node items and destroys the current tree root, so
    /// SetResearchTreeDetail loads that category's prefab.
    /// </summary>
    void view__d_research_list_item(Hashtable hash_param)
    {
        m_tech_tree_item_inst.ReturnAllItem();
        if (m_last_tree_frame_tran != null)
        {
            GameObject.DestroyImmediate(m_last_tree_frame_tran.gameObject);
        }
        SetResearchTreeDetail(hash_param);
    }

    void view_refresh_tree_page(Hashtable hash_param)
    {
        // A refresh keeps the existing root and refills it in place.
        SetResearchTreeDetail(hash_param);
    }

    /// <summary>
    /// Maps a category to the id of the tech last operated in it. Each tree payload replaces this
    /// map.
    /// </summary>
    Dictionary<int, int> m_last_operate_tech_dic = new Dictionary<int, int>();

    void SetResearchTreeDetail(Hashtable hash_param)
    {
        m_page_tabs.SetTab(m_ui_container["research_tree_page"].transform);

        // The use-item root is hidden whenever a tree is shown.
        m_ui_container["tech_tree_use_item_root"].active = false;

        ResearchCategoryBrief type_brief = (ResearchCategoryBrief)hash_param["type_brief"];
        // The payload must carry "type_brief", "re_pos", "tech_list" and "last_operate_tech_dic".
        m_repos = (bool)hash_param["re_pos"];

        m_ui_container["tree_page_title_desc"].text = type_brief.m_desc;

        m_tech_list = (List<ResearchBrief>)hash_param["tech_list"];

        m_last_operate_tech_dic = (Dictionary<int, int>)hash_param["last_operate_tech_dic"];

		// A root is loaded only when none exists, either on first use or after a destroy.
		if (m_last_tree_frame_tran == null) {
			m_last_tree_frame_tran = LoadTechTreeRoot ((int)type_brief.m_category);
		} 

        // If the category has no loadable prefab, nothing is filled, but the camera view still
        // updates.
        if (m_last_tree_frame_tran != null)
        {
            FillTechTree(m_last_tree_frame_tran, m_tech_list, type_brief.m_category);
            
        }

        m_tech_tree_camera_view.UpdateView(m_repos);
    }

    Transform LoadTechTreeRoot(int category)
    {
        Transform scroll = m_ui_container["research_tree_page"]["tree_tab_root"]["tech_tree_scroll_view"].transform;
        // For example, category c loads the prefix plus Util.AddParam(c) plus "tech_tree_root". A
        // failed load returns null.
        string tech_tree_root_path = Util.AddParam(category) + "tech_tree_root";
        string tech_prefab_path = m_tech_prefab_path + tech_tree_root_path;
        GameObject go = ResourceManager.LoadInstantiate(tech_prefab_path);
        if (go == null)
        {
            return null;
        }
        else
        {
            // The instance takes the scroll view's layer and is reset to unit scale at the scroll
            // origin after reparenting.
            Util.SetLayer(go, scroll.gameObject.layer);
            m_ui_container[go].parent = scroll;
            m_ui_container[go].transform.localScale = Vector3.one;
            m_ui_container[go].transform.localPosition = Vector3.zero;
            return go.transform;
        }
    }

    void UpdateResearchingTechStatus()
    {
        // Stops when the researching node is gone or hidden.
        if (m_researching_tech == null || !m_ui_container[m_researching_tech].active)
        {
            CancelInvoke("UpdateResearchingTechStatus");
            return;
        }
        // Once game time reaches the research end, the plugin is asked to redraw the tree page
        // with an empty payload.
        if (TimerManager.GameTime() >= m_researching_tech_end_time)
        {
            CancelInvoke("UpdateResearchingTechStatus");
            MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_refresh_tree_page"), new Hashtable());
            return;
        }
    }

    /// <summary>
    /// 为每个科技类型填充对应的科技树
    /// </summary>
    void FillTechTree(Transform item_root, List<ResearchBrief> list, int research_category)
    {
        // Line names carry the tech indices they connect, and Util.GetParamList reads those
        // indices back. Per-node lines end in "line_item", and lines shared by several techs end
        // in "line_item_common".
        Dictionary<string, Transform> list_trans_dic = new Dictionary<string, Transform>();
        Dictionary<string, Transform> comm_trans_dic = new Dictionary<string, Transform>();
        Transform line_root = m_ui_container[item_root]["tech_tree_line_root"].transform;
        for (int i = 0; i < line_root.childCount; i++)
        {
            Transform line = line_root.GetChild(i);
            List<string> param_list = Util.GetParamList(line.name);

            bool self_return = false;
            // Any index at or beyond the list length hides the line and skips it; for example,
            // with 12 techs a line naming 5 and 14 is hidden.
            foreach (string tech_id in param_list)
            {
                // 如果参数比最大的科技数量多，说明不存在
                if (int.Parse(tech_id) >= list.Count)
                {
                    // 排除非当前科技类型树的螺线 例如 科技编号>20 的科技树
                    m_ui_container[line].active = false;
                    self_return = true;
                    break;
                }
            }
            if (self_return)
            {
                continue;
            }

            // "line_item_common" does not end with "line_item", so the two kinds never overlap.
            // Dictionary.Add throws if two lines share a name.
            if (line.name.EndsWith("line_item"))
            {
                list_trans_dic.Add(line.name, line);
            }
            else if (line.name.EndsWith("line_item_common"))
            {
                // Shared lines start locked, so the unlock value accumulated below begins from
                // false on every fill.
                m_ui_container[line]["unlock_status"].active = false;

                comm_trans_dic.Add(line.name, line);
            }
        }

        Hashtable table = new Hashtable();
        table.Add("item_root", item_root);
        table.Add("list", list);
        // Stopping by string name cancels a fill that was started by string and is still running,
        // so only one fill runs on the pooled items.
        StopCoroutine("InitTechTreeItem");
        StartCoroutine("InitTechTreeItem", table);
        
        for (int i = 0; i < list.Count; i++)
        {
            ResearchBrief rb = list[i];

            string line_item_key = Util.AddParam(i) + "line_item";
            if (list_trans_dic.ContainsKey(line_item_key))
            {
                // A per-node line is hidden for an invalid node. Otherwise it shows as unlocked
                // only when the node is unlocked and in normal status.
                if (rb.m_node_status == (int)RESEARCH_NODE_STATUS.RESEARCH_NODE_STATUS_INVALID)
                {
                    m_ui_container[item_root]["tech_tree_line_root"][line_item_key].active = false;
                }
                else
                {
                    bool is_unlock_line = rb.m_is_unlock && rb.m_node_status == (int)RESEARCH_NODE_STATUS.RESEARCH_NODE_STATUS_NORMAL;
                    m_ui_container[item_root]["tech_tree_line_root"][line_item_key]["unlock_status"].active = is_unlock_line;
                    m_ui_container[item_root]["tech_tree_line_root"][line_item_key]["lock_status"].active = !is_unlock_line;
                }
            }

            string line_id = Util.AddParam(i);
            // Only the first shared line whose name contains this index is updated; the break
            // skips any others.
            foreach (var key in comm_trans_dic.Keys)
            {
                if (key.Contains(line_id))
                {
                    if (rb.m_node_status == (int)RESEARCH_NODE_STATUS.RESEARCH_NODE_STATUS_INVALID)
                    {
                        // An invalid tech hides a shared line only when every tech named on the
                        // line is invalid.
                        if (CanCommonLineHide(list, key))
                        {
                            m_ui_container[comm_trans_dic[key]].active = false;
                        }
                    }
                    else
                    {
                        // The unlock state accumulates across the loop: a shared line that an
                        // earlier tech lit stays lit. For example, tech 3 unlocked lights it and a
                        // locked but normal tech 4 keeps it lit, but a tech 4 that is not normal
                        // turns it off.
                        bool is_unlock_line = (m_ui_container[comm_trans_dic[key]]["unlock_status"].active || rb.m_is_unlock) && rb.m_node_status == (int)RESEARCH_NODE_STATUS.RESEARCH_NODE_STATUS_NORMAL;
                        m_ui_container[comm_trans_dic[key]]["unlock_status"].active = is_unlock_line;
                        m_ui_container[comm_trans_dic[key]]["lock_status"].active = !is_unlock_line;
                    }
                    
                    break;
                }
            }
        }

        // 将其他项目隐藏
        for (int i = list.Count; i < 100; i++)
        {
            string tech_item_path = Util.AddParam(i) + "tech_item";
            if(m_ui_container[item_root][tech_item_path] != null)
            {
                m_ui_container[item_root][tech_item_path].active = false;
            }
            else
            {
                break;
            }
        }
            
        // 上次操作科技
        if (m_last_operate_tech_dic.ContainsKey(research_category))
        {
            ResearchBrief last_operate_research = ResearchModel.GetResearchBrief(m_last_operate_tech_dic[research_category]);
            m_ui_container[item_root]["last_operate_research_status"].active = true;
            m_ui_container[item_root]["last_operate_research_status"]["last_operate_research_desc"].text = 
                DocmData.GetEscLabel(STRING_DEF._18043_LATEST_UPDATE, last_operate_research.m_name);
        }
        else
        {
            m_ui_container[item_root]["last_operate_research_status"].active = false;
        }
    }

    void SetTechTypeItem(Transform cur_trans, int idx)
    {
        // For an index past the category list, the row is left as it is and only its shadow depth
        // is set.
        if (idx < m_tech_type_list.Count)
        {
            ResearchCategoryBrief tech_brief = m_tech_type_list[idx];

            // The category prefix makes each row findable by name, which the list page relies on
            // when it parents the selection frame.
            cur_trans.name = Util.AddParam(tech_brief.m_category) + cur_trans.name;

            m_ui_container[cur_trans].active = true;

			// Unlocked categories show the met tab with name and icon. Locked ones show the
			// not-met tab with the reason text and hide the arrow.
			if (tech_brief.m_can_research) {
			
				m_ui_container [cur_trans] ["requirements_not_meet_tab"].active = false;
				m_ui_container [cur_trans] ["requirements_meet_tab"] ["tech_type_meet_name_desc"].text = tech_brief.m_desc;
				m_ui_container [cur_trans] ["requirements_meet_tab"] ["tech_type_icon"].icon = tech_brief.m_icon_name;

			} else {
				m_ui_container [cur_trans] ["requirements_meet_tab"].active = false;
				m_ui_container [cur_trans] ["requirements_not_meet_tab"]["tech_type_meet_name_desc"].text = tech_brief.m_desc;
				m_ui_container [cur_trans] ["requirements_not_meet_tab"]["tech_type_not_meet_name_desc"].text =  tech_brief.m_not_meet_desc;
				m_ui_container [cur_trans] ["requirements_not_meet_tab"] ["tech_type_icon"].icon = tech_brief.m_icon_name;

				m_ui_container [cur_trans] ["arrow_sp"].active = false;

			}

        }

        // Shadow depth follows the row index.
        UiUtil.SetShadowItemDepth(m_ui_container[cur_trans]["bg"].transform, idx);
    }

    void RefreshDetailTimeLeft()
    {
        // Stops once the "researching other" panel is hidden.
        if (!m_ui_container["researching_other_status"].active)
        {
            CancelInvoke("RefreshDetailTimeLeft");
            return;
        }
        long left_time = m_detail_end_time - TimerManager.GameTime();

        // When the countdown ends, the end time resets to 0 and the detail page for the same tech
        // is requested again.
        if (left_time <= 0)
        {
            m_detail_end_time = 0;
            CancelInvoke("RefreshDetailTimeLeft");
            Hashtable table = new Hashtable();
            table.Add("re_pos", false);
            table.Add("tech_id", m_cur_tech_id);
            MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_open_research_detail"), table);
            return;
        }

        string training_time_left = Util.SecToDHMS(m_detail_end_time - TimerManager.GameTime());
        
        m_ui_container["researching_other_status"]["researching_time_desc"].text = training_time_left;

    }

    /// <summary>
    /// Scrolls the tree camera vertically to a tech's node. The node is found by the tech's index
    /// in the brief list, so that category's tree must already be loaded.
    /// </summary>
    public void PreviewResearchItem(int item_id)
    {
        int tech_type_idx = ResearchModel.GetResearchCategory(item_id);

        Transform tech_root = m_ui_container["tech_tree_scroll_view"].transform;

        CameraView look_camera_view = m_tech_tree_camera_view;

        int item_idx = ResearchModel.GetIndexInResearchBriefListByID(item_id);
        Transform tech_item = m_ui_container[tech_root][Util.AddParam(item_idx) + "tech_item"].transform;

        look_camera_view.LookAtVertical(tech_item);
    }
	// 一次初始化的数量如果过多会导致扔界面卡顿，需要分多次初始化
	public IEnumerator InitTechTreeItem(Hashtable hash_param)
	{
		// All pooled items are recycled first, because a fill rebuilds every node.
		m_tech_tree_item_inst.ReturnAllItem();
		Transform item_root = (Transform)hash_param["item_root"];
		List<ResearchBrief> list = (List<ResearchBrief>)hash_param["list"];
		for (int i = 0; i < list.Count; i++)
		{
			ResearchBrief rb = list[i];

			// Invalid nodes get no item and are skipped before the frame check, so an invalid node
			// at index 10, 20 and so on causes no yield.
			if (rb.m_node_status == (int)RESEARCH_NODE_STATUS.RESEARCH_NODE_STATUS_INVALID)
			{
				continue;
			}

			// With re_pos set, the coroutine waits a frame before building nodes 10, 20, 30 and so
			// on. For example, 35 valid nodes are built over 4 frames, and without re_pos they are
			// all built in one frame.
			if (i > 9 && i % 10 == 0 && m_repos)
			{
				yield return new WaitForEndOfFrame();
			}

			string item_name = Util.AddParam(i) + "tech_item";

			Transform item_tran = m_tech_tree_item_inst.AddItem();
			item_tran.parent = m_ui_container[item_root][item_name].transform;
			item_tran.localScale = Vector3.one;
			item_tran.localPosition = Vector3.zero;
			// The pooled item takes the view's layer after being reparented under the node.
			m_ui_container[item_tran].layer = m_ui_container[m_trans].layer;
            // Pooled items keep their last state, so all four status markers are cleared before
            // one is chosen.
            m_ui_container[item_tran]["full_level_status"].active = false;
            m_ui_container[item_tran]["can_upgrade_status"].active = false;
            m_ui_container[item_tran]["lock_status"].active = false;
            m_ui_container[item_tran]["researching_status"].active = false;
			if (rb.m_node_status == (int)RESEARCH_NODE_STATUS.RESEARCH_NODE_STATUS_NORMAL)
			{
                m_ui_container[item_tran]["normal_status"].SetTab();

                m_ui_container[item_tran]["normal_status"]["tech_name_desc"].text = rb.m_name;
                m_ui_container[item_tran]["normal_status"]["tech_icon"].icon = rb.m_icon_name;
                m_ui_container[item_tran]["normal_status"]["tech_level_desc"].text = "" + rb.m_level + "/" + rb.m_top_level;
                m_ui_container[item_tran]["normal_status"]["progress_bar"].sliderValue = rb.m_level * 1.0f / rb.m_top_level;

                IconCtrl.LoadIcon(m_ui_container[item_tran]["normal_status"]["bg_sp"].transform, 
                    DataUtil.GetIconName(ICON_TYPE.ICON_SMALL_TEXTURE, STRING_DEF._52_ICON_SMALL_TEXTURE_MINERAL_NORMAL), false);

				// Markers are chosen in order of precedence: full level, then locked, then
				// researching, then can upgrade.
				if (rb.m_level == rb.m_top_level)
				{
					// 满级图标
                    m_ui_container[item_tran]["full_level_status"].active = true;
                    IconCtrl.LoadIcon(m_ui_container[item_tran]["full_level_status"]["full_level_sp"].transform,
                        DataUtil.GetIconName(ICON_TYPE.ICON_SMALL_TEXTURE, STRING_DEF._51_ICON_SMALL_TEXTURE_RESEARCH_RESEARCHED), false);
				}
				else if (!rb.m_is_unlock)
				{
					// 未解锁感叹号
                    m_ui_container[item_tran]["lock_status"].active = true;
				}
				else if (rb.m_is_researching)
				{
					// 研究中动画
                    m_ui_container[item_tran]["researching_status"].active = true;
                    IconCtrl.LoadIcon(m_ui_container[item_tran]["researching_status"]["researching_sp"].transform,
                        DataUtil.GetIconName(ICON_TYPE.ICON_SMALL_TEXTURE, STRING_DEF._51_ICON_SMALL_TEXTURE_RESEARCH_RESEARCHED), false);

					// The researching node and its end time are recorded, and a single poll starts
					// to refresh the tree when the research ends.
					m_researching_tech = m_ui_container[item_tran].transform;
					m_researching_tech_end_time = rb.m_end_time;
                    m_researching_id = rb.m_id;
					CancelInvoke("UpdateResearchingTechStatus");
					InvokeRepeating("UpdateResearchingTechStatus", 1, 1);
				}
				else
				{
					// 可升级箭头
                    m_ui_container[item_tran]["can_upgrade_status"].active = true;
				}
			}
            else if (rb.m_node_status == (int)RESEARCH_NODE_STATUS.RESEARCH_NODE_STATUS_FACADE)
			{
                // Facade nodes show only the lock tab, with a gray background and a lock icon.
                m_ui_container[item_tran]["common_info_tab_group"]["lock_status"].SetTab();
                m_ui_container[item_tran]["common_info_tab_group"]["lock_status"]["tech_icon"].icon = 
                    DataUtil.GetIconName(ICON_TYPE.ICON_SMALL_TEXTURE, STRING_DEF._77_ICON_SMALL_TEXTURE_GRAY_BG);
                m_ui_container[item_tran]["common_info_tab_group"]["lock_status"]["lock_icon"].icon =
                    DataUtil.GetIconName(ICON_TYPE.ICON_SMALL_TEXTURE, STRING_DEF._78_ICON_SMALL_TEXTURE_LOCK);
                
			}

			// Locked and facade nodes get the lock mask; invalid nodes never reach this point.
			if (!rb.m_is_unlock || rb.m_node_status == (int)RESEARCH_NODE_STATUS.RESEARCH_NODE_STATUS_FACADE)
			{
				UiUtil.SetLockMask(m_ui_container[item_tran].transform);
			}
			else
			{
				UiUtil.SetUnLockMask(m_ui_container[item_tran].transform);
			}
		}
	}


    bool CanCommonLineHide(List<ResearchBrief> list, string common_line_name)
    {
        // Every index named in the line must refer to an invalid tech for the line to hide. A name
        // with no indices returns true.
        bool can_hide = true;
        List<string> id_str_list = Util.GetParamList(common_line_name);
        foreach (string str in id_str_list)
        {
            int id = int.Parse(str);
            // The indices were already checked against the list length in FillTechTree, and only
            // lines that passed that check are looked up here.
            ResearchBrief brief = list[id];
            can_hide = can_hide && (brief.m_node_status == (int)RESEARCH_NODE_STATUS.RESEARCH_NODE_STATUS_INVALID);
        }
        return can_hide;
    }
}

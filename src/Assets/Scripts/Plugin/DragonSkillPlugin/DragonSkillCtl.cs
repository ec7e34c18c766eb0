/*
 * Drives a skill-tree window with a dragon tab and a monster tab, for either the live skill data
 * (plan id 0) or a stored combat plan. Init links global messages to its actions: skill point
 * refresh, tab refresh, and update failures that reload the tree. action_open picks the plan,
 * loads both brief lists, chooses the starting tab and hands the packed parameters to RenderView.
 * m_cur_plan_id and m_skill_tree_tab are set by open and the tab actions and read by every later
 * action. They choose between HeroSkillModel and CombatModeModel and select which skill type to
 * query. Item, reset and help clicks open other windows by broadcast.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DragonSkillCtl : WindowBaseCtl
{
    /// <summary>
    /// Zero means no plan, so data comes from HeroSkillModel; any other value reads that plan from
    /// CombatModeModel.
    /// </summary>
    private int m_cur_plan_id = 0;
    /// <summary>
    /// Current tab, stored as the int value of HeroSkillModel.SkillType.
    /// </summary>
    private int m_skill_tree_tab = (int)HeroSkillModel.SkillType.DRAGON;

    /// <summary>
    /// Registers static message listeners. Both dragon and monster skill update failures route to
    /// the same action_refresh_skill_tree.
    /// </summary>
    new public static void Init()
    {
        MsgManager.AddListener(MsgHelper.Action("refresh", "hero_skill_point"), MsgHelper.Action("DragonSkill", "action_refresh_skill_point"), false);
        MsgManager.AddListener(MsgHelper.Action("refresh", "hero_skill_tree_tab"), MsgHelper.Action("DragonSkill", "action_refresh_skill_tree_tab"), false);

        MsgManager.AddListener(MsgHelper.Action("data", "action_svr_dragon_monster_skill_update_fail"), MsgHelper.Action("DragonSkill", "action_refresh_skill_tree"), false);
        MsgManager.AddListener(MsgHelper.Action("data", "action_svr_dragon_skill_update_fail"), MsgHelper.Action("DragonSkill", "action_refresh_skill_tree"), false);
    }

    IEnumerator action_init(Hashtable hash_param)
    {
        yield return StartCoroutine(base.action_init(hash_param));
    }

    public override IEnumerator action_open(Hashtable hash_param)
    {
        // Base open runs first. The plan id then defaults to DragonModel's current plan, and a
        // "plan_id" key in the parameters overrides it.
        yield return StartCoroutine(base.action_open(hash_param));

        m_cur_plan_id = DragonModel.GetDragonPlanId();
        if(hash_param.ContainsKey("plan_id"))
        {
            m_cur_plan_id = (int)hash_param["plan_id"];
        }

        List<HeroSkillBrief> dragon_skill_brief;
        List<HeroSkillBrief> monster_skill_brief;

        if(m_cur_plan_id == 0)
        {
            dragon_skill_brief = HeroSkillModel.GetDragonSkillBriefList();
            monster_skill_brief = HeroSkillModel.GetMonsterSkillBriefList();
        }
        else
        {
            dragon_skill_brief = CombatModeModel.GetDragonSkillBriefListByPlanId(m_cur_plan_id);
            monster_skill_brief = CombatModeModel.GetMonsterSkillBriefListByPlanId(m_cur_plan_id);
        }

        ClearParam(hash_param);

        // An explicit "tab_status" wins, and in that branch no "hero_skill_brief" is added here.
        // Otherwise the dragon tab is the default, and the monster tab is chosen only when the
        // dragon list yields no points and the monster list does. Only the first brief's
        // m_remain_point is checked. Example: dragon 0 and monster 3 selects MONSTER with the
        // monster list; both 0 keeps DRAGON.
        if(hash_param.ContainsKey("tab_status"))
        {
            m_skill_tree_tab = (int)hash_param["tab_status"];
        }
        else
        {
            m_skill_tree_tab = (int)HeroSkillModel.SkillType.DRAGON;

            AddParam(hash_param, "hero_skill_brief", dragon_skill_brief);
            bool has_dragon_point = false;
            if(dragon_skill_brief.Count > 0)
            {
                HeroSkillBrief brief = dragon_skill_brief[0];
                if(brief.m_remain_point > 0)
                {
                    m_skill_tree_tab = (int)HeroSkillModel.SkillType.DRAGON;
                    AddParam(hash_param, "hero_skill_brief", dragon_skill_brief);

                    has_dragon_point = true;
                }
            }

            if(!has_dragon_point && monster_skill_brief.Count > 0)
            {
                HeroSkillBrief brief = monster_skill_brief[0];
                if(brief.m_remain_point > 0)
                {
                    m_skill_tree_tab = (int)HeroSkillModel.SkillType.MONSTER;
                    AddParam(hash_param, "hero_skill_brief", monster_skill_brief);
                }
            }
        }

        // "tab_status" is always sent. Each remaining-point value is sent only when its list is
        // non-empty, because reading element 0 of an empty list would throw.
        AddParam(hash_param, "tab_status", m_skill_tree_tab);
        
        if(dragon_skill_brief.Count > 0)
        {
            AddParam(hash_param, "skill_remain_point", dragon_skill_brief[0].m_remain_point);
        }

        if(monster_skill_brief.Count > 0)
        {
            AddParam(hash_param, "monster_remain_point", monster_skill_brief[0].m_remain_point);
        }

        // "re_pos" is passed on only when the caller supplied it.
        if(hash_param.ContainsKey("re_pos"))
        {
            AddParam(hash_param, "re_pos", (bool)hash_param["re_pos"]);
        }

        AddParam(hash_param, "plan_id", m_cur_plan_id);
        RenderView(hash_param);
    }

    /// <summary>
    /// Closes this window by broadcasting to its own action_close, so closing follows the same path
    /// as any other close request.
    /// </summary>
    public IEnumerator action_skill_tree_back_btn(Hashtable hash_param)
    {
        MsgManager.Broadcast(MsgHelper.Action("DragonSkill", "action_close"), new Hashtable());
        yield break;
    }

    public override IEnumerator action_close(Hashtable hash_param)
    {
        yield return StartCoroutine(base.action_close(hash_param));

        RenderView(hash_param);
    }

    /// <summary>
    /// Re-broadcasts the current tab's button action to this plugin, which reloads that tab's list
    /// for the current plan. A tab value that is neither DRAGON nor MONSTER triggers nothing.
    /// </summary>
    IEnumerator action_refresh_skill_tree_tab(Hashtable hash_param)
    {
        if(m_skill_tree_tab == (int)HeroSkillModel.SkillType.DRAGON)
        {
            MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_skill_tab_btn"), null);
        }
        else if(m_skill_tree_tab == (int)HeroSkillModel.SkillType.MONSTER)
        {
            MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_monster_skill_tab_btn"), null);
        }

        yield break;
    }

    /// <summary>
    /// After a one-second wait it closes the HeroSkillAdd window, then reloads the current tab the
    /// same way action_refresh_skill_tree_tab does.
    /// </summary>
    IEnumerator action_refresh_skill_tree(Hashtable hash_param)
    {
        yield return new WaitForSeconds(1.0f);

        MsgManager.Broadcast(MsgHelper.Action("HeroSkillAdd", "action_close"), null);
        if(m_skill_tree_tab == (int)HeroSkillModel.SkillType.DRAGON)
        {
            MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_skill_tab_btn"), null);
        }
        else if(m_skill_tree_tab == (int)HeroSkillModel.SkillType.MONSTER)
        {
            MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_monster_skill_tab_btn"), null);
        }
    }

    /// <summary>
    /// Requires int "id", int "show_id" and bool "is_unlock"; a missing key makes the cast throw.
    /// Unlike the refresh actions, any tab other than DRAGON is queried as MONSTER here.
    /// </summary>
    IEnumerator action_refresh_skill_point(Hashtable hash_param)
    {
        int id = (int)hash_param["id"];
        int show_id = (int)hash_param["show_id"];
        HeroSkillBrief brief;
        if(m_skill_tree_tab == (int)HeroSkillModel.SkillType.DRAGON)
        {
            if(m_cur_plan_id == 0)
            {
                brief = HeroSkillModel.GetSkillBrief(id, show_id, (int)HeroSkillModel.SkillType.DRAGON, -1);
            }
            else
            {
                brief = CombatModeModel.GetPlanSkillBrief(m_cur_plan_id, id, show_id, (int)HeroSkillModel.SkillType.DRAGON, -1);
            }
        }
        else
        {
            if(m_cur_plan_id == 0)
            {
                brief = HeroSkillModel.GetSkillBrief(id, show_id, (int)HeroSkillModel.SkillType.MONSTER, -1);
            }
            else
            {
                brief = CombatModeModel.GetPlanSkillBrief(m_cur_plan_id, id, show_id, (int)HeroSkillModel.SkillType.MONSTER, -1);
            }
        }

        AddParam(hash_param, "hero_skill_brief", brief);
        bool is_unlock = (bool)hash_param["is_unlock"];
        AddParam(hash_param, "is_unlock", is_unlock);

        // Sends the tab as "type" alongside the single refreshed brief.
        AddParam(hash_param, "type", m_skill_tree_tab);

        RenderView(hash_param);
        yield break;
    }

    public IEnumerator action_close_btn(Hashtable hash_param)
    {
        RenderView(hash_param);
        yield break;
    }

    IEnumerator action_skill_tab_btn(Hashtable hash_param)
    {
        List<HeroSkillBrief> hero_skill_brief;
        if(m_cur_plan_id == 0)
        {
            hero_skill_brief = HeroSkillModel.GetDragonSkillBriefList();
        }
        else
        {
            hero_skill_brief = CombatModeModel.GetDragonSkillBriefListByPlanId(m_cur_plan_id);
        }

        // The tab is set before rendering, so later refresh, item and reset actions query the
        // dragon type.
        m_skill_tree_tab = (int)HeroSkillModel.SkillType.DRAGON;

        if(hash_param.ContainsKey("re_pos"))
        {
            bool re_pos = (bool)hash_param["re_pos"];
            AddParam(hash_param, "re_pos", re_pos);
        }

        AddParam(hash_param, "hero_skill_brief", hero_skill_brief);
        RenderView(hash_param);
        yield break;
    }

    IEnumerator action_monster_skill_tab_btn(Hashtable hash_param)
    {
        List<HeroSkillBrief> monster_skill_brief;
        if(m_cur_plan_id == 0)
        {
            monster_skill_brief = HeroSkillModel.GetMonsterSkillBriefList();
        }
        else
        {
            monster_skill_brief = CombatModeModel.GetMonsterSkillBriefListByPlanId(m_cur_plan_id);
        }

        // Switches the shared tab state to MONSTER for the same reason as the dragon tab button.
        m_skill_tree_tab = (int)HeroSkillModel.SkillType.MONSTER;

        if(hash_param.ContainsKey("re_pos"))
        {
            bool re_pos = (bool)hash_param["re_pos"];
            AddParam(hash_param, "re_pos", re_pos);
        }

        AddParam(hash_param, "hero_skill_brief", monster_skill_brief);
        RenderView(hash_param);
        yield break;
    }

    IEnumerator action__d_tech_item(Hashtable hash_param)
    {
        Transform button = (Transform)hash_param["button"];
        // The skill id is the first parameter encoded in the clicked button's name. int.Parse
        // throws if that part is not an integer.
        int item_id = int.Parse(Util.GetParamList(button.transform.name)[0]);
        HeroSkillDetail skill_detail = new HeroSkillDetail();

        if(m_skill_tree_tab == (int)HeroSkillModel.SkillType.DRAGON)
        {
            if(m_cur_plan_id == 0)
            {
                skill_detail = HeroSkillModel.GetDragonSkillDetail(item_id);
            }
            else
            {
                skill_detail = CombatModeModel.GetPlanDragonSkillDetail(m_cur_plan_id, item_id);
            }
        }
        else
        {
            if(m_cur_plan_id == 0)
            {
                skill_detail = HeroSkillModel.GetMonsterSkillDetail(item_id);
            }
            else
            {
                skill_detail = CombatModeModel.GetPlanMonsterSkillDetail(m_cur_plan_id, item_id);
            }
        }

        // HeroSkillAdd receives the tab, the looked-up detail and the plan id, so it works on the
        // same skill type and plan as this window.
        Hashtable hash_map = new Hashtable();
        hash_map.Add("skill_type", m_skill_tree_tab);
        hash_map.Add("skill_detail", skill_detail);
        hash_map.Add("plan_id", m_cur_plan_id);
        MsgManager.Broadcast(MsgHelper.Action("HeroSkillAdd", "action_open"), hash_map);

        yield break;
    }

    IEnumerator action_reset_skill_btn(Hashtable hash_param)
    {
        // HeroResetSkill receives the current tab and plan id, so the reset applies to the tree
        // being viewed.
        Hashtable hash_map = new Hashtable();
        hash_map.Add("skill_type", m_skill_tree_tab);
        hash_map.Add("plan_id", m_cur_plan_id);
        MsgManager.Broadcast(MsgHelper.Action("HeroResetSkill", "action_open"), hash_map);

        yield break;
    }

    IEnumerator action_help_btn(Hashtable hash_param)
    {
        // Opens the help window with the hero skills help source type.
        Hashtable hash_table = new Hashtable();
        hash_table.Add("src_type", (int)HELP_INFO_SRC_TYPE.HERO_SKILLS);
        MsgManager.Broadcast(MsgHelper.Action("HelpInfo", "action_open"), hash_table);
        yield break;
    }
}

/*
 * Drives a window that shows two skill trees, one for dragon skills and one for monster skills,
 * each inside its own vertically scrolling CameraView. view_init registers widgets and tabs once.
 * view_open reads the plan id, the remaining-point counts and the starting tab from its
 * parameters, then calls SetSkillTab or SetMonsterSkillTab. Those switch the tab, set the
 * connecting lines through SetHeroSkillTree and start the InitDragonSkillItem coroutine, which
 * instantiates and fills the item slots in batches. view_refresh_skill_point later redraws one
 * item and both point badges through SetDragonSkillItemValue. A plan id of 0 reads the player's
 * own data, and any other id reads that combat plan's data.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class DragonSkillView : WindowBaseView {
    
    /// <summary>
    /// Played forward on open and backward on close; view_close hides the root directly only when
    /// this is null.
    /// </summary>
    private UIPlayTween                 m_play_tween;
    private TabGroup                    m_dragon_skill_window_tab_group = new TabGroup();
    /// <summary>
    /// Holds the dragon and monster tree tabs; SetTab on one of them switches which tree is shown.
    /// </summary>
    private TabGroup                    m_hero_tree_tab = new TabGroup();
    private TabGroup                    m_page_tab_root = new TabGroup();
    /// <summary>
    /// 0 routes point queries to HeroSkillModel and the plain UserData getters; any other value
    /// routes them to the CombatModeModel and UserData plan variants for that id.
    /// </summary>
    private int                         m_plan_id;

    // 当前页签的类型
    // 1 怪兽
    // 2 英雄
    private int                           m_skill_tree_tab_status;
    /// <summary>
    /// Suffix appended to Util.AddParam(show_id) to build each slot's widget name under a tree
    /// root; every lookup of a skill slot in this class uses it.
    /// </summary>
    private string skill_tree_name = "tech_item";
    /// <summary>
    /// Scroll view of the dragon tree; UpdateView is called on it at the end of SetSkillTab.
    /// </summary>
    private CameraView            m_skill_tree_camera_view = new CameraView();
    private CameraView            m_monster_skill_tree_camera_view = new CameraView();

    /// <summary>
    /// Replaced by the brief list each time SetSkillTab receives one; the monster list below works
    /// the same way for SetMonsterSkillTab.
    /// </summary>
    private List<HeroSkillBrief>	    m_normal_skill_brief;
    private List<HeroSkillBrief>	    m_monster_skill_brief;

    /// <summary>
    /// Copied from the open parameters only to fill the badges; later badge updates read from the
    /// brief lists or UserData instead.
    /// </summary>
    private int m_skill_remain_point;
    private int m_monster_remain_point;


    public DragonSkillView()
    {

    }

    /// <summary>
    /// Widget names handed to m_ui_container.Prepare in view_init, before the init code looks them
    /// up by name.
    /// </summary>
    private static string[] needAddWidgetObj = new string[]
    {
        "hero_skill_tree_scroll_view",
        "hero_monster_skill_tree_scroll_view",
        "hero_skill_tree_tab",
        "hero_monster_skill_tree_tab",
        "hero_skill_root",
        "hero_monster_root",
        "hero_skill_tree_page"
    };

    /// <summary>
    /// Prefab instantiated into every empty skill slot by InitDragonSkillItem; view_close destroys
    /// objects with this root name.
    /// </summary>
    private string m_dragon_skill_use_item = "prefab/ui/ui_use_item/research_status_root";


    /// <summary>
    /// Runs once, before any view_open: it wires the tween to this window's own object, fills the
    /// tab groups and sets both tree scroll views to vertical.
    /// </summary>
    public override void view_init(Hashtable hash_param)
    {
        base.view_init(hash_param);
        m_ui_container.Prepare(needAddWidgetObj);
        m_play_tween = m_trans.GetComponent<UIPlayTween>();
        m_play_tween.tweenTarget = m_trans.gameObject;
        m_hero_tree_tab.AddTab(m_ui_container["hero_skill_tree_tab"].transform);
        m_hero_tree_tab.AddTab(m_ui_container["hero_monster_skill_tree_tab"].transform);
        m_page_tab_root.AddTab(m_ui_container["hero_skill_tree_page"].transform);
        m_skill_tree_camera_view.Init(m_ui_container["hero_skill_tree_scroll_view"].transform, CameraView.ScrollDirection.Vertical);
        m_monster_skill_tree_camera_view.Init(m_ui_container["hero_monster_skill_tree_scroll_view"].transform, CameraView.ScrollDirection.Vertical);
    }

    /// <summary>
    /// Requires an int under "plan_id". "skill_remain_point", "monster_remain_point", "tab_status",
    /// "re_pos" and "hero_skill_brief" are optional. The last two are only read by the tab setters
    /// this method calls.
    /// </summary>
    public override IEnumerator view_open(Hashtable hash_param)
    {
        UiUtil.SetClickable(m_trans, true);
        m_ui_container[m_trans].active = true;
        m_play_tween.Play(true);
        m_page_tab_root.SetTab(m_ui_container["hero_skill_tree_page"].transform);

        // An unboxing cast, so a missing key or a non-int value throws here.
        m_plan_id = (int)hash_param["plan_id"];

        // Example: skill_remain_point 3 shows the dragon badge with "3"; a value of 0 or below, or
        // no key at all, hides it.
        if (hash_param.ContainsKey("skill_remain_point"))
        {
            m_skill_remain_point = (int)hash_param["skill_remain_point"];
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

        // Without "tab_status" the field keeps the value from the previous open. On the very first
        // open it is still 0.
        if (hash_param.ContainsKey("tab_status"))
        {
            m_skill_tree_tab_status = (int)hash_param["tab_status"];
        }

        // Every value other than DRAGON goes to the monster tab, including the 0 of a first open
        // without "tab_status".
        if (m_skill_tree_tab_status == (int)HeroSkillModel.SkillType.DRAGON)
        {
            SetSkillTab(hash_param);
        }
        else
        {
            SetMonsterSkillTab(hash_param);
        }

        yield break;
    }

    /// <summary>
    /// Clears the instantiated research_status_root objects so those slots have no child again.
    /// InitDragonSkillItem then instantiates fresh ones on the next fill. After that the window
    /// tweens out, or is hidden if there is no tween.
    /// </summary>
    public override IEnumerator view_close(Hashtable hash_param)
    {
        List<Transform> tran_list = Util.GetAllTrans(m_ui_container["hero_skill_tree_tab_root"].transform, "research_status_root");

        for (var i = tran_list.Count - 1; i >= 0; i--)
        {
            // DestroyImmediate removes each object at once instead of at the end of the frame.
            Object.DestroyImmediate(tran_list[i].gameObject);
        }

        if (m_play_tween != null)
        {
            m_play_tween.Play(false);
        }
        else
        {
            m_ui_container[m_trans].active = false;
        }
        // Stops any Invoke still scheduled on this component so nothing fires after the window
        // closes.
        CancelInvoke();
        yield break;
    }

    /// <summary>
    /// Switches to the dragon tree and marks the current tab as DRAGON. It then fills the tree from
    /// the optional "hero_skill_brief" list, updates the point label and badge, toggles the reset
    /// button and refreshes the scroll view.
    /// </summary>
    private void SetSkillTab(Hashtable hash_param)
    {
        ButtonGroupGameobject btn_skill_group = m_ui_container["hero_skill_tab_group"].transform.GetComponent<ButtonGroupGameobject>();
        m_hero_tree_tab.SetTab(m_ui_container["hero_skill_tree_tab"].transform);
        btn_skill_group.ClickOnObject(m_ui_container["skill_tab_btn"].transform);
        m_skill_tree_tab_status = (int)HeroSkillModel.SkillType.DRAGON;

        // Defaults to true unless the caller passes "re_pos"; it is forwarded as the first
        // argument of UpdateView.
        bool re_pos = true;

        if (hash_param.ContainsKey("re_pos"))
        {
            re_pos = (bool)hash_param["re_pos"];
        }

        // Without a brief list only the tab and button state change. The tree, label, badge and
        // scroll view keep their previous content.
        if (!hash_param.ContainsKey("hero_skill_brief"))
        {
            return;
        }
        
        m_normal_skill_brief = (List<HeroSkillBrief>)hash_param["hero_skill_brief"];
        
        Transform skill_tree_item_root = m_ui_container["hero_skill_tree_scroll_view"].transform;
        SetHeroSkillTree(m_normal_skill_brief, skill_tree_item_root);

        // Only the first brief's m_remain_point drives the label and badge. An empty list shows
        // "0" and hides the badge.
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
        
        // The consumed count decides only whether the reset button is visible.
        int consume_point;
        if (m_plan_id == 0)
        {           
            consume_point = HeroSkillModel.GetDragonConsumedSkillPoint();
        }
        else 
        {
            consume_point = CombatModeModel.GetPlanDragonConsumedSkillPoint(m_plan_id);
        }
        // Example: 0 spent points hides reset_skill_btn, and 5 spent points shows it.
        if (0 == consume_point)
        {
            m_ui_container[skill_tree_item_root]["reset_skill_btn"].active = false;
        }
        else 
        {
            m_ui_container[skill_tree_item_root]["reset_skill_btn"].active = true;
        }
        m_skill_tree_camera_view.UpdateView(re_pos, false, true);
    }

    /// <summary>
    /// Mirror of SetSkillTab for the monster tree. It uses the monster tab, button, scroll view and
    /// badge, sets the status to MONSTER and reads the monster consumed-point getters.
    /// </summary>
    private void SetMonsterSkillTab(Hashtable hash_param)
    {
        ButtonGroupGameobject btn_skill_group = m_ui_container["hero_skill_tab_group"].transform.GetComponent<ButtonGroupGameobject>();
        m_hero_tree_tab.SetTab(m_ui_container["hero_monster_skill_tree_tab"].transform);
        btn_skill_group.ClickOnObject(m_ui_container["monster_skill_tab_btn"].transform);
        m_skill_tree_tab_status = (int)HeroSkillModel.SkillType.MONSTER;

        bool re_pos = true;

        if (hash_param.ContainsKey("re_pos"))
        {
            re_pos = (bool)hash_param["re_pos"];
        }

        if (!hash_param.ContainsKey("hero_skill_brief"))
        {
            return;
        }
        m_monster_skill_brief = (List<HeroSkillBrief>)hash_param["hero_skill_brief"];

        Transform monster_skill_tree_item_root = m_ui_container["hero_monster_skill_tree_scroll_view"].transform;
        SetHeroSkillTree(m_monster_skill_brief, monster_skill_tree_item_root);

        // The label and badge are decided in two separate checks on the same list. An empty list
        // gives "0" and a hidden monster badge.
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

        int consume_point;
        if (m_plan_id == 0)
        {
            consume_point = HeroSkillModel.GetMonsterConsumedSkillPoint();
        }
        else
        {
            consume_point = CombatModeModel.GetPlanMonsterConsumedSkillPoint(m_plan_id);
        }
        if (0 == consume_point)
        {
            m_ui_container[monster_skill_tree_item_root]["reset_skill_btn"].active = false;
        }
        else
        {
            m_ui_container[monster_skill_tree_item_root]["reset_skill_btn"].active = true;
        }
        // Refreshes only the monster scroll view; the dragon view is left as it is.
        m_monster_skill_tree_camera_view.UpdateView(re_pos, false, true);
    }

    public void view_close_btn(Hashtable hash_param)
    {
    }

    /// <summary>
    /// Tab button handlers; they forward the button's parameter table, so "re_pos" and
    /// "hero_skill_brief" come from whoever raised the click.
    /// </summary>
    IEnumerator view_skill_tab_btn(Hashtable hash_param)
    {
        SetSkillTab(hash_param);
        yield break;
    }

    IEnumerator view_monster_skill_tab_btn(Hashtable hash_param)
    {
        SetMonsterSkillTab(hash_param);
        yield break;
    }

    /// <summary>
    /// Needs "hero_skill_brief" (a single brief, not a list), "is_unlock" and "type". The tree is
    /// picked from the current tab status, not from "type". Points are re-read from UserData, so
    /// both badges reflect current data whichever tab is open. With is_unlock the item is redrawn
    /// after one second with a sound and an effect; otherwise it is redrawn at once.
    /// </summary>
    IEnumerator view_refresh_skill_point(Hashtable hash_param)
    {
        HeroSkillBrief hero_skill_brief = (HeroSkillBrief)hash_param["hero_skill_brief"];
        bool is_need_anim = (bool)hash_param["is_unlock"];
        // Chooses which pool the point label shows, independently of the open tab. A value
        // matching neither DRAGON nor MONSTER leaves the label at 0.
        int type = (int)hash_param["type"];

        Transform item_root;

        if (m_skill_tree_tab_status == (int)HeroSkillModel.SkillType.DRAGON)
        {           
            int consume_point;
            if (m_plan_id == 0)
            {
                consume_point = HeroSkillModel.GetDragonConsumedSkillPoint();
            }
            else
            {
                consume_point = CombatModeModel.GetPlanDragonConsumedSkillPoint(m_plan_id);
            }
            item_root = m_ui_container["hero_skill_tree_scroll_view"].transform;
            // Same rule as in the tab setters: the reset button shows only when the consumed count
            // is not 0.
            m_ui_container[item_root]["reset_skill_btn"].active = !(0 == consume_point);
        } 
        else 
        {
            int consume_point;
            if (m_plan_id == 0)
            {
                consume_point = HeroSkillModel.GetMonsterConsumedSkillPoint();
            }
            else
            {
                consume_point = CombatModeModel.GetPlanMonsterConsumedSkillPoint(m_plan_id);
            }
            item_root = m_ui_container["hero_monster_skill_tree_scroll_view"].transform;
            m_ui_container[item_root]["reset_skill_btn"].active = !(0 == consume_point);
        }
        Dictionary<string, Transform> line_item_tran_dic = new Dictionary<string, Transform>();
        Dictionary<string, Transform> common_line_item_tran_dic = new Dictionary<string, Transform>();
        Transform line_root = m_ui_container[item_root]["line_wall_tech_tree_sp_root"].transform;
        // A name ending in "line_item_common" does not end in "line_item", so each child goes into
        // at most one map. Children with other names are skipped.
        for (int i = 0; i < line_root.childCount; i++)
        {
            Transform child = line_root.GetChild(i);
            if (child.name.EndsWith("line_item"))
            {
                line_item_tran_dic.Add(child.name, transform);
            }
            else if (child.name.EndsWith("line_item_common"))
            {
                common_line_item_tran_dic.Add(child.name, transform);
            }
        }
        // Same slot name the tab setters build, so this finds the slot InitDragonSkillItem filled
        // for this show id.
        string temp_str = Util.AddParam(hero_skill_brief.m_show_id) + skill_tree_name;

        Transform trans = m_ui_container[item_root][temp_str].transform;

        int dragon_point = UserData.GetDragonRemainPoint();
        int monster_point = UserData.GetMonsterRemainPoint();
        if (m_plan_id == 0)
        {
            dragon_point = UserData.GetDragonRemainPoint();
            monster_point = UserData.GetMonsterRemainPoint();
        }
        else
        {
            dragon_point = UserData.GetPlanDragonRemainPoint(m_plan_id);
            monster_point = UserData.GetPlanMonsterRemainPoint(m_plan_id);
        }

        int point = 0;
        if (type == (int)HeroSkillModel.SkillType.DRAGON)
        {
            point = dragon_point;
        }
        else if (type == (int)HeroSkillModel.SkillType.MONSTER)
        {
            point = monster_point;
        }

        m_ui_container["skill_point_desc"].text = DocmData.GetEscLabel(47077, point.ToString());

        // Both badges are updated here, not just the one for the open tab.
        if (dragon_point > 0)
        {
            m_ui_container["hero_skill_root"].active = true;
            m_ui_container["hero_skill_root"]["num_lb"].text = dragon_point.ToString();
        }
        else
        {
            m_ui_container["hero_skill_root"].active = false;
        }

        if (monster_point > 0)
        {
            m_ui_container["hero_monster_root"].active = true;
            m_ui_container["hero_monster_root"]["num_lb"].text = monster_point.ToString();
        }
        else
        {
            m_ui_container["hero_monster_root"].active = false;
        }

        if (is_need_anim)
        {
            yield return new WaitForSeconds(1f);

            // The slot may still be empty while InitDragonSkillItem is working through its
            // batches. One extra frame is waited so SetDragonSkillItemValue finds the prefab child
            // it indexes into.
            if (m_ui_container[trans].transform.childCount == 0)
            {
                yield return new WaitForEndOfFrame();
            }
            
            SetDragonSkillItemValue(hero_skill_brief, item_root, line_item_tran_dic, common_line_item_tran_dic);
            MusicManager.Play(Enum_Music.Unlock_Skill.ToString(), false, 1f, false);
            // The effect loads under research_status_root/anim_root of the slot, which
            // SetDragonSkillItemValue has just hidden; the next line shows it again.
            ResourceManager.LoadAnimation(m_ui_container[trans]["research_status_root"]["anim_root"].transform, "animation/HeroSkill_effect01", null);
            m_ui_container[trans]["research_status_root"]["anim_root"].active = true;
        }
        else
        {
            if (m_ui_container[trans].transform.childCount == 0)
            {
                yield return new WaitForEndOfFrame();
            }
            SetDragonSkillItemValue(hero_skill_brief, item_root, line_item_tran_dic, common_line_item_tran_dic);
            m_ui_container[trans]["research_status_root"]["anim_root"].active = false;
        }
    }


    /// <summary>
    /// Sets the connecting lines for every brief, then hides lines that point past the end of the
    /// list. Finally it starts InitDragonSkillItem to fill the item slots.
    /// </summary>
    private void SetHeroSkillTree(List<HeroSkillBrief> skill_brief_list, Transform item_root)
    {
        Dictionary<string, Transform> line_item_tran_dic = new Dictionary<string, Transform>();
        Dictionary<string, Transform> common_line_item_tran_dic = new Dictionary<string, Transform>();
        Transform line_root = m_ui_container[item_root]["line_wall_tech_tree_sp_root"].transform;
        for (int i = 0; i < line_root.childCount; i++)
        {
            Transform child = line_root.GetChild(i);
            if (child.name.EndsWith("line_item"))
            {
                line_item_tran_dic.Add(child.name, transform);
            }
            else if (child.name.EndsWith("line_item_common"))
            {
                common_line_item_tran_dic.Add(child.name, transform);
            }
        }

        for (int i = 0; i < skill_brief_list.Count; i++)
        {
            SetSkillTreeItemValue(skill_brief_list[i], item_root, line_item_tran_dic, common_line_item_tran_dic);
        }

        foreach (var key_value in line_item_tran_dic)
        {
            // The first parameter in the line's name is parsed as an int index; a non-numeric name
            // throws a FormatException. Example: with 4 briefs, an index of 4 or more hides the
            // line.
            int index =int.Parse(Util.GetParamList(key_value.Key)[0]);
            if (index >= skill_brief_list.Count)
            {
                m_ui_container[item_root]["line_wall_tech_tree_sp_root"][key_value.Key].active = false;
            }
        }

        foreach (var key_value in common_line_item_tran_dic)
        {
            List<string> arr = Util.GetParamList(key_value.Key);

            bool need_handle = true;

            // A common line is hidden only when every index in its name is out of range. Example:
            // indices 2 and 5 with 4 briefs keep it visible, because 2 is still in range; with 2
            // briefs both are out and it is hidden.
            foreach (var index in arr)
            {
                need_handle = need_handle && (int.Parse(index) >= skill_brief_list.Count);
            }

            if (need_handle)
            {
                m_ui_container[item_root]["line_wall_tech_tree_sp_root"][key_value.Key].active = false;
            }
        }

        Hashtable param = new Hashtable();
        param.Add("skill_brief_list", skill_brief_list);
        param.Add("item_root", item_root);
        // Started by name, so it can also be stopped by name. The coroutine runs synchronously up
        // to its first yield before this method returns.
        StartCoroutine("InitDragonSkillItem", param);
    }

    /// <summary>
    /// Sets only the connecting lines for one brief and returns its slot transform;
    /// SetHeroSkillTree ignores the result. A status of FULL_LEVEL or AVAILABLE counts as unlocked,
    /// and every other status as locked.
    /// </summary>
    private Transform SetSkillTreeItemValue(HeroSkillBrief skill_brief, Transform item_root, Dictionary<string, Transform> line_item_tran_dic, Dictionary<string, Transform> common_line_item_tran_dic)
    {
        string temp_str = string.Empty;
        int show_id = skill_brief.m_show_id;
        temp_str = Util.AddParam(show_id) + skill_tree_name;
        Transform trans = m_ui_container[item_root][temp_str].transform;

        bool is_unlock = true;
        if (skill_brief.m_status == (int)DRAGON_SKILL_STATUS.FULL_LEVEL)
        {

        }
        else if (skill_brief.m_status == (int)DRAGON_SKILL_STATUS.AVAILABLE)
        {
        }
        else
        {
            is_unlock = false;
        }

        string item_name = Util.AddParam(show_id) + "line_item";

        if (line_item_tran_dic.ContainsKey(item_name))
        {
            m_ui_container[item_root]["line_wall_tech_tree_sp_root"][item_name]["unlock_status"].active = is_unlock;
            m_ui_container[item_root]["line_wall_tech_tree_sp_root"][item_name]["lock_status"].active = !is_unlock;
        }
        string common_name = Util.AddParam(show_id);

        // Matching is by substring, and the break means only the first common line in dictionary
        // enumeration order that contains the encoded id is updated.
        foreach (var key in common_line_item_tran_dic.Keys)
        {
            if (key.Contains(common_name))
            {
                m_ui_container[item_root]["line_wall_tech_tree_sp_root"][key]["unlock_status"].active = is_unlock;
                m_ui_container[item_root]["line_wall_tech_tree_sp_root"][key]["lock_status"].active = !is_unlock;
                break;
            }
        }
        return trans;
    }

    /// <summary>
    /// Expects "skill_brief_list" and "item_root". For each brief it instantiates the item prefab
    /// into its slot if the slot is empty, then writes name, level, progress, icon and status
    /// widgets and applies the lock mask. Slots whose index is past the list are hidden, and the
    /// reset button is laid out last.
    /// </summary>
    public IEnumerator InitDragonSkillItem(Hashtable hash_param)
    {
        List<HeroSkillBrief> skill_brief_list = (List<HeroSkillBrief>)hash_param["skill_brief_list"];
        Transform item_root = (Transform)hash_param["item_root"];
        int instant_num = 0;

        for (int i = 0; i < skill_brief_list.Count; i++)
        {
            HeroSkillBrief skill_brief = skill_brief_list[i];
            string temp_str = string.Empty;
            int show_id = skill_brief.m_show_id;
            temp_str = Util.AddParam(show_id) + skill_tree_name;

            Transform trans = m_ui_container[item_root][temp_str].transform;
            if (trans.childCount == 0)
            {
                GameObject skill_obj = ResourceManager.LoadInstantiate(m_dragon_skill_use_item);
                // The new instance is parented under the slot and set to unit scale, zero offset
                // and the slot's layer, so it renders where the slot is.
                skill_obj.transform.parent = trans;
                skill_obj.transform.localScale = Vector3.one;
                skill_obj.transform.localPosition = Vector3.zero;
                Transform cur_tran = skill_obj.transform;
                m_ui_container[trans][cur_tran.name].layer = m_ui_container[trans].layer;
                instant_num++;
            }

            // The counter rises only on instantiation and yields every ten. Example: 25 empty
            // slots are filled across three frames, and slots that already had a child cost no
            // frame.
            if (instant_num > 9)
            {
                instant_num = 0;
                yield return new WaitForEndOfFrame();
            }
            
            // Release builds show the plain name, while other builds prefix the skill id, e.g.
            // "id:name".
            if (Const.IS_RELEASE)
            {
                m_ui_container[trans]["tech_name_desc"].text = skill_brief.m_name;
            }
            else
            {
                m_ui_container[trans]["tech_name_desc"].text = skill_brief.m_id + ":" + skill_brief.m_name;
            }
            m_ui_container[trans]["tech_level_desc"].text = DocmData.GetEscLabel(8, skill_brief.m_cur_point + "&" + skill_brief.m_top_point);
            // Multiplying by 1.0f forces float division. Example: 3 of 5 points gives 0.6, where
            // integer division would give 0.
            m_ui_container[trans]["progress_bar"].sliderValue = skill_brief.m_cur_point * 1.0f / skill_brief.m_top_point;

            m_ui_container[trans]["tech_icon"].icon = skill_brief.m_icon_name;

            m_ui_container[trans]["researching_status"].active = false;
            bool is_unlock = true;
            if (skill_brief.m_status == (int)DRAGON_SKILL_STATUS.FULL_LEVEL)
            {
                m_ui_container[trans]["full_level_status"].active = true;
                m_ui_container[trans]["can_upgrade_status"].active = false;
                m_ui_container[trans]["lock_status"].active = false;
                IconCtrl.LoadIcon(m_ui_container[trans]["full_level_status"]["full_level_sp"].transform, DataUtil.GetIconName(ICON_TYPE.ICON_SMALL_TEXTURE, (int)ICON_SMALL_TEXTURE_ID.RESEARCH_LEVEL_MAX), false);
            }
            else if (skill_brief.m_status == (int)DRAGON_SKILL_STATUS.AVAILABLE)
            {
                m_ui_container[trans]["can_upgrade_status"].active = true;
                m_ui_container[trans]["full_level_status"].active = false;
                m_ui_container[trans]["lock_status"].active = false;
            }
            else
            {
                is_unlock = false;
                m_ui_container[trans]["lock_status"].active = true;
                m_ui_container[trans]["full_level_status"].active = false;
                m_ui_container[trans]["can_upgrade_status"].active = false;
            }
            m_ui_container[trans]["anim_root"].active = false;
            IconCtrl.LoadIcon(m_ui_container[trans]["bg_sp"].transform, DataUtil.GetIconName(ICON_TYPE.ICON_SMALL_TEXTURE, (int)ICON_SMALL_TEXTURE_ID.RESEARCH_INFO_BG), false);

            // Reads the lock_status state set just above, so the mask always matches the chosen
            // status branch.
            if (m_ui_container[trans]["lock_status"].selfActive == true)
            {
                UiUtil.SetLockMask(m_ui_container[trans].transform);
            }
            else 
            {
                UiUtil.SetUnLockMask(m_ui_container[trans].transform);
            }
        }
        
        Transform tech_item_root = m_ui_container[item_root]["tech_item_root"].transform;
        // The first parameter of each child name is read as the skill's index, and indices at or
        // past the list length are hidden. Example: a list of 6 hides children whose index is 6 or
        // more.
        for (int i = 0; i < tech_item_root.childCount; i++)
        {
            Transform cur_item_tran = tech_item_root.GetChild(i);
            if (cur_item_tran != null)
            {
                var tech_id = int.Parse(Util.GetParamList(cur_item_tran.name)[0]);
                if (tech_id >= skill_brief_list.Count)
                {
                    m_ui_container[cur_item_tran].active = false;
                }
            }
        }
        
        // Runs after the hiding above, so the reset button is placed against tech_item_root with
        // only the visible items, using a spacing of 10.
        UiUtil.SetWidgetUpDown(m_ui_container[item_root]["tech_item_root"].transform, m_ui_container[item_root]["reset_skill_btn"].transform, 10f, true);
        yield break;
    }

    /// <summary>
    /// Redraws one already-instantiated slot and its connecting lines; it does not instantiate, so
    /// the slot must already hold its prefab child. Unlike InitDragonSkillItem it hides the effect
    /// under research_status_root, which view_refresh_skill_point turns back on when animating.
    /// </summary>
    public Transform SetDragonSkillItemValue(HeroSkillBrief skill_brief, Transform item_root, Dictionary<string, Transform> line_item_tran_dic, Dictionary<string, Transform> common_line_item_tran_dic)
    {
        string temp_str = string.Empty;
        int show_id = skill_brief.m_show_id;
        temp_str = Util.AddParam(show_id) + skill_tree_name;
        Transform trans = m_ui_container[item_root][temp_str].transform;

        if (Const.IS_RELEASE)
        {
            m_ui_container[trans]["tech_name_desc"].text = skill_brief.m_name;
        }
        else
        {
            m_ui_container[trans]["tech_name_desc"].text = skill_brief.m_id + ":" + skill_brief.m_name;
        }
        m_ui_container[trans]["tech_level_desc"].text = DocmData.GetEscLabel(8, skill_brief.m_cur_point + "&" + skill_brief.m_top_point);
        m_ui_container[trans]["progress_bar"].sliderValue = skill_brief.m_cur_point * 1.0f / skill_brief.m_top_point;

        m_ui_container[trans]["tech_icon"].icon = skill_brief.m_icon_name;

        m_ui_container[trans]["researching_status"].active = false;
        bool is_unlock = true;
        if (skill_brief.m_status == (int)DRAGON_SKILL_STATUS.FULL_LEVEL)
        {
            m_ui_container[trans]["full_level_status"].active = true;
            m_ui_container[trans]["can_upgrade_status"].active = false;
            m_ui_container[trans]["lock_status"].active = false;
            IconCtrl.LoadIcon(m_ui_container[trans]["full_level_status"]["full_level_sp"].transform, DataUtil.GetIconName(ICON_TYPE.ICON_SMALL_TEXTURE, (int)ICON_SMALL_TEXTURE_ID.RESEARCH_LEVEL_MAX), false);
        }
        else if (skill_brief.m_status == (int)DRAGON_SKILL_STATUS.AVAILABLE)
        {
            m_ui_container[trans]["can_upgrade_status"].active = true;
            m_ui_container[trans]["full_level_status"].active = false;
            m_ui_container[trans]["lock_status"].active = false;
        }
        else
        {
            is_unlock = false;
            m_ui_container[trans]["lock_status"].active = true;
            m_ui_container[trans]["full_level_status"].active = false;
            m_ui_container[trans]["can_upgrade_status"].active = false;
        }
        // Hidden here so a redraw without animation never leaves an old effect showing.
        m_ui_container[trans]["research_status_root"]["anim_root"].active = false;
        IconCtrl.LoadIcon(m_ui_container[trans]["bg_sp"].transform, DataUtil.GetIconName(ICON_TYPE.ICON_SMALL_TEXTURE, (int)ICON_SMALL_TEXTURE_ID.RESEARCH_INFO_BG), false);

        if (m_ui_container[trans]["lock_status"].selfActive == true)
        {
            UiUtil.SetLockMask(m_ui_container[trans].transform);
        }
        else
        {
            UiUtil.SetUnLockMask(m_ui_container[trans].transform);
        }

        string item_name = Util.AddParam(show_id) + "line_item";

        if (line_item_tran_dic.ContainsKey(item_name))
        {
            m_ui_container[item_root]["line_wall_tech_tree_sp_root"][item_name]["unlock_status"].active = is_unlock;
            m_ui_container[item_root]["line_wall_tech_tree_sp_root"][item_name]["lock_status"].active = !is_unlock;
        }
        // Same substring-and-first-match rule as in SetSkillTreeItemValue.
        string common_name = Util.AddParam(show_id);

        foreach (var key in common_line_item_tran_dic.Keys)
        {
            if (key.Contains(common_name))
            {
                m_ui_container[item_root]["line_wall_tech_tree_sp_root"][key]["unlock_status"].active = is_unlock;
                m_ui_container[item_root]["line_wall_tech_tree_sp_root"][key]["lock_status"].active = !is_unlock;
                break;
            }
        }
        return trans;
    }
}

/*
 * Drives the hero window by running action_ coroutines that the message system routes to it by
 * name. The shown dragon's detail, its equip list, the plan detail, the current plan id and the
 * skill tab are held in fields that all handlers share. Page handlers reload these from the
 * models, put them into hash_param through AddParam and call RenderView. Button handlers broadcast
 * open messages to other plugins. The revive and plan-switch handlers wait on
 * NetProtocol.SyncRequest and, on success, refresh the fields and broadcast action_hero_page
 * again.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class HeroCtl : WindowBaseCtl
{
    /// <summary>
    /// Holds the current page as an int cast from WINDOW_STATUS. action_open resets it to hero_page
    /// unless the caller passes "status", and action_hero_skill_tree_page sets it directly.
    /// </summary>
    private int m_status = 0; 
    /// <summary>
    /// A value of 0 means skills are read from HeroSkillModel. Any other value makes the skill
    /// handlers query CombatModeModel for that plan. The field is set from DragonModel on open,
    /// from a "plan_id" open parameter, or after a confirmed plan switch.
    /// </summary>
    private int m_cur_plan_id = 0;	

	/// <summary>
	/// Set only when the skill tree was opened with an explicit "plan_id". In that case the skill
	/// tree back button closes the whole window instead of returning to the hero page.
	/// </summary>
	private bool m_tree_window_close = false;
	/// <summary>
	/// Filled by action_hero_page and read by both revive handlers, which pass it to the revive
	/// request.
	/// </summary>
	private Item m_item;
	
	/// <summary>
	/// May hold another player's dragon when action_open receives "hero_detail". Handlers that
	/// equip items or refresh status compare its m_user_id with the local user first.
	/// </summary>
	private DragonDetail m_dragon_detail = new DragonDetail();	
	/// <summary>
	/// Built from m_dragon_detail by DragonModel.GetDragonEquipList and indexed by slot position
	/// minus one in action__d_equipment_item.
	/// </summary>
	private List<DragonEquip> m_dragon_equip_list = new List<DragonEquip>();
	private DragonPlanDetail m_dragon_plan_detail = new DragonPlanDetail();
	/// <summary>
	/// Selects the dragon or the monster skill list; the tech item and reset handlers read it to
	/// decide which skill set they act on.
	/// </summary>
	private int m_skill_tree_tab = (int)HeroSkillModel.SkillType.DRAGON;
	/// <summary>
	/// A value of -1 means no switch is pending. action__d_plan_list_item stores the chosen plan
	/// here so that action_confirm_switch_hero_plan can read it, either straight away or from a
	/// dialog callback.
	/// </summary>
	private int m_switch_plan_id = -1;
	        /*
        * Init by event
        */
    public static void Init()
    {
        // Static registration, run once from outside the instance: each of the five listeners maps
        // a global refresh, system or data event to a handler of the "Hero" plugin, so model
        // changes re-render this window while it exists.
        MsgManager.AddListener(MsgHelper.Action("refresh", "hero_name_changed"),
            MsgHelper.Action("Hero", "action_refresh_hero_name"));
        MsgManager.AddListener(MsgHelper.Action("refresh", "hero_icon_changed"),
            MsgHelper.Action("Hero", "action_refresh_hero_icon"));
		MsgManager.AddListener(MsgHelper.Action("refresh", "action_hero_exp_update"),
            MsgHelper.Action("Hero", "action_refresh_exp_progress"));
        MsgManager.AddListener(MsgHelper.Action("system", "equipment_pacakge_changed"),
            MsgHelper.Action("Hero", "action_refresh_hero_equips"));	
		MsgManager.AddListener(MsgHelper.Action("data", "action_svr_player_update"),
			MsgHelper.Action("Hero", "action_refresh_hero_status"));
    }
	
	/// <summary>
	/// Opens the window: it sets the page from "status", loads the data that page needs, writes
	/// "status" back into the parameters and renders once.
	/// </summary>
	public override IEnumerator action_open(Hashtable hash_param)
    {
		
        // The base open finishes before any page setup, so the page logic runs on a fully opened
        // window.
        yield return StartCoroutine(base.action_open(hash_param));
		
        if (!gameObject.activeSelf){
            gameObject.SetActive(true);
        }
		
        // Defaults to the hero page, so a caller that omits "status" gets the main page; the plan
        // id and the close-on-back flag are reset on every open.
        m_status = (int)WINDOW_STATUS.hero_page;
		
		m_cur_plan_id = DragonModel.GetDragonPlanId();
		m_tree_window_close = false;
		
        // The value must be a boxed int, because the unboxing cast throws for any other type.
        if (hash_param.ContainsKey("status")){
            m_status = (int)hash_param["status"];
        }
		
		if(m_status == (int)WINDOW_STATUS.hero_page){
			
			// A passed "hero_detail" lets the window show someone else's dragon; otherwise the
			// local player's dragon is loaded.
			if(hash_param.ContainsKey("hero_detail")){
				m_dragon_detail = (DragonDetail)hash_param["hero_detail"];			
			}else{
				m_dragon_detail = DragonModel.GetSelfDragonDetail();
			}
			
			m_dragon_equip_list = DragonModel.GetDragonEquipList(m_dragon_detail);
			m_dragon_plan_detail = CombatModeModel.GetDragonPlanDetail();
			
		}else if(m_status == (int)WINDOW_STATUS.hero_select_equipment_page){
			// The slot position is passed on through AddParam so that the select-equipment view
			// receives it.
			if (hash_param.ContainsKey("pos")){
				int pos = (int)hash_param["pos"];
				AddParam(hash_param, "pos", pos);
			}
		}else if(m_status == (int)WINDOW_STATUS.hero_buy_experience_page){
			
			if (hash_param.ContainsKey("re_pos")){
				bool re_pos = (bool)hash_param["re_pos"];				
				AddParam(hash_param, "re_pos", re_pos);
			}			
			
		}else if(m_status == (int)WINDOW_STATUS.hero_skill_tree_page){
			
			if (hash_param.ContainsKey("re_pos")){
				bool re_pos = (bool)hash_param["re_pos"];				
				AddParam(hash_param, "re_pos", re_pos);
			}	

			// An explicit plan id means the tree is shown for that plan alone, and leaving the
			// tree closes the window.
			if (hash_param.ContainsKey("plan_id")){
				m_cur_plan_id = (int)hash_param["plan_id"];				
				m_tree_window_close = true;
			}		
		}
		
		// The view needs "status" to know which page to draw.
		AddParam(hash_param, "status", m_status);
		
		RenderView(hash_param);       

		yield break;
	}

    /// <summary>
    /// Clears the parameters before rendering, so the view draws its closed state with no leftover
    /// data.
    /// </summary>
    public override IEnumerator action_close(Hashtable hash_param)
    {

        ClearParam(hash_param);

        RenderView(hash_param);

        yield break;
    }
	
	
	/// <summary>
	/// Clears the parameters and leaves for the main scene; no view render happens here.
	/// </summary>
	private IEnumerator action_back_btn(Hashtable hash_param)
	{
        ClearParam(hash_param);
		
		MdUtil.SwitchToMainScene();
		
        yield break;
	}
	

    /// <summary>
    /// Packs the three cached fields into the parameters. It also fetches item 1024 fresh on each
    /// render and caches it in m_item for the revive handlers.
    /// </summary>
    private IEnumerator action_hero_page(Hashtable hash_param)
    {

    	AddParam(hash_param,"hero_detail", m_dragon_detail);	
    	AddParam(hash_param,"hero_equip_list", m_dragon_equip_list);
    	AddParam(hash_param,"hero_plan_detail", m_dragon_plan_detail);
		
    	m_item = ItemModel.GetItemById(1024);
    	AddParam(hash_param, "item", m_item);
		

    	RenderView(hash_param);

        yield break;
    }

    private IEnumerator action_iap_btn(Hashtable hash_param)
    {
        MsgManager.Broadcast(MsgHelper.Action("IapPromote", "action_open"),
            null);
        yield break;
    }
	
    /// <summary>
    /// Only the owner of the shown dragon may open equipment selection; for any other dragon the
    /// handler returns without rendering.
    /// </summary>
    private IEnumerator action_hero_select_equipment_page(Hashtable hash_param)
    {
		//不是自己的英雄不能穿装备
    	if(m_dragon_detail.m_user_id != UserData.GetUserId()){
			yield break;
		}
    	RenderView(hash_param);

        yield break;
    }

    /// <summary>
    /// Handles a tap on an equipment slot. The slot number comes from "pos" when present, otherwise
    /// from the first entry Util.GetParamList returns for the button's name, parsed as an int. For
    /// example, an entry of "3" gives pos 3.
    /// </summary>
    private IEnumerator action__d_equipment_item(Hashtable hash_param)
    {
		int pos = 0;
		if (hash_param.ContainsKey("pos")){
                pos = (int)hash_param["pos"];
		}
		else
		{
            Transform button = (Transform)hash_param["button"];
			pos = int.Parse(Util.GetParamList(button.transform.name)[0]);
		}
		
		//没有装备武器
		if(m_dragon_equip_list.Count == 0){
			// An empty equip list leaves nothing to index, so the handler stops before the pos - 1
			// lookup.
			yield break;
		}
		
		// Four statuses block equipping. A dead dragon gets error 10204, and captured,
		// waiting-for-release and suicide all get 10203.
		if(m_dragon_detail.m_status == (int)HERO_STATUS.CAPTURED ||
                m_dragon_detail.m_status == (int)HERO_STATUS.WAIT_FOR_RELEASE ||
                m_dragon_detail.m_status == (int)HERO_STATUS.DEAD ||
                m_dragon_detail.m_status == (int)HERO_STATUS.SUICIDE)
        {
			
			if (m_dragon_detail.m_status == (int)HERO_STATUS.DEAD)
            {
                SetErrorWindow(DocmData.GetErrorDesc(10204));
             }
			else
			{
                SetErrorWindow(DocmData.GetErrorDesc(10203));
            }
			yield break;			
		}
		//是否需要显示
		if(BuildingModel.GetMaxLevelByFunction((int)FUNCTION_BUILDING.WORKSHOP) <= 0){
			
			SetErrorWindow(DocmData.GetErrorDesc((int)ERROR_ID.BUILDING_CAN_NOT_USE));
			
			yield break;
		}
		
		// Slots are 1-based: pos 1 reads index 0. The slot's m_equip_pos.m_status picks one of the
		// branches below; any other status falls through and does nothing.
		DragonEquip he = m_dragon_equip_list[pos - 1];
		switch (he.m_equip_pos.m_status)
        {
            // A locked slot shows a one-button prompt whose OK callback reopens this plugin.
            case (int)DOC_EQUIP_STATUS_TYPE.LOCK:
            {
				Hashtable info_param = new Hashtable();
				info_param.Add("button_num", GlobalConst.NUM_1);
                info_param.Add("title", DocmData.GetLabel(49291));
				info_param.Add("content", DocmData.GetErrorDesc((int)ERROR_ID.EQUIP_POS_LOCK));
				info_param.Add("center_btn_lb", DocmData.GetLabel(16));
				info_param.Add("ok_callback", MsgHelper.Action(m_cur_plugin, "action_open")); 
                MsgManager.Broadcast(MsgHelper.Action("PromptInfo", "action_open"), info_param);
                
                yield break;
            }
            // HAVE and EMPTY share one path: both look up the package items that fit this
            // position.
            case (int)DOC_EQUIP_STATUS_TYPE.HAVE:
            case (int)DOC_EQUIP_STATUS_TYPE.EMPTY:
                List<HeroSvrEquipment> m_svr_equip_list = EquipmentModel.GetEquipPackageList(pos);
                // 没有对应的装备
                if(m_svr_equip_list.Count <= 0){
                    // With no matching item in the package, a two-button prompt is shown whose
                    // right button leads to action_ok_forge.
                    Hashtable info_param = new Hashtable();
                    info_param.Add("button_num", GlobalConst.NUM_2);
                    info_param.Add("title", DocmData.GetLabel(49291));
                    info_param.Add("content", DocmData.GetErrorDesc(10182));
                    info_param.Add("left_btn_lb", DocmData.GetLabel(17));
                    info_param.Add("right_btn_lb", DocmData.GetLabel(49293)); 
                    info_param.Add("right_callback",
                        MsgHelper.Action(m_cur_plugin, "action_ok_forge"));
                    MsgManager.Broadcast(MsgHelper.Action("PromptInfo", "action_open"), info_param);
                    yield break;
                }
            	// The select-equip window receives the slot and a callback, so that after a choice
            	// it can ask this window to reload its equips.
            	Hashtable param = new Hashtable();
            	param.Add("pos", pos);
            	param.Add("callback", MsgHelper.Action(m_cur_plugin, "action_refresh_hero_equips")); 
                MsgManager.Broadcast(MsgHelper.Action("HeroSelectEquip", "action_open"), param);
                break;
		}
        yield break;
	}
	
    /// <summary>
    /// Opens the quest guide on the CAMP type and closes this window, in that order.
    /// </summary>
    private IEnumerator action_ok_forge(Hashtable hash_param)
    {
		Hashtable hash_table = new Hashtable();
		hash_table.Add("quest_guide_type", (int)QUEST_GUIDE_TYPE.CAMP);
		MsgManager.Broadcast(MsgHelper.Action("QuestGuide", "action_open"), hash_table);
		MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_close"), null);

        yield break;
    }
	

    /// <summary>
    /// Always shows the local player's dragon: m_dragon_detail is overwritten with the self detail
    /// before rendering.
    /// </summary>
    private IEnumerator action_hero_buy_experience_page(Hashtable hash_param)
    {
    	List<Item> exp_item_list = DragonModel.GetDragonExpItemList();
		m_dragon_detail = DragonModel.GetSelfDragonDetail();
		
		if (hash_param.ContainsKey("re_pos")){
			bool re_pos = (bool)hash_param["re_pos"];		 				
			AddParam(hash_param, "re_pos", re_pos);
		}	
		
    	AddParam(hash_param, "item_list", exp_item_list);
    	AddParam(hash_param, "hero_detail", m_dragon_detail);
    	
    	RenderView(hash_param);

    	yield break;
    }
	
    /// <summary>
    /// Builds the skill tree page. The two brief lists come from HeroSkillModel when m_cur_plan_id
    /// is 0, otherwise from CombatModeModel for that plan.
    /// </summary>
    private IEnumerator action_hero_skill_tree_page(Hashtable hash_param)
    {

		m_status = (int)WINDOW_STATUS.hero_skill_tree_page;
		List<HeroSkillBrief> dragon_skill_brief;
		List<HeroSkillBrief> monster_skill_brief;
		
		if(m_cur_plan_id == 0){
			dragon_skill_brief = HeroSkillModel.GetDragonSkillBriefList();
			monster_skill_brief = HeroSkillModel.GetMonsterSkillBriefList();
		}else{
			dragon_skill_brief = CombatModeModel.GetDragonSkillBriefListByPlanId(m_cur_plan_id);
			monster_skill_brief = CombatModeModel.GetMonsterSkillBriefListByPlanId(m_cur_plan_id);
		}
		
		ClearParam(hash_param);
		
		// The tab is picked as follows: an explicit "tab_status" wins; otherwise the dragon tab if
		// its first brief has remaining points; otherwise the monster tab if its first brief does;
		// otherwise the dragon tab. Example: dragon 0 points and monster 3 points gives MONSTER.
		if(hash_param.ContainsKey("tab_status")){
			m_skill_tree_tab = (int)hash_param["tab_status"];
		}else if (dragon_skill_brief.Count > 0
                && dragon_skill_brief[GlobalConst.ARRAY_FIRST_INDEX].m_remain_point > GlobalConst.ZERO_VALUE)
        {
            m_skill_tree_tab = (int)HeroSkillModel.SkillType.DRAGON;
		}else if (monster_skill_brief.Count > 0
                && monster_skill_brief[GlobalConst.ARRAY_FIRST_INDEX].m_remain_point > GlobalConst.ZERO_VALUE)
		{
            m_skill_tree_tab = (int)HeroSkillModel.SkillType.MONSTER;
		}else{
            m_skill_tree_tab = (int)HeroSkillModel.SkillType.DRAGON;
		}
		
		
		AddParam(hash_param, "tab_status", m_skill_tree_tab);
		
		//技能剩余点
		if(dragon_skill_brief.Count > 0){
			// The remaining points are read from the first brief of each list, and each key is
			// added only when its list is non-empty.
			AddParam(hash_param, "skill_remain_point", dragon_skill_brief[GlobalConst.ARRAY_FIRST_INDEX].m_remain_point);
		}
		
		if (hash_param.ContainsKey("re_pos")){
			AddParam(hash_param, "re_pos", (bool)hash_param["re_pos"]);
			
		}
		
		//技能树技能状态
		if(monster_skill_brief.Count > 0){
			AddParam(hash_param, "monster_remain_point", monster_skill_brief[GlobalConst.ARRAY_FIRST_INDEX].m_remain_point);
		}


    	RenderView(hash_param);

		yield break;
    }
	
	/// <summary>
	/// Switches to the dragon tab and renders the dragon skill briefs for the current plan, or the
	/// live skills when the plan id is 0.
	/// </summary>
	IEnumerator action_skill_tab_btn(Hashtable hash_param)
    {
		List<HeroSkillBrief> hero_skill_brief;
		
		if(m_cur_plan_id == 0){
			hero_skill_brief = HeroSkillModel.GetDragonSkillBriefList();
		}else{
			hero_skill_brief = CombatModeModel.GetDragonSkillBriefListByPlanId(m_cur_plan_id);
		}
		
		
    	m_skill_tree_tab = (int)HeroSkillModel.SkillType.DRAGON;
    	if (hash_param.ContainsKey("re_pos")){
    		bool re_pos = (bool)hash_param["re_pos"];		 				
    		AddParam(hash_param, "re_pos", re_pos);
    		
    	}
    	AddParam(hash_param, "hero_skill_brief", hero_skill_brief);
    	
    	RenderView(hash_param);
		
		yield break;
	}

	
    /// <summary>
    /// Like the dragon tab handler but for monster skills. Both handlers put their list under the
    /// same "hero_skill_brief" key, so the view draws whichever list was set last.
    /// </summary>
    IEnumerator action_monster_skill_tab_btn(Hashtable hash_param)
    {
    	List<HeroSkillBrief> monster_skill_brief;
		
		if(m_cur_plan_id == 0){
			monster_skill_brief = HeroSkillModel.GetMonsterSkillBriefList();
		}else{
			monster_skill_brief = CombatModeModel.GetMonsterSkillBriefListByPlanId(m_cur_plan_id);
		}
		
		
    	m_skill_tree_tab = (int)HeroSkillModel.SkillType.MONSTER;

    	if (hash_param.ContainsKey("re_pos")){
    		bool re_pos = (bool)hash_param["re_pos"];		 				
    		AddParam(hash_param, "re_pos", re_pos);
    		
    	}
    	AddParam(hash_param, "hero_skill_brief", monster_skill_brief);

    	RenderView(hash_param);
		
		yield break;
	}

    private IEnumerator action_skill_point_btn(Hashtable hash_param)
    {
        MsgManager.Broadcast(MsgHelper.Action("DragonSkill", "action_open"), 
            null);
        yield break;
    }
	
    /// <summary>
    /// The skill id comes from the button's name the same way the slot number does. The detail
    /// source depends on both the tab and the plan id, and the placeholder instance is replaced in
    /// every branch.
    /// </summary>
    private IEnumerator action__d_tech_item(Hashtable hash_param)
    {
        Transform button = (Transform)hash_param["button"];

        int item_id = int.Parse(Util.GetParamList(button.transform.name)[0]);
        HeroSkillDetail skill_detail = new HeroSkillDetail();
        if (m_skill_tree_tab == (int)HeroSkillModel.SkillType.DRAGON)
        {
			if(m_cur_plan_id == 0){
				skill_detail = HeroSkillModel.GetDragonSkillDetail(item_id);
			}else{
				skill_detail = CombatModeModel.GetPlanDragonSkillDetail(m_cur_plan_id, item_id);
			}
        }
        else
        {
			if(m_cur_plan_id == 0){
				skill_detail = HeroSkillModel.GetMonsterSkillDetail(item_id);
			}else{
				skill_detail = CombatModeModel.GetPlanMonsterSkillDetail(m_cur_plan_id, item_id);				
			}
        }

        // HeroSkillAdd receives the tab, the detail and the plan id, so it knows which skill set
        // and which plan it edits.
        Hashtable hash_map = new Hashtable();
        hash_map.Add("skill_type", m_skill_tree_tab);
        hash_map.Add("skill_detail", skill_detail);
        hash_map.Add("plan_id", m_cur_plan_id);
		
        MsgManager.Broadcast(MsgHelper.Action("HeroSkillAdd", "action_open"),
            hash_map);
        yield break;
    }
	
    /// <summary>
    /// Passes the active tab and plan to the reset window, so only that skill set of that plan is
    /// reset.
    /// </summary>
    private IEnumerator action_reset_skill_btn(Hashtable hash_param)
    {
        Hashtable hash_map = new Hashtable();
        hash_map.Add("skill_type", m_skill_tree_tab);	
        hash_map.Add("plan_id", m_cur_plan_id);
		
        MsgManager.Broadcast(MsgHelper.Action("HeroResetSkill", "action_open"),
            hash_map);
		
        yield break;
    }
    	
    /// <summary>
    /// When the tree was opened for a given plan, back closes the window. Otherwise the handler
    /// reloads the self data and returns to the hero page.
    /// </summary>
    private IEnumerator action_skill_tree_back_btn(Hashtable hash_param)
    {
		if(m_tree_window_close){
			MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_close"), null);
			yield break;
		}
		
        Hashtable hash_map = new Hashtable();
		
		m_dragon_detail = DragonModel.GetSelfDragonDetail();
		m_dragon_equip_list = DragonModel.GetDragonEquipList(m_dragon_detail);		
		m_dragon_plan_detail = CombatModeModel.GetDragonPlanDetail();
		
		
		AddParam(hash_param,"hero_detail", m_dragon_detail);		
        // The broadcast carries a new empty table; action_hero_page fills it again from the fields
        // that were just refreshed.
        MsgManager.Broadcast(MsgHelper.Action("Hero", "action_hero_page"), 
            hash_map);
        yield break;
    }
	
    /// <summary>
    /// Returns to the hero page after reloading the self detail and equips; the plan detail keeps
    /// its cached value.
    /// </summary>
    private IEnumerator action_buy_exp_back_btn(Hashtable hash_param)
    {
        Hashtable hash_map = new Hashtable();
		
		m_dragon_detail = DragonModel.GetSelfDragonDetail();
		m_dragon_equip_list = DragonModel.GetDragonEquipList(m_dragon_detail);		
		
		AddParam(hash_param,"hero_detail", m_dragon_detail);
        MsgManager.Broadcast(MsgHelper.Action("Hero", "action_hero_page"), 
            hash_map);
        yield break;
    }

    private IEnumerator action_select_equip_back_btn(Hashtable hash_param)
    {
        Hashtable hash_map = new Hashtable();
        MsgManager.Broadcast(MsgHelper.Action("Hero", "action_hero_page"), 
            hash_map);
        yield break;
    }
    private IEnumerator action_hero_buff_info_btn(Hashtable hash_param)
    {
        MsgManager.Broadcast(MsgHelper.Action("HeroBuff", "action_open"), 
            null);
        yield break;
    }
	
	
	/// <summary>
	/// If the current price of m_item is below DataUtil.GetConsumeRemind(), the revive callback
	/// runs straight away with no prompt. Otherwise MdUtil.ConsumeRemind gets the callback name,
	/// label 16023 and the item id. Example: price 50 against a threshold of 100 revives directly.
	/// </summary>
	public IEnumerator action_instant_revive_btn(Hashtable hash_param)
	{
		int item_id = m_item.m_id;
		
		if(ItemModel.GetItemNowPrice(item_id) < DataUtil.GetConsumeRemind())
		{
			Hashtable map = new Hashtable();
			map.Add("item_id", item_id);	
			MsgManager.Broadcast(
				MsgHelper.Action(m_cur_plugin, "action_instant_revive_btn_callback"),map);
			
			yield break;
		}
		
		string call_back = MsgHelper.Action(m_cur_plugin, "action_instant_revive_btn_callback");
		string content = DocmData.GetLabel(16023);
		Hashtable info_param = new Hashtable();
		info_param.Add("item_id", item_id);
		
		MdUtil.ConsumeRemind(call_back,content,info_param);	
		
		yield return false;	
	}
	
	// callback
	public IEnumerator action_instant_revive_btn_callback(Hashtable hash_param)
	{
		// Sends the revive request with m_item and waits for it. On a non-OK error code it stops;
		// on success it reloads the dragon data and redraws the hero page.
		MdNetParam mdnp =	DragonModel.RequestReviveSelfDragon(m_item);
    			
		yield return StartCoroutine(NetProtocol.SyncRequest(mdnp));				
		int err_code = NetProtocol.GetErrCode(mdnp, true);		
		if(err_code != NetProtocol.NET_OK) {		
			yield break;		
		}

		refreshHeroStatus();
		
		MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_hero_page"), new Hashtable());
		
		yield break;
	}
	/// <summary>
	/// The alliance store opens only for players in an alliance; everyone else gets error 10139 in
	/// the Error window.
	/// </summary>
	public IEnumerator action_alliance_store_btn(Hashtable map)
    {	
        if (AllianceModel.HasJoin())
        {
            MsgManager.Broadcast(MsgHelper.Action("AllianceStore","action_open"), new Hashtable());
        }
        else
        {
            //给个错误弹出
            Hashtable hash_table = new Hashtable();
            hash_table.Add("content", DocmData.GetErrorDesc(10139));//你无法进入联盟仓库
            MsgManager.Broadcast(MsgHelper.Action("Error",
                "action_open"), hash_table);
        }
       
		yield break;
    }
	
	
    public IEnumerator action_hero_btn(Hashtable hash_param)
    {
        MsgManager.Broadcast(MsgHelper.Action("HeroBuff", "action_open"), 
            null);
		
		yield break;
    }
	
	private IEnumerator action_add_exp_btn(Hashtable hash_param)
	{
		MsgManager.Broadcast(MsgHelper.Action("DragonAddExp", "action_open"), 
            null);
		
		yield break;
	}
	
	
    /// <summary>
    /// Runs on equipment package changes. It reloads the local player's detail, equips and plan,
    /// and passes only the detail and equip list to the view.
    /// </summary>
    private IEnumerator action_refresh_hero_equips(Hashtable hash_param)
    {

		m_dragon_detail = DragonModel.GetSelfDragonDetail();
		m_dragon_equip_list = DragonModel.GetDragonEquipList(m_dragon_detail);
		m_dragon_plan_detail = CombatModeModel.GetDragonPlanDetail();
		
		AddParam(hash_param,"hero_detail", m_dragon_detail);	
		AddParam(hash_param,"hero_equip_list", m_dragon_equip_list);
		
    	RenderView(hash_param);
    	
    	yield break;
    }
	
    /// <summary>
    /// Runs on hero experience updates; it reloads the self detail and its equip list, then
    /// redraws.
    /// </summary>
    private IEnumerator action_refresh_exp_progress(Hashtable hash_param)
    {
       m_dragon_detail = DragonModel.GetSelfDragonDetail();
       m_dragon_equip_list = DragonModel.GetDragonEquipList(m_dragon_detail);

	   AddParam(hash_param,"hero_detail", m_dragon_detail);	   

       RenderView(hash_param);   

       yield break;
    }
	
    /// <summary>
    /// Reloads the self detail and equips, then asks action_hero_page to draw with an empty table,
    /// which that handler fills from the fields.
    /// </summary>
    private IEnumerator action_refresh_skill_point(Hashtable hash_param)
    {
        Hashtable hash_map = new Hashtable();
		
        m_dragon_detail = DragonModel.GetSelfDragonDetail();
        m_dragon_equip_list = DragonModel.GetDragonEquipList(m_dragon_detail);

		AddParam(hash_param,"hero_detail", m_dragon_detail);	 
        MsgManager.Broadcast(MsgHelper.Action("Hero", "action_hero_page"), 
            hash_map);
        yield break;
    }
	
    /// <summary>
    /// Runs on hero name changes and re-renders with the local player's fresh detail.
    /// </summary>
    private IEnumerator action_refresh_hero_name(Hashtable hash_param)
    {
       m_dragon_detail = DragonModel.GetSelfDragonDetail();
       m_dragon_equip_list = DragonModel.GetDragonEquipList(m_dragon_detail);

	   AddParam(hash_param,"hero_detail", m_dragon_detail);	   

       RenderView(hash_param);   

       yield break;
    }

    /// <summary>
    /// When another player's dragon is shown, its cached detail is kept; when the local player's is
    /// shown, the fresh self detail is used. In both cases the equip list is rebuilt from the
    /// cached m_dragon_detail.
    /// </summary>
    private IEnumerator action_refresh_hero_icon(Hashtable hash_param)
    {

		DragonDetail hero_detail = DragonModel.GetSelfDragonDetail();
		
		if(m_dragon_detail.m_user_id != hero_detail.m_user_id){
			AddParam(hash_param,"hero_detail", m_dragon_detail);	  
		}else{
			AddParam(hash_param,"hero_detail", hero_detail);	  
		}
		
		m_dragon_equip_list = DragonModel.GetDragonEquipList(m_dragon_detail);
		
		RenderView(hash_param);   
		
		yield break;
    }
	
	private IEnumerator action_refresh_hero_status(Hashtable hash_param)
    {
		//不是自己的不需要刷新显示了
    	if(m_dragon_detail.m_user_id != UserData.GetUserId()){
			// Server player updates only affect the local dragon, so a foreign dragon is not
			// refreshed.
			yield break;
		}
		
		refreshHeroStatus();
		
       RenderView(hash_param);   
       yield break;
    }
	
    private IEnumerator action_setting_btn(Hashtable hash_param)
    {
        MsgManager.Broadcast(MsgHelper.Action("PlayerInfo", "action_open"),
            null);
		yield return true;

    }

    private IEnumerator action_question_btn(Hashtable hash_param)
    {
		Hashtable hash_table = new Hashtable();
		hash_table.Add("src_type", (int)HELP_INFO_SRC_TYPE.HERO_DESC);
		MsgManager.Broadcast(MsgHelper.Action("HelpInfo","action_open"), hash_table);
        yield break;
    }

    private IEnumerator action_help_btn(Hashtable hash_param)
    {
		Hashtable hash_table = new Hashtable();
		hash_table.Add("src_type", (int)HELP_INFO_SRC_TYPE.HERO_SKILLS);
		MsgManager.Broadcast(MsgHelper.Action("HelpInfo","action_open"), hash_table);
        yield break;
    }

	private IEnumerator action_gem_btn(Hashtable hash_param)
    {
		MsgManager.Broadcast(MsgHelper.Action("Iap", "action_open"), 
			null);
        yield break;
	}	
    /// <summary>
    /// Opens the shared Error window with a content text; status defaults to 0.
    /// </summary>
    private void SetErrorWindow(string content, int status = 0)
    {
        Hashtable param = new Hashtable();
        param.Add("status", status);
        param.Add("content", content);
        MsgManager.Broadcast(MsgHelper.Action("Error", "action_open"), 
            param);

    }

	// 增加能量
	public IEnumerator action_add_energy_btn(Hashtable hash_param){
		// The energy window is given a callback name, so it can return to the hero page when done.
		Hashtable map = new Hashtable();
   		map.Add("call_back", MsgHelper.Action("Hero", "action_hero_page"));
   		MsgManager.Broadcast(MsgHelper.Action("HeroAddEnergy", "action_open"), map);
		yield break;
	}
	
	// 行军目标描述按钮
	public IEnumerator action_march_target_desc(Hashtable hash_param){
		
		// Acts only while the dragon is marching. The target position id is turned into map
		// coordinates, every window is closed and the world map is opened at the target server and
		// coordinates.
		if(m_dragon_detail.m_status == (int)HERO_STATUS.MARCHING)
		{
    		Coord coord = CityModel.IdToCoord(m_dragon_detail.m_target_pos_id);
			
			MdUtil.CloseAllWindow();
			MdUtil.SwitchToWorldMap(m_dragon_detail.m_target_sid,
				coord.m_x, coord.m_y, false, false);
			
		}
		
		yield break;		
	}
	
	// 被捕获位置描述按钮	
	public IEnumerator action_captured_by_position_desc(Hashtable hash_param){
			
		// Acts only for the suicide, captured and waiting-for-release statuses, and jumps the
		// world map to the captor's position.
		if(m_dragon_detail.m_status == (int)HERO_STATUS.SUICIDE
            || m_dragon_detail.m_status == (int)HERO_STATUS.CAPTURED
            || m_dragon_detail.m_status == (int)HERO_STATUS.WAIT_FOR_RELEASE)
		{
			Coord coord = CityModel.IdToCoord(m_dragon_detail.m_hero_captor_brief.m_pos_id);

			MdUtil.CloseAllWindow();
			
			MdUtil.SwitchToWorldMap(m_dragon_detail.m_hero_captor_brief.m_sid, 
                coord.m_x, coord.m_y, false, false);			
		}
		
		yield break;		
	}

	// 邮件抓住者	
	public IEnumerator action_mail_capturer_btn(Hashtable hash_param){
			
			// 邮件抓捕玩家名
			List<string> address_list = new List<string>();
			// The mail goes to the captor alone, and the address list is locked against editing.
			address_list.Add(m_dragon_detail.m_hero_captor_brief.m_player_name);		

			Hashtable hash_table = new Hashtable();
			hash_table.Add("can_addr_edit", false);
			hash_table.Add("address_list", address_list);
			hash_table.Add("type", MAIL_SEND_TYPE.PLAYER_TO_PLAYERS);
			MsgManager.Broadcast(MsgHelper.Action("MailWrite", "action_open"), hash_table);
			
		
		yield break;		
	}
	
	// 营救按钮	
	public IEnumerator action_rescue_btn(Hashtable hash_param)
    {							  							  							  							  							  		
    	// Moves the world map to the captor's position and then closes this window.
    	Coord coord = CityModel.IdToCoord(m_dragon_detail.m_hero_captor_brief.m_pos_id);
        MdUtil.SwitchToWorldMap(m_dragon_detail.m_hero_captor_brief.m_sid, 
            coord.m_x, coord.m_y, false, false);							  					
					 				
		MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_close"), 
			new Hashtable());
    			 							  							  							  							  			
    	yield break;
    }

	// 复活英雄	
	public IEnumerator action_revive_btn(Hashtable hash_param)
    {							  							  							  							  							  		
		
    	// Sends the same revive request as the instant revive callback, but without the price
    	// check or prompt, then reloads and redraws the hero page on success.
    	MdNetParam mdnp =	DragonModel.RequestReviveSelfDragon(m_item);

		yield return StartCoroutine(NetProtocol.SyncRequest(mdnp));				
		int err_code = NetProtocol.GetErrCode(mdnp, true);		
		if(err_code != NetProtocol.NET_OK) {
			yield break;
		}

		refreshHeroStatus();
		
        MsgManager.Broadcast(MsgHelper.Action(
            m_cur_plugin, "action_hero_page"), new Hashtable());

    }

    /// <summary>
    /// The detail must be loaded before the equip list, because the list is built from the freshly
    /// loaded detail.
    /// </summary>
    private void refreshHeroStatus()
    {
        m_dragon_plan_detail = CombatModeModel.GetDragonPlanDetail();
		m_dragon_detail = DragonModel.GetSelfDragonDetail();
		m_dragon_equip_list = DragonModel.GetDragonEquipList(m_dragon_detail);
    }

	/**
	* 显示装备盒子
	*/
	public IEnumerator action_display_equip_btn(Hashtable hash_param){
		
		// Plays the equip box sound once at volume GlobalConst.ONE_VALUE, then re-renders so that
		// the view can expand the box.
		MusicManager.Play(Enum_Music.dragon_equip_dakai.ToString(), false, 
            GlobalConst.ONE_VALUE);

		RenderView(hash_param);

		yield break;		
	}
	
	/**
	* 折叠装备盒子
	*/
	public IEnumerator action_hide_equip_btn(Hashtable hash_param){
		// Plays the same sound as the display handler; the view decides the fold from the
		// parameters it receives.
		MusicManager.Play
            (Enum_Music.dragon_equip_dakai.ToString(), false, GlobalConst.ONE_VALUE);

		RenderView(hash_param);
		
		yield break;		
	}
	
	/**
	* 扩展底部列表栏
	*/
    private IEnumerator action_list_expand_bottom_btn(Hashtable hash_param)
    {

    	// Re-renders with the incoming parameters, which the view uses to expand the list.
    	RenderView(hash_param);
    	yield break;
		
    }
	
	
	/**
	* 折叠底部列表栏
	*/
    private IEnumerator action_list_collapse_bottom_btn(Hashtable hash_param)
    {

		// Sets "re_pos" to true so that the view repositions when it collapses the list.
		AddParam(hash_param,"re_pos",true);    	

    	RenderView(hash_param);
    	yield break;
    }
	
    private IEnumerator action_list_head_btn(Hashtable hash_param)
    {

        MsgManager.Broadcast(MsgHelper.Action("CombatMode", "action_open"),
            null);
        yield break;
    }
	
    /// <summary>
    /// The plan id comes from the button's name. Choosing the active plan does nothing. Ids up to
    /// the number of plan briefs count as existing plans; for example, with 3 briefs, id 3 switches
    /// and id 4 shows the prompt below.
    /// </summary>
    private IEnumerator action__d_plan_list_item(Hashtable hash_param)
    {
        Transform button = (Transform)hash_param["button"];


        int plan_id = int.Parse(Util.GetParamList(button.transform.name)[0]);

		//已经选择的选项不能选择
		if(plan_id == m_dragon_plan_detail.m_cur_plan_id){
			yield break;
		}
		
		if(plan_id <= m_dragon_plan_detail.m_plan_brief_list.Count){
			
			m_switch_plan_id = plan_id;
			
			// A plan with a useful soul equip asks for confirmation first; otherwise the switch is
			// confirmed at once by a direct broadcast.
			if(CombatModeModel.IsPlanHasUsefulSoulEquip(plan_id)){
				Hashtable err_param = new Hashtable();
				err_param.Add("status", 0);
				err_param.Add("title", DocmData.GetLabel(47307));
				err_param.Add("content", DocmData.GetLabel(47308));
				err_param.Add("button_num", 2);
				err_param.Add("left_btn_lb", DocmData.GetLabel(47309));
				err_param.Add("right_btn_lb", DocmData.GetLabel(47310));
				err_param.Add("right_callback", MsgHelper.Action(m_cur_plugin, "action_confirm_switch_hero_plan"));
				MsgManager.Broadcast(MsgHelper.Action("Error", "action_open"), err_param);
			}else{
				MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_confirm_switch_hero_plan"), null);
			}
		}else{
			Hashtable info_param = new Hashtable();
			info_param.Add("button_num", 1);
			info_param.Add("title", DocmData.GetLabel(47305));
			info_param.Add("content", DocmData.GetLabel(47306));
			info_param.Add("center_btn_lb", DocmData.GetLabel(16));
			MsgManager.Broadcast(MsgHelper.Action("PromptInfo", "action_open"), info_param);
		}
		
		yield break;
        
    }
	
    /// <summary>
    /// Sends the change request for the pending plan. Only after the server reports OK does it
    /// adopt the plan, reload state and redraw the hero page, so a failed switch leaves
    /// m_cur_plan_id as it was.
    /// </summary>
    private IEnumerator action_confirm_switch_hero_plan(Hashtable hash_param)
    {
		if(m_switch_plan_id != -1){
		
    		MdNetParam mdnp =	CombatModeModel.RequestChangeDragonPlan(m_switch_plan_id);

    		yield return StartCoroutine(NetProtocol.SyncRequest(mdnp));				
    		int err_code = NetProtocol.GetErrCode(mdnp, true);		
    		if(err_code != NetProtocol.NET_OK) {
    			yield break;
    		}
			
			m_cur_plan_id = m_switch_plan_id;
			refreshHeroStatus();

            MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_hero_page"), 
                new Hashtable());
		}
        
    	yield break;
    }

	//抓获者自杀回复DNA的道具列表
	public IEnumerator action_can_suicide_potion_btn(Hashtable hash_param)
    {
        // Opens the suicide potion list window with an empty parameter table.
        MsgManager.Broadcast(MsgHelper.Action("DragonSuicidePotionList", "action_open"),
            new Hashtable());
        yield break;
    }
}

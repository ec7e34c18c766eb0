/*
 * Controls the equipment selection window for one equipment slot of a plan. Opening records the
 * slot, the plan and an optional callback. The plan is the current dragon plan unless plan_id is
 * passed. The page action builds the filtered package list for the slot, decides which item is
 * selected, and computes a buff comparison for it. The detail window and the filter window report
 * back through action_refresh_hero_select_equip_page, and so does a successful unload. That action
 * re-reads the selection and rebroadcasts the page action. Wear and unload send a plain request
 * for plan 0 and a plan request otherwise, and closing fires the callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//选择装备数据控制类
public class HeroSelectEquipCtl : WindowBaseCtl
{
    /// <summary>
    /// Slot index the window works on. It is set on open and again from every page message.
    /// </summary>
    int m_equip_pos;
    int m_plan_id;
    /// <summary>
    /// Action broadcast when the window closes; null means there is none.
    /// </summary>
    string m_callback;
    /// <summary>
    /// Package equipment for the slot after filtering, rebuilt by every page action.
    /// </summary>
    List<HeroSvrEquipment> m_svr_equip_list                       = new List<HeroSvrEquipment>();
    /// <summary>
    /// The selected equipment. An m_svr_equip_id of -1 means nothing is selected, and an m_plan_pos
    /// of -1 means the item is not worn in the plan.
    /// </summary>
    HeroSvrEquipment m_cur_select_equip                           = new HeroSvrEquipment();
    /// <summary>
    /// Buff changes from CompareTwoEquipBuffChange, recomputed whenever the page or a click makes a
    /// selection.
    /// </summary>
    Dictionary<int, List<EquipBuffBrief>> m_equip_compare_dic = new Dictionary<int, List<EquipBuffBrief>>();
    /// <summary>
    /// Active filter items; an empty list means no filter. It is cleared on each open, so filters
    /// do not persist across openings.
    /// </summary>
    List<FilterItem> m_fc_list = new List<FilterItem>();
    
    public HeroSelectEquipCtl()
	{
    }
	IEnumerator action_init(Hashtable hash_param)
    {
        yield return StartCoroutine(base.action_init(hash_param));        
    }
    //打开界面
    public override IEnumerator action_open(Hashtable hash_param)
    {
        yield return StartCoroutine(base.action_open(hash_param));       
        m_equip_pos             = (int)hash_param["pos"];
        m_plan_id               = DragonModel.GetDragonPlanId();
        if (hash_param.ContainsKey("plan_id"))
        {
            m_plan_id = (int)hash_param["plan_id"];
        }
        // Cleared before reading, so a callback from an earlier opening is not reused.
        m_callback              = null;
        if(hash_param.ContainsKey("callback"))
        {
            m_callback          = (string)hash_param["callback"];
        }
        m_fc_list.Clear();

        AddParam(hash_param, "equip_pos", m_equip_pos);
        RenderView(hash_param);
    }

    //退出界面
    public override IEnumerator action_close(Hashtable hash_param)
    {
        yield return StartCoroutine(base.action_close(hash_param));
        if(!string.IsNullOrEmpty(m_callback))
        {
            // Callbacks containing CombatMode fire only while CanOperateDragon() is true. Any
            // other callback always fires.
            if (DragonModel.CanOperateDragon() || !m_callback.Contains("CombatMode"))
            {
                MsgManager.Broadcast(m_callback, new Hashtable());
            }
        }
        m_callback              = null;
        
        RenderView(hash_param);
    }

    //携带装备界面
    public IEnumerator action_hero_select_equip_page(Hashtable hash_param)
    {
        m_equip_pos             = (int)hash_param["equip_pos"];
        m_cur_select_equip      = new HeroSvrEquipment();
        // -1 marks no selection until one is chosen below.
        m_cur_select_equip.m_svr_equip_id = -1;        
        m_svr_equip_list        = EquipmentModel.GetPlanEquipPackageList(m_equip_pos, m_plan_id);
        // Filters apply to the slot list, so the selection is checked against the filtered list
        // afterwards.
        m_svr_equip_list        = EquipmentModel.FilterSvrEquipBriefList(m_svr_equip_list, m_fc_list);
        // A selection passed in, such as one from the refresh action, takes priority. Otherwise
        // the worn item is chosen. If nothing is worn, the first unworn entry (m_plan_pos -1) in
        // the list is chosen.
        if (hash_param.ContainsKey("cur_select_equip"))
        {
            m_cur_select_equip = (HeroSvrEquipment)hash_param["cur_select_equip"];
        }
        else
        {            
            m_cur_select_equip  = EquipmentModel.GetDressPlanEquip(m_equip_pos, m_plan_id);
            //去除横杆类型的
            if (m_cur_select_equip.m_svr_equip_id == -1)
            {
                for (int i = 0, imax = m_svr_equip_list.Count; i < imax; ++i)
                {
                    HeroSvrEquipment tmp_equip = m_svr_equip_list[i];
                    if(tmp_equip.m_plan_pos == -1)
                    {
                        m_cur_select_equip = tmp_equip;
                        break;
                    }
                }
            }
        }
        //是否选中者过滤的装备中。
        bool is_in_filter_rs = false;
        // Example: if the filter removed the selected id 7, is_in_filter_rs stays false. The
        // selection then falls back to the first filtered entry, or to id -1 if the list is empty.
        for(int i = 0; i < m_svr_equip_list.Count; ++i)
        {
            if(m_svr_equip_list[i].m_svr_equip_id==m_cur_select_equip.m_svr_equip_id)
            {
                is_in_filter_rs = true;
            }
        }
        //如果没有在过滤的装备中，切换选中的展示装备。
        if(is_in_filter_rs==false)
        {
            m_cur_select_equip.m_svr_equip_id   = -1;  
            if (m_svr_equip_list.Count>0)
            {
                m_cur_select_equip = m_svr_equip_list[0];
            }
        }
        // The comparison is recomputed only when something is selected. Otherwise the previous
        // dictionary is passed on.
        if(m_cur_select_equip.m_svr_equip_id != -1)
        {
            m_equip_compare_dic = new Dictionary<int, List<EquipBuffBrief>>();
            if (m_cur_select_equip.m_svr_equip_id != -1)
            {
                m_equip_compare_dic = EquipmentModel.CompareTwoEquipBuffChange(m_cur_select_equip, m_equip_pos, m_plan_id);
            }
        }
        HeroSvrEquipment dressed_equip = EquipmentModel.GetDressPlanEquip(m_equip_pos, m_plan_id);
        // Whether something is worn is decided by m_id rather than m_svr_equip_id.
        bool has_dressed    = !(dressed_equip.m_id == -1);
        AddParam(hash_param, "has_dressed", has_dressed);
        AddParam(hash_param, "equip_pos", m_equip_pos);
        AddParam(hash_param, "svr_equip_list", m_svr_equip_list);
        AddParam(hash_param, "cur_select_equip", m_cur_select_equip);
        AddParam(hash_param, "compare_dic", m_equip_compare_dic);
        RenderView(hash_param);
        yield break;
    }
    //刷新当前装备界面
    public IEnumerator action_refresh_hero_select_equip_page(Hashtable hash_param)
    {
        // New filter items replace the stored ones only when fi_list is present.
        if(hash_param.ContainsKey("fi_list"))
        {
            m_fc_list.Clear();
            m_fc_list.AddRange((List<FilterItem>)hash_param["fi_list"]);
        }
        // Re-reads the selected equipment by id so the page uses its current state.
        m_cur_select_equip      = EquipmentModel.GetSvrPlanEquipment(m_cur_select_equip.m_svr_equip_id,m_plan_id);
        Hashtable param         = new Hashtable();
        param.Add("equip_pos", m_equip_pos);
        // The selection is passed on only if it still resolves. Otherwise the page action picks
        // one itself.
        if(m_cur_select_equip.m_svr_equip_id!=-1)
        {
            param.Add("cur_select_equip", m_cur_select_equip);
        }
        MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_hero_select_equip_page"), param);
        RenderView(hash_param);
        yield break;
    }
    //退出当前装备界面
    public IEnumerator action_hero_select_equip_back_btn(Hashtable hash_param)
    {
        MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_close"), new Hashtable());    
        RenderView(hash_param);
        yield break;
    }

    //选择装备
    public IEnumerator action__d_equip_item(Hashtable hash_param)
    {    
        Transform tran          = (Transform)hash_param["button"];
        // The equipment id is the first parameter encoded in the clicked button's name. A
        // non-numeric value is logged and ignored.
        List<string> param_list = Util.GetParamList(tran.name);
        long equip_id           = 0;
        if (!long.TryParse(param_list[0], out equip_id))
        {
            Debug.LogError("param error");
            yield break;
        }
        m_cur_select_equip      = EquipmentModel.GetSvrPlanEquipment(equip_id,m_plan_id);
        m_equip_compare_dic     = EquipmentModel.CompareTwoEquipBuffChange(m_cur_select_equip, m_equip_pos, m_plan_id);
        AddParam(hash_param, "cur_select_equip", m_cur_select_equip);
        AddParam(hash_param, "compare_dic", m_equip_compare_dic);
        RenderView(hash_param);
    }

    //装备详细信息
    public IEnumerator action_check_detail_btn(Hashtable hash_param)
    {
        Hashtable param = new Hashtable();
        param.Add("status", 1);
        param.Add("svr_equip", m_cur_select_equip);
        // The detail window is given the refresh action as its callback, so this page can be
        // updated from it.
        param.Add("callback", MsgHelper.Action(m_cur_plugin, "action_refresh_hero_select_equip_page"));
        MsgManager.Broadcast(MsgHelper.Action("ForgePack", "action_open"), param);
        RenderView(hash_param);
        yield break;
    }

    public IEnumerator action_unload_btn(Hashtable hash_param)
    {
        // Unloading requires a selected item that is worn in the plan.
        if(m_cur_select_equip.m_svr_equip_id == -1 || m_cur_select_equip.m_plan_pos == -1)
        {
            Debug.LogError("you must select one equipment or the equipment not wear");
            yield break;
        }
        MdNetParam mdnp;
        if (m_plan_id == 0)
        {
            // Plan 0 uses the plain put-off request with the item's m_pos. Other plans use the
            // plan request with the item's m_plan_pos and flag 1.
            mdnp = EquipmentModel.RequestPutOffEquip(m_cur_select_equip.m_svr_equip_id, m_cur_select_equip.m_pos);
        }
        else
        {
            mdnp = CombatModeModel.RequestSetDragonPlanEquip(m_plan_id, m_cur_select_equip.m_svr_equip_id, m_cur_select_equip.m_plan_pos, 1);
        }
        yield return StartCoroutine(NetProtocol.SyncRequest(mdnp));
        int err_code            = NetProtocol.GetErrCode(mdnp);
        // On error the page is not refreshed.
        if (err_code != 0)
        {
            yield break;
        }
        MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_refresh_hero_select_equip_page"), new Hashtable());
    }
    public IEnumerator action_wear_btn(Hashtable hash_param)
    {
        if(m_cur_select_equip.m_svr_equip_id == -1 || m_cur_select_equip.m_plan_pos != -1)
        {
            Debug.LogError("you must select one equipment or the equipment is already weared ");
            yield break;
        }
        // Only soul equipment with m_end_time at or below 0 on the current dragon plan asks for
        // confirmation. Everything else goes straight to action_ok_wear.
        if(m_cur_select_equip.m_ge.m_category == EquipmentModel.EQUIP_CATEGORY.SOUL
            && m_cur_select_equip.m_end_time <= 0 && m_plan_id == DragonModel.GetDragonPlanId())
        {           
            Hashtable err_param = new Hashtable();
            err_param.Add("status", 0);
            // This branch requires m_end_time <= 0, so the value here is m_up_effect_time. It is
            // clamped at 0 before formatting, so -5 is passed as 0.
            long up_effect_time = m_cur_select_equip.m_end_time <= 0 ? m_cur_select_equip.m_up_effect_time : m_cur_select_equip.m_end_time - TimerManager.GameTime();
            if (up_effect_time < 0)
            {
                up_effect_time = 0;
            }
            err_param.Add("content", DocmData.GetEscLabel(47218, Util.SecToString(up_effect_time)));
            err_param.Add("button_num", 2);
            err_param.Add("left_btn_lb", DocmData.GetLabel(47012));
            err_param.Add("right_btn_lb", DocmData.GetLabel(17));
            // Only the left button carries a callback, and that callback performs the wear.
            err_param.Add("left_callback", MsgHelper.Action(m_cur_plugin, "action_ok_wear"));
            MsgManager.Broadcast(MsgHelper.Action("Error", "action_open"), err_param);
        }
        else
        {
            MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_ok_wear"), new Hashtable());
        }
    }
    public IEnumerator action_ok_wear(Hashtable hash_param)
    {
        MdNetParam mdnp;
        if (m_plan_id == 0)
        {
            // Both requests target the slot. The plan request adds flag 0, where unloading uses
            // flag 1.
            mdnp = EquipmentModel.RequestPutOnEquip(m_cur_select_equip.m_svr_equip_id, m_equip_pos);
        }
        else
        {
            mdnp = CombatModeModel.RequestSetDragonPlanEquip(m_plan_id, m_cur_select_equip.m_svr_equip_id, m_equip_pos, 0);
        }
        yield return StartCoroutine(NetProtocol.SyncRequest(mdnp));
        int err_code            = NetProtocol.GetErrCode(mdnp);
        if (err_code != 0)
        {
            yield break;
        }
        // A successful wear closes the window, which also fires the stored callback.
        MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_close"), new Hashtable());
    }
    public IEnumerator action_soul_help_info_btn(Hashtable hash_param)
    {
        Hashtable param = new Hashtable();
        param.Add("src_type", (int)HELP_INFO_SRC_TYPE.FORGE_SOUL);
        MsgManager.Broadcast(MsgHelper.Action("HelpInfo", "action_open"), param);
        yield break;
    }
    public IEnumerator action_filter_btn(Hashtable hash_param)
    {
        // With no filters chosen yet, the full filter list is loaded as the starting set.
        if(m_fc_list.Count==0)
        {
            m_fc_list = BuffInfoModel.GetAllFilterItemList();
        }
        Hashtable param = new Hashtable();
        param.Add("fi_list", m_fc_list);        
        // The refresh action reads fi_list, the same key this list is sent under.
        param.Add("call_back_action", MsgHelper.Action(m_cur_plugin, "action_refresh_hero_select_equip_page"));
        MsgManager.Broadcast(MsgHelper.Action("ForgeFilter", "action_open"), param);
        yield break;
    }
}

/*
 * Controls the dragon plan screen: it fetches the plan detail from CombatModeModel, hands it to
 * the view under "plan_detail", and turns button clicks into broadcasts that open other plugins.
 * Handlers read ids back from the GameObject names that CombatModeView assigns: the plan id from
 * the row name and the slot position from the equipment item name. Both are used as 1-based
 * indexes into m_plan_brief_list. The rename and equipment windows get action_refresh as their
 * callback, so the plan data is fetched and rendered again when they call it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CombatModeCtl : WindowBaseCtl
{
    int item_id;
    int gem_num;

    DragonPlanDetail m_hero_plan_detail = new DragonPlanDetail();
    int m_operate_plan_id = 0;  // 如果打开的不是为0，其他情况为对应的plan_id

    public static void Init(){
        // Links the server player-update message to action_check_need_close, so every player
        // update checks whether this screen may stay open.
        MsgManager.AddListener(MsgHelper.Action("data", "action_svr_player_update"), MsgHelper.Action("CombatMode", "action_check_need_close"), false);
    }

    public override IEnumerator action_open(Hashtable hash_param)
    {
        yield return StartCoroutine(base.action_open(hash_param));

        m_hero_plan_detail = CombatModeModel.GetDragonPlanDetail();
        AddParam(hash_param, "plan_detail", m_hero_plan_detail);
        RenderView(hash_param);
    }

    public override IEnumerator action_close(Hashtable hash_param)
    {
        ClearParam(hash_param);
        RenderView(hash_param);
        yield break;
    }

    /// <summary>
    /// Callback target for the rename and equipment windows: re-reads the plan detail and renders
    /// it again.
    /// </summary>
    IEnumerator action_refresh(Hashtable hash_param)
    {
        m_hero_plan_detail = CombatModeModel.GetDragonPlanDetail();
        AddParam(hash_param, "plan_detail", m_hero_plan_detail);
        RenderView(hash_param);
        yield break;
    }

    IEnumerator action_rename_btn(Hashtable hash_param)
    {
        // 获取plan_id
        Transform button = (Transform)hash_param["button"];
        // The button sits two levels below the plan row, whose name starts with the plan id. Ids
        // are 1-based, so plan 1 is m_plan_brief_list[0].
        m_operate_plan_id = int.Parse(Util.GetParamList(button.transform.parent.parent.name)[0]);
        Hashtable param = new Hashtable();
        param.Add("plan_id", m_operate_plan_id);
        param.Add("plan_name", m_hero_plan_detail.m_plan_brief_list[m_operate_plan_id-1].m_plan_name);
        param.Add("callback", MsgHelper.Action(m_cur_plugin, "action_refresh"));
        MsgManager.Broadcast(MsgHelper.Action("CombatModeChangeName", "action_open"), param);
        yield break;
    }

    IEnumerator action_skill_preset_btn(Hashtable hash_param)
    {
        // 获取plan_id
        Transform button = (Transform)hash_param["button"];
        m_operate_plan_id = int.Parse(Util.GetParamList(button.transform.parent.parent.name)[0]);
        Hashtable param = new Hashtable();
        
        param.Add("plan_id", m_operate_plan_id);
        MsgManager.Broadcast(MsgHelper.Action("DragonSkill", "action_open"), param);
        yield break;
    }

    IEnumerator action_back_btn(Hashtable hash_param)
    {
        RenderView(hash_param);
        MsgManager.Broadcast(MsgHelper.Action("Hero", "action_open"), hash_param);
        yield break;
    }

    IEnumerator action__d_equipment_item(Hashtable hash_param)
    {
        Transform button = (Transform)hash_param["button"];
        // The slot position comes from the button's own name and the plan id from three levels up;
        // both are 1-based list indexes.
        int pos = int.Parse(Util.GetParamList(button.transform.name)[0]);
        int plan_id = int.Parse(Util.GetParamList(button.transform.parent.parent.parent.name)[0]);

        // Without a workshop above level 0, no slot can be used, whatever its status.
        if (BuildingModel.GetMaxLevelByFunction((int)FUNCTION_BUILDING.WORKSHOP) <= 0)
        {
            SetErrorWindow(DocmData.GetErrorDesc((int)ERROR_ID.BUILDING_CAN_NOT_USE));
            yield break;
        }

        DragonEquip hero_equip = m_hero_plan_detail.m_plan_brief_list[plan_id - 1].m_equip_list[pos - 1];
        switch (hero_equip.m_equip_pos.m_status)
        {
            case (int)DOC_EQUIP_STATUS_TYPE.LOCK:
                SetErrorWindow(DocmData.GetErrorDesc((int)ERROR_ID.EQUIP_POS_LOCK));
                break;
            case (int)DOC_EQUIP_STATUS_TYPE.EMPTY:
            // Empty and filled slots both open the selection window. If the package holds no
            // equipment for this position, a two-button prompt offers forging through
            // action_ok_forge instead.
            case (int)DOC_EQUIP_STATUS_TYPE.HAVE:
                //请求数据
                List<HeroSvrEquipment> m_svr_equip_list = EquipmentModel.GetEquipPackageList(pos);
                if (m_svr_equip_list.Count <= 0)
                {
                    Hashtable info_param = new Hashtable();
                    info_param.Add("button_num", (int)INFORM_BUTTON_NUM_TYPE.DOUBLE_BUTTON);
                    info_param.Add("title", DocmData.GetLabel(49291));
                    info_param.Add("content", DocmData.GetLabel(49292));
                    info_param.Add("left_btn_lb", DocmData.GetLabel(17));
                    info_param.Add("right_btn_lb", DocmData.GetLabel(49293));
                    info_param.Add("right_callback", MsgHelper.Action(m_cur_plugin, "action_ok_forge"));
                    MsgManager.Broadcast(MsgHelper.Action("PromptInfo", "action_open"), info_param);
                    yield break;
                }
                Hashtable param = new Hashtable();
                param.Add("pos", pos);
                param.Add("plan_id", plan_id);
                param.Add("callback", MsgHelper.Action(m_cur_plugin, "action_refresh"));
                MsgManager.Broadcast(MsgHelper.Action("HeroSelectEquip", "action_open"), param);
                break;
            default:
                break;
        }

    }

    /// <summary>
    /// Shows the error window, in plain-text mode by default.
    /// </summary>
    void SetErrorWindow(string content, int status = (int)ERROR_WND_STATUS_TYPE.SHOW_TEXT)
    {
        Hashtable hash = new Hashtable();
        hash.Add("status", status);
        hash.Add("content", content);
        MsgManager.Broadcast(MsgHelper.Action("Error", "action_open"), hash);
    }

    IEnumerator action_total_boost_btn(Hashtable hash_param)
    {
        // 获取plan_id
        Transform button = (Transform)hash_param["button"];
        m_operate_plan_id = int.Parse(Util.GetParamList(button.transform.parent.parent.name)[0]);
        //产生数据　屏蔽displayInfo
        DragonPlanBrief hpb = m_hero_plan_detail.m_plan_brief_list[m_operate_plan_id - 1];
        // Builds the buff summary from the plan's current equipment list and shows it in the
        // total-buff window.
        List<BuffReward> buff_list = CombatModeModel.GetPlanBuffList(m_operate_plan_id, hpb.m_equip_list);

        Hashtable param = new Hashtable();
        param.Add("buff_list", buff_list);
        MsgManager.Broadcast(MsgHelper.Action("CombatModeTotalBuff", "action_open"), param);
        yield break;
    }

    IEnumerator action_ok_forge(Hashtable hash_param)
    {
        // Opens the quest guide for the camp and closes this screen.
        Hashtable param = new Hashtable();
        param.Add("quest_guide_type", (int)QUEST_GUIDE_TYPE.CAMP);
        MsgManager.Broadcast(MsgHelper.Action("QuestGuide", "action_open"), param);
        MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_close"), null);
        yield break;
    }

    public IEnumerator action_help_btn(Hashtable hash_param)
    {
        Hashtable hash_table = new Hashtable();
        hash_table.Add("src_type", (int)HELP_INFO_SRC_TYPE.COMBAT_MODE);

        MsgManager.Broadcast(MsgHelper.Action("HelpInfo", "action_open"), hash_table);

        yield break;
    }

    IEnumerator action_check_need_close(Hashtable hash_param)
    {
        // When the dragon can no longer be operated, closes the screen after the current frame
        // ends.
        if (DragonModel.CanOperateDragon() == false)
        {
            yield return new WaitForEndOfFrame();
            MsgManager.Broadcast(MsgHelper.Action("CombatMode", "action_close"), null);
        }
    }
}

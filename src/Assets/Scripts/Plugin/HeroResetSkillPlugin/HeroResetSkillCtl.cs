/*
 * Controls the window that resets skills for the hero or for the dragon or monster skill types,
 * optionally within a combat plan. Opening picks the reset item that matches the requested skill
 * type and passes it to the view. The use button sends a reset request that spends the owned item.
 * The buy button goes through a consume reminder when the price reaches a threshold. The direct
 * buy and the confirmed buy both end in action_buy_use_btn_callback. On success both request paths
 * close the window and refresh the skill tree tab with re_pos set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//重置英雄职业类
public class HeroResetSkillCtl : WindowBaseCtl
{
    Item m_item;
    /// <summary>
    /// 0 selects the hero reset, the DRAGON value selects the dragon reset, and any other value
    /// selects the monster reset. This applies both at open and in the request handlers.
    /// </summary>
    int m_skill_type;
    /// <summary>
    /// 0 means no plan, so dragon and monster resets use the plain requests rather than the plan
    /// request. The hero reset ignores it.
    /// </summary>
    int m_plan_id;

    public HeroResetSkillCtl()
    {
    }

    //打开界面
    public override IEnumerator action_open(Hashtable hash_param)
    {
        yield return StartCoroutine(base.action_open(hash_param));
        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }
        ClearParam(hash_param);
        // Cast without a check, so skill_type must be present in the open parameters.
        m_skill_type = (int)hash_param["skill_type"];
        if (m_skill_type == 0)
        {
            m_item              = ItemModel.GetItemById(350);
        }
        else if (m_skill_type == (int)HeroSkillModel.SkillType.DRAGON)
        {
            m_item = ItemModel.GetItemById(213);
        }
        else
        {
            m_item              = ItemModel.GetItemById(297);
        }
        // Reset to 0 on every open, so a plan id from an earlier opening does not carry into one
        // that passes no plan_id.
        m_plan_id = 0;
        if (hash_param.ContainsKey("plan_id"))
        {
            m_plan_id = (int)hash_param["plan_id"];
        }
        AddParam(hash_param, "item", m_item);
        RenderView(hash_param);
    }
    //退出界面
    public override IEnumerator action_close(Hashtable hash_param)
    {
        ClearParam(hash_param);
        RenderView(hash_param);
        yield break;
    }
    IEnumerator action_topright_button(Hashtable hash_param)
    {
        MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_close"), new Hashtable());
        yield break;
    }
    IEnumerator action_buy_use_btn(Hashtable hash_param)
    {
        // Below the reminder threshold the confirmation is skipped and the callback action is
        // broadcast at once. For example, a price of 50 against a threshold of 100 goes straight
        // through. Otherwise ConsumeRemind receives the same callback action to run on
        // confirmation.
        if (ItemModel.GetItemNowPrice(m_item.m_id) < DataUtil.GetConsumeRemind())
        {
            MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_buy_use_btn_callback"), new Hashtable());
            yield break;
        }
        string call_back = MsgHelper.Action(m_cur_plugin, "action_buy_use_btn_callback");
        string content = DocmData.GetLabel(16023);
        MdUtil.ConsumeRemind(call_back,content,new Hashtable(),string.Empty,string.Empty,string.Empty);
    }

    IEnumerator action_buy_use_btn_callback(Hashtable hash_param)
    {
        MdNetParam mdnp;
        // Paid path: the hero and plain resets pass flag 1 with the current price. Plan resets
        // pass the kind (0 for dragon, 1 for monster) with the current price.
        if (m_skill_type == 0)
        {
            mdnp = HeroModel.RequestResetSkill(1, ItemModel.GetItemNowPrice(m_item.m_id), m_item.m_id);
        }
        else if (m_skill_type == (int)HeroSkillModel.SkillType.DRAGON)
        {
            if (m_plan_id == 0)
            {
                mdnp = DragonModel.RequestResetDragonSkill(1, ItemModel.GetItemNowPrice(m_item.m_id), m_item.m_id);
            }
            else
            {
                mdnp = CombatModeModel.RequestResetDragonPlanSkill(m_plan_id, 0, ItemModel.GetItemNowPrice(m_item.m_id), m_item.m_id);
            }
        }
        else
        {
            if (m_plan_id == 0)
            {
                mdnp = DragonModel.RequestResetMonsterSkill(1, ItemModel.GetItemNowPrice(m_item.m_id), m_item.m_id);
            }
            else
            {
                mdnp = CombatModeModel.RequestResetDragonPlanSkill(m_plan_id, 1, ItemModel.GetItemNowPrice(m_item.m_id), m_item.m_id);
            }
        }
        yield return StartCoroutine(NetProtocol.SyncRequest(mdnp));

        int error_code = NetProtocol.GetErrCode(mdnp);
        // Closes the window first, then asks the skill tree tab to refresh with re_pos true.
        if (error_code == 0)
        {
            MsgManager.Broadcast(MsgHelper.Action("HeroResetSkill", "action_close"), null);
            Hashtable param = new Hashtable();
            param.Add("re_pos", true);
            MsgManager.Broadcast(MsgHelper.Action("refresh", "hero_skill_tree_tab"), param);
        }
    }
    IEnumerator action_use_btn(Hashtable hash_param)
    {
        MdNetParam mdnp;
        // Item path: the hero and plain resets pass flag 0 with the current price. Plan resets
        // pass price 0, and only the item id accompanies the kind.
        if (m_skill_type == 0)
        {
            mdnp = HeroModel.RequestResetSkill(0, ItemModel.GetItemNowPrice(m_item.m_id), m_item.m_id);
        }
        else if (m_skill_type == (int)HeroSkillModel.SkillType.DRAGON)
        {
            if (m_plan_id == 0)
            {
                mdnp = DragonModel.RequestResetDragonSkill(0, ItemModel.GetItemNowPrice(m_item.m_id), m_item.m_id);
            }
            else
            {
                mdnp = CombatModeModel.RequestResetDragonPlanSkill(m_plan_id, 0, 0, m_item.m_id);
            }
        }
        else
        {
            if (m_plan_id == 0)
            {
                mdnp = DragonModel.RequestResetMonsterSkill(0, ItemModel.GetItemNowPrice(m_item.m_id), m_item.m_id);
            }
            else
            {
                mdnp = CombatModeModel.RequestResetDragonPlanSkill(m_plan_id, 1, 0, m_item.m_id);
            }
        }
        yield return StartCoroutine(NetProtocol.SyncRequest(mdnp));

        int error_code = NetProtocol.GetErrCode(mdnp);
        if (error_code == 0)
        {
            MsgManager.Broadcast(MsgHelper.Action("HeroResetSkill", "action_close"), null);
            Hashtable param = new Hashtable();
            param.Add("re_pos", true);
            MsgManager.Broadcast(MsgHelper.Action("refresh", "hero_skill_tree_tab"), param);
        }
    }
}

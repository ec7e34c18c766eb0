/*
 * Collects the reinforcement actions held at the consulate, together with qualifying joint attack
 * actions, and derives the consulate's capacity from them. GetConsulateSpace depends on
 * GetReinforceList for its used count. The two request builders only create parameters and return
 * them.
 */
using System.Collections.Generic;
using System;

public class ConsulateModel
{
    /// <summary>
    /// 返回领馆增援action列表
    /// </summary>
    /// <returns></returns>
    public static List<ActionDetail> GetReinforceList()
    {
        // Walks backwards so that removing an item does not shift entries still to be visited;
        // only reinforcements with CONSULATE status remain.
        List<ActionDetail> action_list = ActionModel.GetActionDetailList((int)(Const.ACTION_ENUM.SPECIAL_REINFORCE), 1);
        for (int i = action_list.Count - 1; i >= 0; i--)
        {
            ActionDetail action = action_list[i];
            if (action.m_action_status != (int)Const.ACTION_STATUS.CONSULATE)
            {
                action_list.Remove(action);
            }
        }

        //加入共同作战的action
        List<ActionDetail> alliance_action_list = ActionModel.GetActionDetailList((int)(Const.ACTION_ENUM.ALLIANCE_MASS_ATTACK), 1);
        for (int i = alliance_action_list.Count - 1; i >= 0; i--)
        {
            ActionDetail action = alliance_action_list[i];
            // Alliance mass attack actions join the list only when their rally status is 1.
            if (RallyWarModel.GetRallyStatus(action.m_action_id) == 1)
            {
                action_list.Add(action);
            }
        }
        //按时间进行排序
        action_list.Sort(delegate(ActionDetail x, ActionDetail y)
        {
            return x.m_time_begin.CompareTo(y.m_time_begin);
        });
        return action_list;
    }

    /// <summary>
    /// 获取领馆空间相关数据
    /// </summary>
    /// <returns></returns>
    public static ConsulateSpace GetConsulateSpace()
    {
        ConsulateSpace space = new ConsulateSpace();
        space.m_total = BuffModel.GetTotalBuff(199, true);

        int used = 0;
        List<ActionDetail> action_list = GetReinforceList();
        for (int i = 0; i < action_list.Count; i++)
        {
            // The cast requires every listed action to carry ActionParamMarch. m_left can go
            // negative when the used count exceeds the total; for example, 900 used of 800 gives
            // -100.
            ActionParamMarch param = (ActionParamMarch)action_list[i].m_param;
            used += param.m_total_num;
        }
        space.m_used = used;
        space.m_left = space.m_total - space.m_used;
        return space;
    }

    /// <summary>
    /// 召回增援
    /// </summary>
    /// <param name="action_id"></param>
    /// <returns></returns>
    public static MdNetParam RequestRecall(long action_id)
    {
        MdNetParam param = new MdNetParam(Const.s_server_url, "repatriate");
        param.AddParam("key0", action_id);
        return param;
    }

    /// <summary>
    /// 请求一键召回
    /// </summary>
    /// <returns></returns>
    public static MdNetParam RequestDismiss()
    {
        MdNetParam param = new MdNetParam(Const.s_server_url, "sendback_all_reinforce");
        return param;
    }
}

/*
 * Picks the reward list for the requested rank type from the solo event detail or the alliance
 * event detail. It hands that list to the view, with the type as an int. Closing runs the base
 * close and renders again.
 */
using System;
using System.Collections;
using System.Collections.Generic;

// The rank rewards of a theme event: opened with "theme_reward_type" (THEME_RANK_REWARD_TYPE).
public class ThemeEventRankRewardsCtl : WindowBaseCtl
{
    public override IEnumerator action_open(Hashtable hash_param)
    {
        yield return StartCoroutine(base.action_open(hash_param));
        int reward_type = Convert.ToInt32(hash_param["theme_reward_type"]);
        List<ThemeEventReward> reward_list = new List<ThemeEventReward>();
        // A type that matches no case keeps the empty list made above.
        switch ((THEME_RANK_REWARD_TYPE)reward_type)
        {
            case THEME_RANK_REWARD_TYPE.THEME_RANK_REWARD:
                reward_list = ThemeEventModel.GetEventDetail().m_rank_reward;
                break;
            case THEME_RANK_REWARD_TYPE.AL_THEME_RANK_REWARD:
                reward_list = ThemeEventModel.GetAllianceEventDetail().m_rank_reward;
                break;
            case THEME_RANK_REWARD_TYPE.AL_THEME_CONTRIBUTION_RANK_REWARD:
                reward_list = ThemeEventModel.GetAllianceEventDetail().m_contribution_rank_reward;
                break;
        }
        AddParam(hash_param, "theme_reward_type", reward_type);
        // A null list from the model is replaced with an empty one, so the view always receives a
        // list.
        AddParam(hash_param, "reward_list", reward_list ?? new List<ThemeEventReward>());
        RenderView(hash_param);
    }

    public override IEnumerator action_close(Hashtable hash_param)
    {
        yield return StartCoroutine(base.action_close(hash_param));
        RenderView(hash_param);
    }

    public IEnumerator action_close_btn(Hashtable hash_param)
    {
        MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_close"), null);
        yield break;
    }
}

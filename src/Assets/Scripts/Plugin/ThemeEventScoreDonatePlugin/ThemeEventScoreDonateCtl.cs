/*
 * Drives a score donation window. On open it copies total_score, target_uid and goal from the
 * parameters and passes them on to the view. When the view reports a donate amount, it sends the
 * donation request for the stored target and refreshes the theme event window only if the request
 * had no error. It then closes the member selection window and itself whatever the result.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class ThemeEventScoreDonateCtl : WindowBaseCtl
{
    int m_event_total_scores;
    int m_event_score_donate;
    int m_goal;
    int m_target_uid = -1;

    IEnumerator action_init(Hashtable hash_param)
    {
        yield return StartCoroutine(base.action_init(hash_param));
    }

    public override IEnumerator action_open(Hashtable hash_param)
    {
        yield return StartCoroutine(base.action_open(hash_param));
        m_event_total_scores = (int)hash_param["total_score"];
        m_target_uid = (int)hash_param["target_uid"];
        m_goal = (int)hash_param["goal"];
        AddParam(hash_param, "total_score", m_event_total_scores);
        AddParam(hash_param, "target_uid", m_target_uid);
        AddParam(hash_param, "goal", m_goal);

        RenderView(hash_param);
    }

    public override IEnumerator action_close(Hashtable hash_param)
    {
        yield return StartCoroutine(base.action_close(hash_param));
        RenderView(hash_param);
    }

    public IEnumerator action_back_btn(Hashtable hash_param)
    {
        MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_close"), null);
        yield break;
    }

    public IEnumerator action_donate_btn(Hashtable hash_param)
    {
        RenderView(hash_param);
        yield break;
    }

    public IEnumerator action_donate_btn_callback(Hashtable hash_param)
    {
        // The amount arrives boxed as an int from the view's donate button.
        int donate_score = (int)hash_param["donate_score"];
        MdNetParam mdnp = ThemeEventModel.RequestDonateScore (m_target_uid, donate_score);
        yield return StartCoroutine(NetProtocol.SyncRequest(mdnp));
        bool has_net_error = NetProtocol.GetErrCode(mdnp, true) != 0;
        if (!has_net_error)
        {
            MsgManager.Broadcast(MsgHelper.Action("ThemeEvent", "action_refresh_window"), null);
        }
        MsgManager.Broadcast(MsgHelper.Action("GiftSelectMember", "action_close"), null);
        MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_close"), null);
    }
}

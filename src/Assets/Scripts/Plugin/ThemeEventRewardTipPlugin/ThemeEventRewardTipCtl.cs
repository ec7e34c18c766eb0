/*
 * Controls a reward notice window that is fed a queue of tip details. On open it takes the first
 * detail from the reward_tip_list parameter and passes it to the view as tip_detail. The claim
 * button routes by event type: type 1000 opens the alliance window, and any other type loads mail
 * list 5 from the server and opens the matching mail detail. The ok and close buttons both just
 * broadcast this plugin's close.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class ThemeEventRewardTipCtl : WindowBaseCtl
{
    private EventRewardTipDetail m_tip_detail;
    List<EventRewardTipDetail> m_tip_detail_list;

    IEnumerator action_init(Hashtable hash_param)
    {
        yield return StartCoroutine(base.action_init(hash_param));
    }

    public override IEnumerator action_open(Hashtable hash_param)
    {
        hash_param.Add("close_sound", true);
        yield return StartCoroutine(base.action_open(hash_param));
        // The list is kept by reference, so taking entries out of it also shortens the caller's
        // list.
        m_tip_detail_list = (List<EventRewardTipDetail>)hash_param["reward_tip_list"];
        GetAnEventRewardTipDetail();
        AddParam(hash_param, "tip_detail", m_tip_detail);
        RenderView(hash_param);
    }

    public override IEnumerator action_close(Hashtable hash_param)
    {
        yield return StartCoroutine(base.action_close(hash_param));
        RenderView(hash_param);
        PopTipsCtl.PopTipsShowing = false;
    }

    public IEnumerator action_ok_btn(Hashtable hash_param)
    {
        MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_close"), new Hashtable());
        yield break;
    }

    /// <summary>
    /// On a nonzero error code from the mail request the coroutine stops, and the tip window stays
    /// open without opening any mail.
    /// </summary>
    public IEnumerator action_go_to_claim_btn(Hashtable hash_param)
    {
        if (m_tip_detail.m_event_type == 1000)
        {
            hash_param.Clear();
            hash_param.Add ("status", 2);
            hash_param.Add ("page_status", 0);
            MsgManager.Broadcast (MsgHelper.Action ("Alliance", "action_open"), hash_param);
            MdUtil.CloseAllWindow ("Alliance");
        }
        else
        {
            MdNetParam mdnp = MailModel.RequestSecondMailList(5, m_tip_detail.m_mail_sender_id, UserData.GetUserId(), m_tip_detail.m_mail_id, 1);
            yield return StartCoroutine(NetProtocol.SyncRequest(mdnp));
            int err_code = NetProtocol.GetErrCode(mdnp, true);
        
            if (err_code != 0)
            {
                yield break;
            }
            DetailMailList detail_mail_list = MailModel.GetDetailMailList(5);
            MailBrief mb = new MailBrief();
            MailDetail detail = new MailDetail();
            List<MailDetail> detail_list = detail_mail_list.m_mail_detail_list;
            // Picks the first mail detail whose event type is 999. If none matches, the freshly
            // constructed empty brief and detail are sent.
            for (int i = 0; i < detail_list.Count; i++)
            {
                if (detail_list[i].m_event_type == 999)
                {
                    mb = MailModel.ParseMailBrief(detail_mail_list.m_mail_detail_list[i]);
                    detail = detail_mail_list.m_mail_detail_list[i];
                    break;
                }
            }
            Hashtable map = new Hashtable();
            map.Add("cache_detail_mail", detail_mail_list);
            map.Add("mail_detail", detail);
            map.Add("idx_in_list", 0);
            map.Add("mail_type", 5);
            map.Add("mail_brief", mb);
            map.Add("open_from_event", true);
            MsgManager.Broadcast(MsgHelper.Action("MailDetail", "action_open"), map);
            MdUtil.CloseAllWindow("MailDetail");
        }
        yield break;
    }

    public IEnumerator action_close_btn(Hashtable hash_param)
    {
        MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_close"), new Hashtable());
        yield break;
    }

    /// <summary>
    /// Moves the front detail into m_tip_detail and returns true only when more details remain
    /// after it. Three queued details give true with two left, and one queued detail gives false
    /// with none left. An empty list returns false and leaves m_tip_detail as it was.
    /// </summary>
    public bool GetAnEventRewardTipDetail()
    {
        if(m_tip_detail_list.Count > 0)
        {
            m_tip_detail = m_tip_detail_list[0];
            m_tip_detail_list.RemoveAt(0);
            if(m_tip_detail_list.Count > 0)
            {
                return true;
            }
            return false;
        }
        return false;
    }
}

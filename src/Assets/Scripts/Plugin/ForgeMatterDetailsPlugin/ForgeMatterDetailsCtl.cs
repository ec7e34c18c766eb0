/*
 * Drives the matter details window. On open it reads the "matter" entry from the parameters and
 * picks a page state from its type: a plain material gets the material page, and every other type
 * gets the soul-crystal page. It stores the matter again as "cur_mat" and renders the view. The
 * close button and the background both close the window by broadcasting "action_close" to this
 * window's own plugin.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class ForgeMatterDetailsCtl : WindowBaseCtl
{
    Matter m_cur_mat;

    IEnumerator action_init(Hashtable hash_param)
    {
        yield return StartCoroutine(base.action_init(hash_param));

        yield break;
    }

    public override IEnumerator action_open(Hashtable hash_param)
    {
        yield return StartCoroutine(base.action_open(hash_param));

        // The "matter" entry must be present and must be a Matter, or the cast or the type check
        // below fails.
        m_cur_mat = (Matter)hash_param["matter"];

        // Only MatterType.Matter maps to DETAIL_MATERIAL, so crystals, souls and parts all fall
        // through to DETAIL_SOUL_CRYSTAL.
        if (m_cur_mat.m_matter_type == MatterType.Matter)
        {
            AddParam(hash_param, "page_state", PageState.DETAIL_MATERIAL);
        }
        else
        {
            AddParam(hash_param, "page_state", PageState.DETAIL_SOUL_CRYSTAL);
        }

        AddParam(hash_param, "cur_mat", m_cur_mat);
        RenderView(hash_param);

        yield break;
    }

    public override IEnumerator action_close(Hashtable hash_param)
    {

        yield return StartCoroutine(base.action_close(hash_param));

        RenderView(hash_param);

        yield break;
    }

    //关闭当前详情页
    public IEnumerator action_close_btn(Hashtable hash_param)
    {
        // Closing goes through the broadcast with an empty table, so the normal action_close path
        // runs and not just a re-render.
        MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_close"), new Hashtable());
        RenderView(hash_param);
        yield break;
    }

    public IEnumerator action_black_bg(Hashtable hash_param)
    {
        MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_close"), new Hashtable());
        RenderView(hash_param);
        yield break;
    }
}

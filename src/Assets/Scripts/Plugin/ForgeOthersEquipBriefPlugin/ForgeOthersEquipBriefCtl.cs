/*
 * Drives the window that shows a brief view of one piece of equipment. On open it reads the
 * HeroSvrEquipment under "dragon_svr_equip", adds it back under the same key and renders the view,
 * which reads it from there. The close button closes the window by broadcasting "action_close" to
 * this window's own plugin.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class ForgeOthersEquipBriefCtl : WindowBaseCtl
{
    IEnumerator action_init(Hashtable hash_param)
    {
        yield return StartCoroutine(base.action_init(hash_param));

        yield break;
    }

    public override IEnumerator action_open(Hashtable hash_param)
    {
        yield return StartCoroutine(base.action_open(hash_param));

        // The cast needs the entry to be a HeroSvrEquipment, or be absent.
        HeroSvrEquipment dragon_svr_equip = (HeroSvrEquipment)hash_param["dragon_svr_equip"];

        AddParam(hash_param, "dragon_svr_equip", dragon_svr_equip);
        RenderView(hash_param);

        yield break;
    }

    public override IEnumerator action_close(Hashtable hash_param)
    {

        yield return StartCoroutine(base.action_close(hash_param));

        RenderView(hash_param);

        yield break;
    }

    public IEnumerator action_close_btn(Hashtable hash_param)
    {
        MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_close"), new Hashtable());
        RenderView(hash_param);
        yield break;
    }
}

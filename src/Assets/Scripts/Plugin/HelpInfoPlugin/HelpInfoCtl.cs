/*
 * Opens the help window by reading a source type and an optional id, then asking HelpInfoModel for
 * the matching help items. Those items go to the view as "help_item_list". Closing runs the base
 * close and renders again.
 */
using System;
using System.Collections;
using System.Collections.Generic;

// The help window: opened with a "src_type" (and, for a building, its "id").
public class HelpInfoCtl : WindowBaseCtl
{
    public override IEnumerator action_open(Hashtable hash_param)
    {
        yield return StartCoroutine(base.action_open(hash_param));
        int src_type = Convert.ToInt32(hash_param["src_type"]);
        // When the caller gives no "id", 0 is passed to the lookup.
        int id = hash_param.ContainsKey("id") ? Convert.ToInt32(hash_param["id"]) : 0;
        AddParam(hash_param, "help_item_list", HelpInfoModel.GetHelpItemList(src_type, id));
        RenderView(hash_param);
    }

    public override IEnumerator action_close(Hashtable hash_param)
    {
        yield return StartCoroutine(base.action_close(hash_param));
        RenderView(hash_param);
    }

    IEnumerator action_close_btn(Hashtable hash_param)
    {
        MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_close"), null);
        yield break;
    }
}

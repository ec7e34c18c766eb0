/*
 * Controls a window listing the items ItemModel returns for function 264, and sends
 * DragonModel.RequestDragonSuicide for the one the user picks. A use or buy button stores the item
 * id from the row, then opens the "Error" plugin as a two-button confirm dialog whose OK action
 * calls back into this controller. The callback sends the request, broadcasts a hero status
 * refresh on success and closes the window whether or not the request succeeded.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;

public class DragonSuicidePotionListCtl : WindowBaseCtl
{
    /// <summary>
    /// Written by the button handlers and read by their callbacks, so it links each click to the
    /// confirmation that follows.
    /// </summary>
    int m_item_id;

    public DragonSuicidePotionListCtl()
    {

    }

    private IEnumerator action_init(Hashtable hash_param)
    {
        yield return StartCoroutine(base.action_init(hash_param));
    }

    public override IEnumerator action_open(Hashtable hash_param)
    {
        yield return StartCoroutine(base.action_open(hash_param));

        List<Item> item_list = ItemModel.GetItemsByFunction(264, true, false);
        // The list is added to the parameters before RenderView so the view can build its rows
        // from it.
        AddParam(hash_param, "item_list", item_list);

        RenderView(hash_param);

    }

    public override IEnumerator action_close(Hashtable hash_param)
    {
        yield return StartCoroutine(base.action_close(hash_param));

        RenderView(hash_param);
    }

    public IEnumerator action_back_btn(Hashtable hash_param)
    {
        MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_close"), new Hashtable());
        yield break;
    }

    public IEnumerator action_use_item_btn(Hashtable hash_param)
    {
        Transform btn = (Transform) hash_param["button"];
        // The item id is the first parameter in the name of the button's great-grandparent, so the
        // button must sit three levels below the row object.
        List<string> param = Util.GetParamList(btn.parent.parent.parent.name);

        m_item_id = int.Parse(param[0]);

        string notice_str = string.Empty;
        // When NeedConfirm returns false, its text is replaced by error description 10261.
        if (!ItemModel.NeedConfirm(m_item_id, ref notice_str))
        {
            notice_str = DocmData.GetErrorDesc(10261);
        }

        Hashtable rparam = new Hashtable();
        rparam.Add("status", 1);
        rparam.Add("content", notice_str);
        rparam.Add("button_num", 2);
        rparam.Add("ok_callback", MsgHelper.Action(m_cur_plugin, "action_use_item_btn_callback"));

        MsgManager.Broadcast(MsgHelper.Action("Error", "action_open"), rparam);
        yield break;
    }


    public IEnumerator action_use_item_btn_callback(Hashtable hash_param)
    {
        // Using an owned item sends a price of 0, while the buy path below sends the item's
        // m_price.
        MdNetParam netParam = DragonModel.RequestDragonSuicide(m_item_id, 0);
        yield return StartCoroutine(NetProtocol.SyncRequest(netParam));

        int err_code = NetProtocol.GetErrCode(netParam, true);

        if (err_code == 0)
        {
            MsgManager.Broadcast(MsgHelper.Action("Hero", "action_refresh_hero_status"), new Hashtable());
        }

        // Sent after the request finishes, whatever the error code.
        MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_close"), new Hashtable());
    }

    public IEnumerator action_buy_use_item_btn(Hashtable hash_param)
    {
        Transform btn = (Transform) hash_param["button"];
        List<string> param = Util.GetParamList(btn.parent.parent.parent.name);

        m_item_id = int.Parse(param[0]);

        string notice_str = string.Empty;
        if (!ItemModel.NeedConfirm(m_item_id, ref notice_str))
        {
            notice_str = DocmData.GetErrorDesc(10261);
        }

        Hashtable rparam = new Hashtable();
        rparam.Add("status", 1);
        rparam.Add("content", notice_str);
        rparam.Add("button_num", 2);
        rparam.Add("ok_callback", MsgHelper.Action(m_cur_plugin, "action_buy_use_item_btn_callback"));

        MsgManager.Broadcast(MsgHelper.Action("Error", "action_open"), rparam);

        yield break;
    }

    public IEnumerator action_buy_use_item_btn_callback(Hashtable hash_param)
    {
        Item item = ItemModel.GetItemById(m_item_id);
        MdNetParam netParam = DragonModel.RequestDragonSuicide(m_item_id, item.m_price);
        yield return StartCoroutine(NetProtocol.SyncRequest(netParam));

        int err_code = NetProtocol.GetErrCode(netParam, true);

        if (err_code == 0)
        {
            MsgManager.Broadcast(MsgHelper.Action("Hero", "action_refresh_hero_status"), new Hashtable());
        }

        MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_close"), new Hashtable());

    }
}

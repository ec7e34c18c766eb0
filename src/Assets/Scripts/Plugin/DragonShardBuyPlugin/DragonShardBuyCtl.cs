using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// The dragon shards' shop: the shard items, owned ones used, the others bought and used at once.
public class DragonShardBuyCtl : WindowBaseCtl
{
    // game_item's function of the items that give dragon shards
    private const int DRAGON_SHARD_FUNCTION = 263;

    public override IEnumerator action_open(Hashtable hash_param)
    {
        yield return StartCoroutine(base.action_open(hash_param));

        // a hidden window object is shown again before rendering, because UseItem reopens the
        // window through this action
        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }

        // re_pos defaults to true; UseItem reopens with false so the list keeps its scroll
        // position
        bool re_pos = true;
        if (hash_param.ContainsKey("re_pos"))
        {
            re_pos = (bool)hash_param["re_pos"];
        }

        AddParam(hash_param, "item_list", ItemModel.GetItemsByFunction(DRAGON_SHARD_FUNCTION, true, false));
        AddParam(hash_param, "own", DragonModel.GetSelfDragonShard());
        AddParam(hash_param, "re_pos", re_pos);
        RenderView(hash_param);
    }

    public override IEnumerator action_close(Hashtable hash_param)
    {
        ClearParam(hash_param);
        RenderView(hash_param);
        yield break;
    }

    private IEnumerator action_close_btn(Hashtable hash_param)
    {
        MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_close"), null);
        yield break;
    }

    // an owned item: used for nothing
    private IEnumerator action_use_btn(Hashtable hash_param)
    {
        Transform button = (Transform)hash_param["button"];
        yield return StartCoroutine(UseItem(hash_param, GetItemId(button), 0));
    }

    // an item not owned: bought for its price and used; a price from the reminder up asks first
    private IEnumerator action_buy_use_btn(Hashtable hash_param)
    {
        Transform button = (Transform)hash_param["button"];
        int item_id = GetItemId(button);

        Hashtable callback_param = new Hashtable();
        callback_param.Add("item_id", item_id);
        callback_param.Add("button", button);

        string callback = MsgHelper.Action(m_cur_plugin, "action_buy_use_btn_callback");
        // a price below the consume reminder goes straight to the callback; from the reminder up,
        // MdUtil.ConsumeRemind is given the same callback and param
        if (ItemModel.GetItemNowPrice(item_id) < DataUtil.GetConsumeRemind())
        {
            MsgManager.Broadcast(callback, callback_param);
            yield break;
        }

        MdUtil.ConsumeRemind(callback, DocmData.GetLabel(16023), callback_param);
    }

    private IEnumerator action_buy_use_btn_callback(Hashtable hash_param)
    {
        int item_id = (int)hash_param["item_id"];
        // the price is read again here, so the gems sent are the price at the moment of the
        // callback
        yield return StartCoroutine(UseItem(hash_param, item_id, ItemModel.GetItemNowPrice(item_id)));
    }

    private IEnumerator action_reset_btn(Hashtable hash_param)
    {
        RenderView(hash_param);
        yield break;
    }

    // greys the buttons while the use_item request waits, then shows the new shards
    private IEnumerator UseItem(Hashtable hash_param, int item_id, int gems)
    {
        // rendered before the request so the view can grey the buttons while it waits
        RenderView(hash_param);

        SeqType seq = new SeqType();
        seq.m_window_name = m_cur_plugin;
        seq.m_type = BUTTON_TYPE.DRAGON_SHARD_BUY;
        // the button travels with the sequence so the view can show it again in view_reset_btn
        seq.m_btn = (Transform)hash_param["button"];

        MdNetParam mdnp = ItemModel.RequestUseItem(item_id, gems);
        yield return StartCoroutine(NetParamCtlModel.SyncRequest(seq, mdnp));
        // on an error the window is not reopened, and owned counts and shards stay as drawn
        if (NetProtocol.GetErrCode(mdnp, true) != 0)
        {
            yield break;
        }

        Hashtable param = new Hashtable();
        param.Add("re_pos", false);
        MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_open"), param);
    }

    // the item's id: the first of the button's parents whose name carries it ("[id]...")
    private int GetItemId(Transform button)
    {
        Transform trans = button;
        // walks up until a name carries params; rows are named by the view with the item id in
        // front
        while (trans != null && Util.GetParamList(trans.name).Count == 0)
        {
            trans = trans.parent;
        }
        return int.Parse(Util.GetParamList(trans.name)[0]);
    }
}

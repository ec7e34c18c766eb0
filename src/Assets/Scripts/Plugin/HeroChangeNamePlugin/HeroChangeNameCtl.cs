/*
 * Drives the hero rename window. Opening stores an optional callback action and its parameters,
 * looks up the rename item and the player's current name, and hands them to the view. Each button
 * handler checks the typed name, sends a rename request, and waits for the network round trip. The
 * buy-and-use handler pays the item's current price, and the use handler spends the owned item. On
 * success both broadcast a name-changed refresh and close the window. Closing fires the stored
 * callback, whether or not a rename happened.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//改变英雄的名字控制数据类
public class HeroChangeNameCtl : WindowBaseCtl
{
	/// <summary>
	/// Parameters sent with the callback when the window closes. The field is static, so every
	/// instance shares it, and action_open clears it on each opening.
	/// </summary>
	static Hashtable action_hash;
	/// <summary>
	/// Item that pays for the rename. action_open replaces it, and both button handlers read its
	/// id.
	/// </summary>
	Item item = new Item();
	
	public HeroChangeNameCtl()
	{
    }

	static string action_name = string.Empty;
    //打开界面
    public override IEnumerator action_open(Hashtable hash_param)
    {
        yield return StartCoroutine(base.action_open(hash_param));
        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }
        // Both callback fields are cleared before the parameters are read, so a callback from an
        // earlier opening does not fire again when this opening supplies none.
        action_name = string.Empty;
        action_hash = null;
        if (hash_param.Contains("callback"))
        {
            action_name = (string)hash_param["callback"];
        }
        if (hash_param.Contains("callback_param"))
        {
            action_hash = (Hashtable)hash_param["callback_param"];
        }
        item = ItemModel.GetItemById(208);
        DragonBrief brief = DragonModel.GetSelfDragonBrief();
        // first_open tells the view to clear the prefilled name on the first touch of the input.
        AddParam(hash_param, "first_open", true);
        AddParam(hash_param, "item", item);
        AddParam(hash_param, "name", brief.m_name);
        RenderView(hash_param);
    }
    //退出界面
    public override IEnumerator action_close(Hashtable hash_param)
    {
        // With no callback name, nothing is broadcast. A callback without parameters receives an
        // empty Hashtable instead of null.
        if (action_name != string.Empty)
        {
            if (action_hash != null)
            {
                MsgManager.Broadcast(action_name, action_hash);
            }
            else
            {
                MsgManager.Broadcast(action_name, new Hashtable());
            }
        }
        RenderView(hash_param);
        yield break;
    }
    IEnumerator action_topright_button(Hashtable hash_param)
    {
        MsgManager.Broadcast(MsgHelper.Action("HeroChangeName", "action_close"), null);
        yield break;
    }
    IEnumerator action_buy_use_btn(Hashtable hash_param)
    {
        // The typed name arrives under the label key of the button message.
        string new_name = (string)hash_param["label"];
        // The name rules are checked first, then emptiness, then whether the name matches the
        // current one. Each failure opens an error window and stops before any request is sent.
        if(Util.CheckInputName(new_name,3) != EnumErrType.none)
        {
            SetErrorWindow(DocmData.GetErrorDesc(10123));
            yield break;
        }
        if (string.IsNullOrEmpty(new_name))
        {
            SetErrorWindow(DocmData.GetErrorDesc(10123));
            yield break;
        }
        // Renaming to the unchanged current name is refused with its own error text.
        if (new_name.Equals(DragonModel.GetSelfDragonBrief().m_name))
        {
            SetErrorWindow(DocmData.GetErrorDesc(10032));
            yield break;
        }
        // The buy-and-use path sends flag 1 and the item's current price with no item id.
        // action_use_btn sends flag 0, price 0 and the item id.
        MdNetParam mdnp = HeroModel.RequestChangeHeroName(new_name, 1, ItemModel.GetItemNowPrice(item.m_id));
        yield return StartCoroutine(NetProtocol.SyncRequest(mdnp));

        int error_code = NetProtocol.GetErrCode(mdnp);
        // On a nonzero error code nothing more happens here, and the window stays open.
        if (error_code == 0)
        {
            MsgManager.Broadcast(MsgHelper.Action("refresh", "hero_name_changed"), null);
            yield return MsgManager.Broadcast(MsgHelper.Action("HeroChangeName", "action_close"), null);
        }
    }

    IEnumerator action_use_btn(Hashtable hash_param)
    {
        string new_name = (string)hash_param["label"];
        if (Util.CheckInputName(new_name, 3) != EnumErrType.none)
        {
            SetErrorWindow(DocmData.GetErrorDesc(10123));
            yield break;
        }
        if (string.IsNullOrEmpty(new_name))
        {
            SetErrorWindow(DocmData.GetErrorDesc(10123));
            yield break;
        }
        if (new_name.Equals(DragonModel.GetSelfDragonBrief().m_name))
        {
            SetErrorWindow(DocmData.GetErrorDesc(10032));
            yield break;
        }
        MdNetParam mdnp = HeroModel.RequestChangeHeroName(new_name, 0, 0, item.m_id);
        yield return StartCoroutine(NetProtocol.SyncRequest(mdnp));

        int error_code = NetProtocol.GetErrCode(mdnp);
        if (error_code == 0)
        {
            MsgManager.Broadcast(MsgHelper.Action("refresh", "hero_name_changed"), null);
            yield return MsgManager.Broadcast(MsgHelper.Action("HeroChangeName", "action_close"), null);
        }
    }
    /// <summary>
    /// Opens the shared Error window with a status, 0 by default, and the message text.
    /// </summary>
    private void SetErrorWindow(string content, int status = 0)
    {
        Hashtable param = new Hashtable();
        param.Add("status", status);
        param.Add("content", content);
        MsgManager.Broadcast(MsgHelper.Action("Error", "action_open"), param);
    }
}

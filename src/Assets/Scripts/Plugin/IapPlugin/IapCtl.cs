using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// The store: the gem packs (game_iap) and the running promotions (svr_iap_promote). A buy button
// asks the app store; a paid purchase is checked by the purchase-check server, which grants the gems.
public class IapCtl : WindowBaseCtl
{
    public static void Init()
    {
        // Server updates of the promotions redraw an open store through action_refresh_window.
        MsgManager.AddListener(MsgHelper.Action("data", "action_svr_iap_promote_update"), MsgHelper.Action("Iap", "action_refresh_window"), false);
    }

    public override IEnumerator action_open(Hashtable hash_param)
    {
        yield return StartCoroutine(base.action_open(hash_param));
        // Opening always sends the list back to the top.
        SetIapParam(hash_param, true);
        RenderView(hash_param);
    }

    // the promotions changed: shown again, in place unless the caller asks to go back to the top
    private IEnumerator action_refresh_window(Hashtable hash_param)
    {
        // A closed store ignores updates; the next open reads fresh data anyway.
        if (!gameObject.activeSelf)
            yield break;
        bool re_pos = hash_param.ContainsKey("re_pos") && (bool)hash_param["re_pos"];
        SetIapParam(hash_param, re_pos);
        RenderView(hash_param);
    }

    public override IEnumerator action_close(Hashtable hash_param)
    {
        yield return StartCoroutine(base.action_close(hash_param));
        RenderView(hash_param);
    }

    private IEnumerator action_close_btn(Hashtable hash_param)
    {
        MsgManager.Broadcast(MsgHelper.Action("Iap", "action_close"), null);
        yield break;
    }

    // a gem pack's buy button, in its item "[key]iap_item"
    private IEnumerator action_iap_buy_btn(Hashtable hash_param)
    {
        Transform item = GetItemTrans((Transform)hash_param["button"]);
        if (item == null)
            yield break;
        // The key is the first name parameter, written by IapView.SetIapItemValue. A key no longer
        // in the pack list buys nothing.
        string key = Util.GetParamList(item.name)[0];
        foreach (IapBrief ib in IapModel.GetIapBriefList())
        {
            if (ib.m_key == key)
            {
                yield return StartCoroutine(Purchase(ib.m_key, ib.m_gems));
                yield break;
            }
        }
    }

    // a promotion's buy button, in its item "[instant_id][project_id][end_time]..._item"
    private IEnumerator action_promote_buy_btn(Hashtable hash_param)
    {
        Transform item = GetItemTrans((Transform)hash_param["button"]);
        if (item == null)
            yield break;
        int instant_id;
        // The name parameters follow the IapFromModel.PROMOTE_AD order. A name that does not
        // parse, or a promotion that has gone, ends quietly.
        if (!int.TryParse(Util.GetParamList(item.name)[(int)IapFromModel.PROMOTE_AD.INSTANT_ID], out instant_id))
            yield break;
        IapPromoteBrief ipb;
        if (!IapPromoteModel.TryGetIapPromote(instant_id, out ipb))
            yield break;
        yield return StartCoroutine(Purchase(ipb.m_product_id, ipb.m_get_gems));
    }

    private void SetIapParam(Hashtable hash_param, bool re_pos)
    {
        AddParam(hash_param, "ib_list", IapModel.GetIapBriefList());
        AddParam(hash_param, "ipd_dict", IapPromoteModel.GetIapPromoteDetailDict());
        AddParam(hash_param, "re_pos", re_pos);
    }

    // the list item a button is in: the nearest parent whose name carries parameters
    private static Transform GetItemTrans(Transform button)
    {
        for (Transform trans = button; trans != null; trans = trans.parent)
        {
            // Walking up lets a button nested deeper in the item still find it, as long as no
            // object in between has parameters in its name.
            if (Util.GetParamList(trans.name).Count > 0)
                return trans;
        }
        return null;
    }

    // the app store sells the product; unpaid, nothing more happens. Paid, the receipt is checked:
    // the gems come with the check's answer, or later when the check fails or gets no answer
    private IEnumerator Purchase(string product_id, int gems)
    {
        string receipt = AppStore.Purchase(product_id);
        if (receipt == null)
            yield break;

        MdNetParam check = IapModel.RequestPurchaseCheck(product_id, receipt);
        yield return StartCoroutine(NetProtocol.SyncRequest(check));
        // Any nonzero error opens the delayed-purchase notice with the gem count and skips the
        // conversion tracking.
        if (NetProtocol.GetErrCode(check, false) != 0)
        {
            Hashtable param = new Hashtable();
            param.Add("gem", gems);
            MsgManager.Broadcast(MsgHelper.Action("IapDelayPurchase", "action_open"), param);
            yield break;
        }
        TrackPurchase(gems);
    }

    private static void TrackPurchase(int gems)
    {
        // Only these six gem counts are tracked; any other count sends nothing.
        switch (gems)
        {
            case 10: GoogleConversionTracking.TrackAction(MATEvent.BUY_10_GEMS); break;
            case 50: GoogleConversionTracking.TrackAction(MATEvent.BUY_50_GEMS); break;
            case 100: GoogleConversionTracking.TrackAction(MATEvent.BUY_100_GEMS); break;
            case 240: GoogleConversionTracking.TrackAction(MATEvent.BUY_240_GEMS); break;
            case 665: GoogleConversionTracking.TrackAction(MATEvent.BUY_665_GEMS); break;
            case 1600: GoogleConversionTracking.TrackAction(MATEvent.BUY_1600_GEMS); break;
        }
    }
}

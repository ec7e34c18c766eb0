/*
 * Controller for a window that opens with an optional "gem" amount. action_open copies that value
 * into the view parameters and renders. The OK button broadcasts this window's close action with
 * null parameters.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class IapDelayPurchaseCtl : WindowBaseCtl
{
    public static void Init()
    {
    }

    private IEnumerator action_init(Hashtable hash_param)
    {
        yield return StartCoroutine(base.action_init(hash_param));
        
        yield break;
    }

    public override IEnumerator action_open(Hashtable hash_param)
    {
        LogManager.DebugLog("IapDelayPurchase action_open");
        if (hash_param.ContainsKey("gem"))
        {
            // The value stored under "gem" must be a boxed int, or this unboxing cast throws.
            AddParam(hash_param, "gem", (int)hash_param["gem"]);
        }
        RenderView(hash_param);
        
        yield break;
    }

    public override IEnumerator action_close(Hashtable hash_param)
    {
        RenderView(hash_param);
        yield break;
    }

    public IEnumerator action_ok_btn(Hashtable hash_param)
    {
        MsgManager.Broadcast(MsgHelper.Action("IapDelayPurchase", "action_close"), null);
        yield break;
    }
}

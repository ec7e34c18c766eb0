/*
 * Shows a timed tip: each open restarts a countdown of the detail's stay time, after which the tip
 * broadcasts its own close.
 */
using System.Collections;
using System.Collections.Generic;

public class TipCtl : WindowBaseCtl
{
    private bool m_is_showing = false;

    public override IEnumerator action_init(Hashtable map)
    {
        yield return StartCoroutine(base.action_init(map));
        m_is_showing = false;
    }

    public override IEnumerator action_open(Hashtable map)
    {
        StopCoroutine("DelayCloseSelf"); // 刷新后的重新倒计时关闭

        map.Add("close_sound", true);        
        yield return StartCoroutine(base.action_open(map));

        TipDetail tip_detail = (TipDetail)map["tip_detail"];
        
        AddParam(map, "tip_detail", tip_detail);
        // Added before m_is_showing turns true, so the view gets false on a first open and true
        // when a tip that is already up is refreshed.
        AddParam(map, "showing", m_is_showing);

        PreRenderView(map);
        m_is_showing = true;
        RenderView(map);

        // Started by name so that StopCoroutine with the same name can cancel it.
        StartCoroutine("DelayCloseSelf", tip_detail.m_stay_time);
    }

    public override IEnumerator action_close(Hashtable map)
    {
        // Passes the immedate flag on to the view only when the caller supplied one.
        if (map.Contains("immedate"))
        {
            AddParam(map, "immedate", (bool)map["immedate"]);
        }

        m_is_showing = false;
        RenderView(map);
        yield break;
    }

    IEnumerator action_background(Hashtable map)
    {
        StopCoroutine("DelayCloseSelf");
        MsgManager.Broadcast(MsgHelper.Action("Tip", "action_close"), new Hashtable() );
        yield break;
    }

    IEnumerator DelayCloseSelf(float time)
    {
        yield return new UnityEngine.WaitForSeconds(time);
        MsgManager.Broadcast(MsgHelper.Action("Tip", "action_close"), new Hashtable());
    }
}

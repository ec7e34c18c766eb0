using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// The requests sent from a guided button (SeqType): while one waits for its answer, the button's
// window greys its buttons and shows a waiting animation in the button's place.
public class NetParamCtlModel
{
    // the requests sent and not yet answered
    private static List<SeqType> s_wait_list = new List<SeqType>();

    public static bool IsWaitingForReq(BUTTON_TYPE type)
    {
        return s_wait_list.Exists(seq => seq.m_type == type);
    }

    // sends a request from a guided button: it waits (IsWaitingForReq) until the answer, then
    // its window hears "action_reset_btn" {"type": seq}
    public static IEnumerator SyncRequest(SeqType seq, MdNetParam mdnp)
    {
        s_wait_list.Add(seq);
        yield return NetProtocol.SyncRequest(mdnp);
        s_wait_list.Remove(seq);
        Hashtable param = new Hashtable();
        param.Add("type", seq);
        MsgManager.Broadcast(MsgHelper.Action(seq.m_window_name, "action_reset_btn"), param);
    }

    // destroys and forgets the waiting animation of a button type (all of them for NONE)
    public static void CleanLoadAnim(Dictionary<BUTTON_TYPE, GameObject> load_list, BUTTON_TYPE type)
    {
        List<BUTTON_TYPE> type_list = new List<BUTTON_TYPE>();
        if (type == BUTTON_TYPE.NONE)
            type_list.AddRange(load_list.Keys);
        else if (load_list.ContainsKey(type))
            type_list.Add(type);
        foreach (BUTTON_TYPE key in type_list)
        {
            if (load_list[key] != null)
                Object.Destroy(load_list[key]);
            load_list.Remove(key);
        }
    }
}

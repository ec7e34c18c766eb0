using System.Collections;
using UnityEngine;

// Sends a request to the server and keeps the reply: {"ret": code, "svr_time": t, "data": {table: json}}.
// The reply's tables go into DataManager.
public class NetProtocol : MonoBehaviour
{
    // error code of a request the server did
    public const int NET_OK = 0;

    // error code of a request that got no answer
    public const int ERR_NO_ANSWER = -1;

    // the behaviour that runs the requests nobody waits for
    private static NetProtocol s_instance;

    private static NetProtocol GetInstance()
    {
        // a destroyed instance compares equal to null in Unity, so a new one is made then
        if (s_instance == null)
            s_instance = new GameObject("NetProtocol").AddComponent<NetProtocol>();
        return s_instance;
    }

    // sends the request and returns at once: the caller has already applied what it asks
    // (its tables as they were are in mdnp.m_backup_tables). On an error or no answer, the
    // error is shown, the tables are put back and data:action_<table>_update_fail is broadcast.
    public static void AsyncRequest(MdNetParam mdnp)
    {
        // the coroutine runs on this shared behaviour, so it goes on after the caller's object is
        // gone
        GetInstance().StartCoroutine(GetInstance().AsyncRequestCoroutine(mdnp));
    }

    private IEnumerator AsyncRequestCoroutine(MdNetParam mdnp)
    {
        // waits for the whole request; GetErrCode then shows the error (show_err defaults to true)
        // before the tables are put back
        yield return StartCoroutine(SyncRequest(mdnp));
        if (GetErrCode(mdnp) == NET_OK)
            yield break;
        // with no backup there is nothing to put back and nothing is broadcast
        foreach (var backup in mdnp.m_backup_tables)
        {
            DataManager.SetTable(backup.Key, backup.Value, null, null);
            MsgManager.Broadcast(MsgHelper.Action("data", "action_" + backup.Key + "_update_fail"), new Hashtable());
        }
    }

    public static IEnumerator SyncRequest(MdNetParam mdnp)
    {
        WWWForm form = new WWWForm();
        form.AddField("command", mdnp.m_command);
        form.AddField("uid", UserData.GetUserId().ToString());
        foreach (var param in mdnp.m_params)
            form.AddField(param.Key, param.Value);
        if (DataManager.WRITE_PROTOCOL)
            Debuger.Log("[NetProtocol] " + mdnp.m_command);

        WWW www = new WWW(mdnp.m_url, form);
        yield return www;

        // a network error leaves result null, which counts as no answer below
        JSONObject result = www.error == null ? new JSONObject(www.text) : null;
        // a reply that is not valid JSON or has no "ret" counts as no answer; m_result keeps what
        // it had
        if (!JSONObject.IsValid(result) || !result.HasField("ret"))
        {
            Debug.LogWarning("[NetProtocol] " + mdnp.m_command + ": no answer " + www.error);
            mdnp.m_err_code = ERR_NO_ANSWER;
            yield break;
        }
        mdnp.m_result = result;
        mdnp.m_err_code = result["ret"].i;
        if (result.HasField("svr_time"))
            TimerManager.s_svr_time_diff = result["svr_time"].l - TimerManager.UnixTime();
        JSONObject data = result["data"];
        // the tables are applied only on success; the data of an error reply is ignored
        if (mdnp.m_err_code == NET_OK && data != null)
        {
            for (int i = 0; i < data.keys.Count; i++)
                DataManager.SetTable(data.keys[i], data[data.keys[i]], null, null);
        }
    }

    // the request's error code (0: success); shows the error's description when asked
    public static int GetErrCode(MdNetParam mdnp, bool show_err = true)
    {
        // show_err false checks quietly; each call with show_err shows the error again
        if (mdnp.m_err_code != NET_OK && show_err)
        {
            Hashtable param = new Hashtable();
            param.Add("status", 0);
            param.Add("content", DocmData.GetErrorDesc(mdnp.m_err_code));
            MsgManager.Broadcast(MsgHelper.Action("Error", "action_open"), param);
        }
        return mdnp.m_err_code;
    }
}

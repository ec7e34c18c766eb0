using System.Collections;

// The message and confirmation dialog, for the plugins "Error" and "PromptInfo". Its buttons
// close it and broadcast the callback the opener passed: ok_btn ok_callback (or confirm),
// left_btn left_callback, right_btn right_callback (or ok_callback, confirm), with the
// opener's callback_param.
public class ErrorCtl : WindowBaseCtl
{
    private Hashtable m_param = new Hashtable();

    public override IEnumerator action_open(Hashtable hash_param)
    {
        yield return StartCoroutine(base.action_open(hash_param));
        m_param = hash_param;
        RenderView(hash_param);
    }

    public override IEnumerator action_close(Hashtable hash_param)
    {
        yield return StartCoroutine(base.action_close(hash_param));
        RenderView(hash_param);
    }

    private IEnumerator Press(params string[] callback_keys)
    {
        MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_close"), null);
        foreach (string key in callback_keys)
        {
            string callback = m_param[key] as string;
            if (!string.IsNullOrEmpty(callback))
            {
                Hashtable callback_param = m_param["callback_param"] as Hashtable;
                yield return MsgManager.Broadcast(callback, callback_param != null ? callback_param : new Hashtable());
                yield break;
            }
        }
    }

    IEnumerator action_ok_btn(Hashtable hash_param)
    {
        return Press("ok_callback", "confirm");
    }

    IEnumerator action_left_btn(Hashtable hash_param)
    {
        return Press("left_callback");
    }

    IEnumerator action_right_btn(Hashtable hash_param)
    {
        return Press("right_callback", "ok_callback", "confirm");
    }

    IEnumerator action_close_btn(Hashtable hash_param)
    {
        return Press();
    }
}

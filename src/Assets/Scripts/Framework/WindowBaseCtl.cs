using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

// The Ctl of a window: its actions (action_x) run on messages; RenderView calls the View's
// method of the running action's name (action_open -> view_open).
public class WindowBaseCtl : MonoBehaviour
{
    public string m_cur_plugin = string.Empty;
    public WindowBaseView m_view;

    // the keys this Ctl added to an action's parameters
    private List<string> m_param_keys = new List<string>();

    public virtual IEnumerator action_init(Hashtable hash_param)
    {
        RenderView(hash_param);
        yield break;
    }

    public virtual IEnumerator action_open(Hashtable hash_param)
    {
        transform.SetAsLastSibling();
        yield break;
    }

    public virtual IEnumerator action_close(Hashtable hash_param)
    {
        yield break;
    }

    protected void AddParam(Hashtable hash_param, string key, object value)
    {
        hash_param[key] = value;
        if (!m_param_keys.Contains(key))
            m_param_keys.Add(key);
    }

    protected void ClearParam(Hashtable hash_param)
    {
        foreach (string key in m_param_keys)
            hash_param.Remove(key);
        m_param_keys.Clear();
    }

    // the parameters of the View's method being called
    private Hashtable m_render_param;

    // the View's ClearParam: drops what this Ctl added from the parameters it is showing
    public void ClearRenderParam()
    {
        if (m_render_param != null)
            ClearParam(m_render_param);
    }

    private void CallView(string prefix, Hashtable hash_param)
    {
        string action = hash_param[WindowManager.ACTION_KEY] as string;
        if (m_view == null || action == null || !action.StartsWith("action_"))
            return;
        string name = prefix + action.Substring("action_".Length);
        for (System.Type t = m_view.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
        {
            MethodInfo m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly,
                null, new System.Type[] { typeof(Hashtable) }, null);
            if (m == null)
                continue;
            m_render_param = hash_param;
            object ret = m.Invoke(m_view, new object[] { hash_param });
            if (ret is IEnumerator)
                m_view.StartCoroutine((IEnumerator)ret);
            return;
        }
    }

    // the View's pre_view_x, for what must be ready before view_x
    protected void PreRenderView(Hashtable hash_param)
    {
        CallView("pre_view_", hash_param);
    }

    protected void RenderView(Hashtable hash_param)
    {
        CallView("view_", hash_param);
    }
}

using System.Collections;
using UnityEngine;

// The View of a window: what the player sees, filled by view_x as its Ctl renders.
public class WindowBaseView : MonoBehaviour
{
    public Transform m_trans;
    public UIContainer m_ui_container;
    public string m_cur_plugin = string.Empty;
    public int window_depth = 0;

    public virtual void view_init(Hashtable hash_param)
    {
    }

    public virtual IEnumerator view_open(Hashtable hash_param)
    {
        m_trans.gameObject.SetActive(true);
        yield break;
    }

    public virtual IEnumerator view_close(Hashtable hash_param)
    {
        m_trans.gameObject.SetActive(false);
        yield break;
    }

    // drops from the parameters being shown what its Ctl added
    protected void ClearParam()
    {
        WindowBaseCtl ctl = GetComponent<WindowBaseCtl>();
        if (ctl != null)
            ctl.ClearRenderParam();
    }
}

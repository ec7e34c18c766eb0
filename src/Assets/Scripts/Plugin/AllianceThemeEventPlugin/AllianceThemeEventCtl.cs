/*
 * Reads the page and the kvk flag from the opening parameters, falling back to page 0 and the
 * alliance event, writes both back, and adds the matching event detail before rendering. Every tab
 * button and the refresh action run one shared gather-and-render step. That step fetches the
 * detail from ThemeEventModel again, using the flag stored at open. The back button only
 * broadcasts this plugin's close action. Closing renders with whatever parameters the close
 * carries.
 */
using System.Collections;

// The alliance theme event's window (and the kvk event's): opened on a page
// ("theme_detail_page", 0-3 the alliance event's tabs, 4-6 the kvk event's) with the event's
// detail; each tab and each refresh gathers the detail again.
public class AllianceThemeEventCtl : WindowBaseCtl
{
    /// <summary>
    /// This flag is set only in action_open and read by GatherDetail. Tab presses and refreshes
    /// therefore keep fetching the same kind of event until the window is opened again.
    /// </summary>
    private bool m_is_kvk_event = false;

    public override IEnumerator action_open(Hashtable hash_param)
    {
        yield return StartCoroutine(base.action_open(hash_param));
        // A missing page falls back to 0, the first alliance tab. A value that is present must be
        // a boxed int, or the cast throws.
        int page = hash_param.ContainsKey("theme_detail_page") ? (int)hash_param["theme_detail_page"] : 0;
        m_is_kvk_event = hash_param.ContainsKey("is_kvk_event") && (bool)hash_param["is_kvk_event"];
        // Both values are written back so the parameters carry them even when the opener left them
        // out.
        AddParam(hash_param, "theme_detail_page", page);
        AddParam(hash_param, "is_kvk_event", m_is_kvk_event);
        GatherDetail(hash_param);
        RenderView(hash_param);
    }

    public override IEnumerator action_close(Hashtable hash_param)
    {
        yield return StartCoroutine(base.action_close(hash_param));
        RenderView(hash_param);
    }

    public IEnumerator action_back_btn(Hashtable hash_param)
    {
        // The window closes through the message bus, with null parameters, rather than by calling
        // action_close directly.
        MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_close"), null);
        yield break;
    }

    private void GatherDetail(Hashtable hash_param)
    {
        AddParam(hash_param, "theme_detail", m_is_kvk_event ? ThemeEventModel.GetKvkEventDetail() : ThemeEventModel.GetAllianceEventDetail());
    }

    /// <summary>
    /// Every tab button and the refresh action use this. It adds the freshly fetched detail to the
    /// incoming parameters, renders at once and finishes in one step.
    /// </summary>
    private IEnumerator GatherAndRender(Hashtable hash_param)
    {
        GatherDetail(hash_param);
        RenderView(hash_param);
        yield break;
    }

    IEnumerator action_event_tab_btn(Hashtable hash_param)
    {
        return GatherAndRender(hash_param);
    }

    IEnumerator action_goal_tab_btn(Hashtable hash_param)
    {
        return GatherAndRender(hash_param);
    }

    IEnumerator action_rank_tab_btn(Hashtable hash_param)
    {
        return GatherAndRender(hash_param);
    }

    IEnumerator action_contribution_tab_btn(Hashtable hash_param)
    {
        return GatherAndRender(hash_param);
    }

    IEnumerator action_kvk_event_tab_btn(Hashtable hash_param)
    {
        return GatherAndRender(hash_param);
    }

    IEnumerator action_kvk_kingdom_tab_btn(Hashtable hash_param)
    {
        return GatherAndRender(hash_param);
    }

    IEnumerator action_kvk_contribution_tab_btn(Hashtable hash_param)
    {
        return GatherAndRender(hash_param);
    }

    // the page shown, again; re_pos false: its list keeps its place
    IEnumerator action_refresh_window(Hashtable hash_param)
    {
        return GatherAndRender(hash_param);
    }
}

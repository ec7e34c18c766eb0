using System.Collections;
using UnityEngine;

// The tip at the top of the screen.
public class TipView : WindowBaseView
{
    private UIPlayTween m_play_tween;

    public override void view_init(Hashtable map)
    {
        m_play_tween = m_trans.GetComponent<UIPlayTween>();
    }

    // a tip that is already up only changes its text; a new one plays in
    void pre_view_open(Hashtable map)
    {
        // "showing" must be in the map; a missing key casts null to bool and throws.
        if (!(bool)map["showing"])
            m_play_tween.Play(true);
    }

    public override IEnumerator view_open(Hashtable map)
    {
        TipDetail tip_detail = (TipDetail)map["tip_detail"];
        m_ui_container["tip_lb"].text = tip_detail.m_content;
        yield break;
    }

    public override IEnumerator view_close(Hashtable map)
    {
        // "immedate" may be absent; then the tip tweens out instead of hiding at once.
        if (map.Contains("immedate") && (bool)map["immedate"])
            m_trans.gameObject.SetActive(false);
        else
            m_play_tween.Play(false);
        yield break;
    }
}

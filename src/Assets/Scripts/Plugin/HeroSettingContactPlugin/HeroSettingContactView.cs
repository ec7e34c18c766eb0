/*
 * Shows the contact-support window. After Prepare has registered the widgets, opening shows the
 * window, plays the optional tween and writes the current server's support mail address into
 * email_desc. Closing plays the tween in reverse, or hides the window directly when no tween is
 * attached.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HeroSettingContactView : WindowBaseView
{
    private UIPlayTween m_tween;

    public override void view_init(Hashtable map)
    {
        string[] need_add_widget_obj = 
        {
             "setting_contact_lb",
             "email_desc"
		};
        
        // Must run before the widget lookups in view_open.
        m_ui_container.Prepare(need_add_widget_obj);
        m_tween = m_trans.GetComponent<UIPlayTween>();
    }

    public override IEnumerator view_open(Hashtable map)
    {
        m_ui_container[m_trans].active = true;
        if (m_tween != null)
        {
            m_tween.Play(true);
        }
        string mail_addr = MailModel.GetSupportMailAddress(UserData.GetServerId());
        m_ui_container["email_desc"].text = mail_addr;
        yield break;
    }

    public override IEnumerator view_close(Hashtable map)
    {
        if (m_tween != null)
        {
            m_tween.Play(false);
        }
        else
        {
            // With no tween attached nothing else hides the window, so it is switched off here.
            m_ui_container[m_trans].active = false;
        }

        yield break;
    }
}

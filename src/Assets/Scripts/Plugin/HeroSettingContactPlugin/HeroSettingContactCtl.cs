/*
 * Controls the contact-support window and answers its buttons. Opening runs the base open, makes
 * sure the object is active and renders the view, while closing clears the parameters before
 * rendering. The email button opens the in-game mail writer with a support mail type and a
 * callback that reopens the mail window. The other email button builds a mailto URL whose subject
 * and body come from the support help entry plus player, server and device identifiers, and opens
 * it with Application.OpenURL. The IAP button opens help info for IAP support.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HeroSettingContactCtl : WindowBaseCtl
{
	public HeroSettingContactCtl() {}
 
    public override IEnumerator action_open(Hashtable map)
    {
        // The base open runs to completion before this window is activated and rendered.
        yield return StartCoroutine(base.action_open(map));

        // Activates the object if needed, so rendering happens on an active window.
        if (!gameObject.activeInHierarchy)
        {
            gameObject.SetActive(true);
        }
        RenderView(map);

        yield break;
    }

    public override IEnumerator action_close(Hashtable map)
    {
        // Parameters are cleared before rendering, so the view renders the closed state.
        ClearParam(map);
        RenderView(map);
        yield break;
    }

    public IEnumerator action_close_btn(Hashtable map)
    {
        ClearParam(map);
        // Goes through the broadcast rather than closing directly, so action_close clears and
        // renders as usual.
        MsgManager.Broadcast(MsgHelper.Action("HeroSettingContact", "action_close"), null);
        yield break;
    }

    //发送邮件内部页面
    public IEnumerator action_email_btn(Hashtable map)
    {
        string val = string.Empty;
        Debug.Log("val = " + val);
        Hashtable hash_table = new Hashtable();
        // The mail writer opens with empty content; after writing, the callback opens the mail
        // window with status 0 and need_update true.
        hash_table.Add("type", (int)DIRECT_MAIL_TYPE.DIRECT_MAIL_TYPE_SYS_CONTACT_SUPPORT);
        hash_table.Add("uid", 1);
        hash_table.Add("content", val);
        hash_table.Add("call_back", MsgHelper.Action("Mail", "action_open"));
        Hashtable call_back_param = new Hashtable();
        call_back_param.Add("status", 0);
        call_back_param.Add("need_update", true);
        hash_table.Add("call_back_param", call_back_param);
        MsgManager.Broadcast(MsgHelper.Action("MailWrite", "action_open"), hash_table);
        yield return false; //休息一帧 等待界面刷新
    }

    public IEnumerator action_other_email_btn(Hashtable map)
    {
        // Adds the game time in seconds to the epoch to get the time of writing, which is shown in
        // the body as the time field.
        DateTime startTime = new DateTime(1970, 1, 1);
        startTime = startTime.AddSeconds(TimerManager.GameTime());
        string mail_addr = MailModel.GetSupportMailAddress(UserData.GetServerId());
        string val = string.Empty;
        HelpItem hi = MailModel.GetSupportMailInfo();
        // Subject, identifier block and help text are each escaped with Uri.EscapeDataString, so
        // spaces, newlines and ampersands cannot break the query string.
        val = "mailto:" + mail_addr + "?&subject=";
        val += Uri.EscapeDataString(hi.m_title) + "&body=";
        BaseBasic city_base = UserData.GetBaseBasic();

        // The body starts with three blank lines, followed by the player name, city, server, user,
        // device, account, time, platform and level, and ends with the help entry's text.
        val += Uri.EscapeDataString("\n\n\nfrom:" + UserData.GetUserName() + "    (" + city_base.m_name + ")    CID:" + CityModel.CoordToId(city_base.m_coord)
            + ", SID:" + UserData.GetServerId() + ", UID:" + UserData.GetUserId() + ", GID:" + CGameCenter.GetLocalUser()
            + ", DID:" + Util.GetDeviceId() + ", ACCOUNT:" + AccountUtil.AccountMail + ", " + "time:" + startTime.ToString("yyyy-MM-dd HH:mm:ss")
            + ", platform:" + Util.GetPlatform() + ", kflv:" + UserData.GetPlayerKeyLv() + "\n");

        val += Uri.EscapeDataString(hi.m_content);
        Application.OpenURL(val);
        yield return false; //休息一帧 等待界面刷新

    }

    public IEnumerator action_iap_btn(Hashtable map)
    {
        Hashtable hash_table = new Hashtable();
        hash_table.Add("src_type", HELP_INFO_SRC_TYPE.IAP_SUPPORT);
        MsgManager.Broadcast(MsgHelper.Action("HelpInfo", "action_open"), hash_table);
        yield break;
    }
}

using System.Collections.Generic;

// The player's mails.
public class MailModel
{
    // the mails of a type from a sender (page: from 1), into svr_second_mail_list
    public static MdNetParam RequestSecondMailList(int type, long sender_id, long uid, long mail_id, int page)
    {
        MdNetParam param = new MdNetParam(Const.s_server_url, "second_mail_list_get");
        param.AddParam("key0", type);
        param.AddParam("key1", sender_id);
        param.AddParam("key2", uid);
        param.AddParam("key3", mail_id);
        param.AddParam("key4", page);
        return param;
    }

    // the mails of the type in svr_second_mail_list: [{"type": t, "event_type": e}, ...]
    public static DetailMailList GetDetailMailList(int type)
    {
        DetailMailList detail_mail_list = new DetailMailList();
        detail_mail_list.m_mail_detail_list = new List<MailDetail>();
        DataTable table = DataManager.GetTable("svr_second_mail_list");
        if (table == null || !JSONObject.IsValid(table.m_data))
            return detail_mail_list;
        for (int i = 0; i < table.m_data.list_count; i++)
        {
            JSONObject mail = table.m_data[i];
            if (mail["type"].i != type)
                continue;
            MailDetail detail = new MailDetail();
            detail.m_type = type;
            if (mail.HasField("event_type"))
                detail.m_event_type = mail["event_type"].i;
            detail_mail_list.m_mail_detail_list.Add(detail);
        }
        return detail_mail_list;
    }

    // the support's mail address for the server: doc_support_mail [{"a0": sid, "a1": address}]
    public static string GetSupportMailAddress(int sid)
    {
        List<DocmBaseData.SupportMail> mail_list = DocmData.GetSupportMailList();
        for (int i = 0; i < mail_list.Count; i++)
        {
            if (mail_list[i].a0 == sid.ToString())
                return mail_list[i].a1;
        }
        return string.Empty;
    }

    // the subject and the text a mail to the support starts with (doc_support_mail_body)
    public static HelpItem GetSupportMailInfo()
    {
        HelpItem help_item = new HelpItem();
        help_item.m_title = string.Empty;
        help_item.m_content = string.Empty;
        DocmBaseData.SupportMailBody body;
        if (DocmData.TryFirstSupportMailBody(out body))
        {
            help_item.m_title = body.title;
            help_item.m_content = body.content;
        }
        return help_item;
    }

    public static MailBrief ParseMailBrief(MailDetail detail)
    {
        MailBrief brief = new MailBrief();
        brief.m_type = detail.m_type;
        brief.m_event_type = detail.m_event_type;
        return brief;
    }
}

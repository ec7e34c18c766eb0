using System.Collections.Generic;

// The mails of one type in the second mail list.
public struct DetailMailList
{
    public List<MailDetail> m_mail_detail_list;
}

// A mail's brief, as a mail list shows it.
public struct MailBrief
{
    /// <summary>
    /// The same two fields as MailDetail: m_type and m_event_type.
    /// </summary>
    public int m_type;
    public int m_event_type;
}

// A mail of the second mail list.
public struct MailDetail
{
    /// <summary>
    /// The same two fields as MailBrief: m_type and m_event_type.
    /// </summary>
    public int m_type;
    public int m_event_type;
}

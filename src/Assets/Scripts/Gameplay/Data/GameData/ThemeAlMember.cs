// A member's contribution to the alliance's theme event.
public struct ThemeAlMember
{
    public long m_id;
    public string m_name;
    /// <summary>
    /// The member's points in the event, held as a long.
    /// </summary>
    public long m_score;
}

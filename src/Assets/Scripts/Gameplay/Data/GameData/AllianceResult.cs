// An alliance's result in a theme event.
public struct AllianceResult
{
    public long m_score;
    public int m_aid;
    public string m_al_name;
    public string m_al_short_name;
    public int m_rank;
    public int m_is_accurate; // 1: the rank is exact
    public int m_sid;
    public int m_level_change; // 1 up, -1 down, 0 the same
}

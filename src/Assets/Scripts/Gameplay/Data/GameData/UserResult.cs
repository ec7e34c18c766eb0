// A player's result in a theme event (and, in a kvk event, a member's contribution).
public struct UserResult
{
    public int m_uid;
    public string m_uname;
    public int m_rank;
    public int m_is_accurate; // 1: the rank is exact
    public long m_score;
    public int m_sid;
    public int m_aid;
    public string m_al_name;
    public string m_al_short_name;
}

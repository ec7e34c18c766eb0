/// <summary>
/// Player entry in theme event history: alliance names, player identity, rank and an accuracy flag.
/// </summary>
public struct HistoryThemeEventPlayerInfo
{
    public string m_al_short_name;
    public string m_name;
    public long m_uid;
    public long m_sid;
    public int rank ;
    //联盟名称是否精确
    public bool m_is_accurate;

    public long m_aid;
    public string m_al_name;
}

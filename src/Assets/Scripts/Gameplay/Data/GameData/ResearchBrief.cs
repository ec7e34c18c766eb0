// a research as its tree shows it
public struct ResearchBrief
{
    public int m_id;
    public int m_category;
    public string m_name;
    public string m_icon_name;
    public int m_level;
    public int m_top_level;
    public int m_node_status; // RESEARCH_NODE_STATUS
    public int m_research_status; // RESEARCH_STATUS
    public bool m_is_unlock;
    public bool m_is_researching;
    public long m_end_time; // 正在研究的结束时间
    public long m_action_id; // 正在研究的行为
}

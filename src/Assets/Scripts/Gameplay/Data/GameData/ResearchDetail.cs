using System.Collections.Generic;

// a research with its next level's needs, rewards and costs
public struct ResearchDetail
{
    public int m_id;
    public string m_name;
    public string m_desc;
    public string m_icon_name;
    public int m_level;
    public int m_top_level;
    public int m_research_status; // RESEARCH_STATUS

    // the research's own buff at this level and the next; bonus type 0: a number, else a percent
    public bool m_need_show_level_buff;
    public int m_cur_level_bonus_type;
    public long m_cur_level_buff_value;
    public int m_next_level_bonus_type;
    public long m_next_level_buff_value;

    public List<Requirement> m_requirement;
    public List<BuffReward> m_buff_list;
    public List<Reward> m_reward_list;

    public long m_gem_cost;
    public long m_upgrade_time;
    public long m_basic_upgrade_time;
    public long m_end_time; // 正在研究的结束时间
    public long m_action_id; // 正在研究的行为
}

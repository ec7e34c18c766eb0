using System.Collections.Generic;


public struct HistoryDetail
{
    public int m_event_type;
    public int m_content_type;
	public long m_start_time;
	public long m_end_time;
	public string m_start_str;
	public string m_end_str;
	public List<SelfResult> m_result;
	public List<EventReward> m_even_reward;
}

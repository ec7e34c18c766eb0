/*
 * Record of one past event: its type, time range with display strings, results and rewards.
 */
using System.Collections.Generic;


public struct HistoryDetail
{
    public int m_event_type;
    public int m_content_type;
	public long m_start_time;
	public long m_end_time;
	public string m_start_str;
	public string m_end_str;
	public List<UserResult> m_result;
	public List<ThemeEventReward> m_event_reward;
}

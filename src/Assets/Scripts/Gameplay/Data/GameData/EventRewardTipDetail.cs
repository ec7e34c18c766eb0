using System.Collections.Generic;

// A popped tip of a theme event's reward: a goal reached (reward type 0) or a rank (1), with
// the mail that carries the reward.
public struct EventRewardTipDetail
{
    public int m_event_type;
    public long m_event_ui;
    public int m_reward_type;
    public int m_reached_goal;
    public int m_rank;
    public long m_score;
    public List<int> m_goal_list;
    public long m_mail_id;
    public long m_mail_sender_id;
}

// A task of the alliance's theme event: how often it is done of its target, and its points.
public struct AllianceThemeEventScoreRule
{
    public string m_doc;
    public int m_cur_complete_num;
    public int m_target_num;
    public long m_reward_points;
}

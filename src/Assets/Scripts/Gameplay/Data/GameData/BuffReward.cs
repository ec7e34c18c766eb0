/// <summary>
/// A buff and its value, as BuffInfoModel.GetBuffRewardInfo fills it from game_buff_info.
/// </summary>
public struct BuffReward
{
    public int m_id; // buff id
    public int m_type;
    public string m_name;
    public long m_val;
    public int m_display_order;
}

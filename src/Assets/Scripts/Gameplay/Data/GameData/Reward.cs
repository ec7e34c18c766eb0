/// <summary>
/// A reward as lists show it: its type, id, name, icon and amount.
/// </summary>
public struct Reward
{
    public int m_type; // 奖励类型
    public int m_id;
    public string m_name;
    public string m_icon_name;
    public long m_num;
}

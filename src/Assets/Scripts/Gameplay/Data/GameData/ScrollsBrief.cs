// A forging scroll the player owns: its equipment's name and icon, how many, and its price in gems.
public struct ScrollsBrief
{
    public int m_id;
    public string m_name;
    public string m_icon_name;
    /// <summary>
    /// The count and the gem price are longs here, not ints.
    /// </summary>
    public long m_own_num;
    public long m_cost_gem;
}

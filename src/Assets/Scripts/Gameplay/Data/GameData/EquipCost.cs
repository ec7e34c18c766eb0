// What forging an equipment costs: gold and time, or gems to forge it at once.
public struct EquipCost
{
    public long m_cost_gold;
    public int m_cost_gem;
    public long m_cost_time;
    public bool m_is_gold_meeted;
}

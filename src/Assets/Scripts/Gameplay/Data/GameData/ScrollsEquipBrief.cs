using System.Collections.Generic;

// A scroll with the equipment it forges: whether it can be forged now, what it costs, the chance
// of each quality (index 1..6) with the chosen materials, and the best quality it can reach.
public struct ScrollsEquipBrief
{
    public ScrollsBrief m_sb;
    public GameEquipment m_ge;
    public bool m_can_forge;
    public EquipCost m_equip_cost;
    public List<float> m_forge_chance_list;
    public List<Matter> m_mat_list;
    public int m_max_chance_index;
}

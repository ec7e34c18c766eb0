using System.Collections.Generic;

// A forging matter (MatterType: material, soul, parts or crystal) of a type and level
// (id = type * 100 + level), with what the player owns of it.
public struct Matter
{
    public int m_id;
    public int m_matter_type;
    public string m_name;
    public string m_desc;
    public int m_num;
    public int m_type;
    public int m_level;
    public int m_display_order;
    // the matter four of these compose into; -1 at the top level
    public int m_upgrade_id;
    public int m_crystal_type;
    public int m_series_id;
    public int m_pos;
    public int m_cost_time;
    public int m_cost_gold;
    public List<EquipBuffBrief> m_ebb_list;
    public bool m_can_combine;
    public string m_icon_name;
    public string m_quality_icon;
}

using System.Collections.Generic;

// A combat plan of the dragon: its id, its name and its seven equipment slots.
public struct DragonPlanBrief
{
    public int m_plan_id;
    public string m_plan_name;
    public List<DragonEquip> m_equip_list;

    public DragonPlanBrief(int plan_id)
    {
        m_plan_id = plan_id;
        m_plan_name = string.Empty;
        m_equip_list = new List<DragonEquip>();
    }
}

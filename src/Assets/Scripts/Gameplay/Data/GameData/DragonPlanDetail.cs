using System.Collections.Generic;

// The dragon's combat plans, and the one it uses (m_cur_plan_id 0: none).
public struct DragonPlanDetail
{
    public List<DragonPlanBrief> m_plan_brief_list;
    public int m_cur_plan_id;
    public string m_cur_plan_name;
}

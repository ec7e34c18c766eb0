// a kind of building as the CreateBuilding window lists it
public struct BuildingBrief
{
    public int m_id; // 建筑种类
    public string m_name;
    public string m_short_desc;
    public string m_icon_name;
    public int m_own; // 已拥有的数量
    /// <summary>
    /// True when the top castle level reaches the kind's castle_level.
    /// </summary>
    public bool m_can_build; // 城堡等级满足
}

// a category (tree) of researches as the Research window lists it
public struct ResearchCategoryBrief
{
    public int m_category;
    public string m_desc;
    public string m_icon_name;
    public bool m_can_research; // 城堡等级满足
    public string m_not_meet_desc;
}

/// <summary>
/// A building at a position, with its type, level and name.
/// </summary>
public struct BuildingDetail
{
    public int m_pos_id; // 建筑位置
    public int m_type;
    public int m_level;
    public string m_name;
}

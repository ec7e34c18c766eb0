/// <summary>
/// The player's alliance and kingdom, and whether they are in the newcomers' alliance.
/// </summary>
public struct PlayerDetail
{
    public long m_alliance_id;
    public string m_alliance_name;
    public int m_newhand_alliance_status; // 1: 在新手联盟
    public int m_kindom_id;
}

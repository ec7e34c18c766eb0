// An equipment slot of a combat plan: its place (1-7), its state (DOC_EQUIP_STATUS_TYPE) and
// the worn equipment's server id (-1: none).
public struct DragonEquipPos
{
    public int m_pos;
    public int m_status;
    public long m_svr_equip_id;
}

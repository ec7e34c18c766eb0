// An equipment slot of a combat plan and the equipment worn there (m_svr_equip_id -1: none).
public struct DragonEquip
{
    public DragonEquipPos m_equip_pos;
    public HeroSvrEquipment m_svr_equip;
}

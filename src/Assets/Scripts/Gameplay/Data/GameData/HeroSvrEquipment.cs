/*
 * Server-side hero equipment record: an equipment id, crystal and buff lists, level, status,
 * timers and positions. GameEquipment also has its own EquipmentBasic field, so m_basic here and
 * m_ge.m_basic are separate values that nothing in this struct keeps in step.
 */
using System.Collections.Generic ;

public struct HeroSvrEquipment
{
    // 仅存在服务器数据中
    public long m_svr_equip_id;
    public int m_id;
    public long m_end_time;//穿戴结束时间
    public System.Collections.Generic.List<Matter> m_crystal_list;
    public System.Collections.Generic.List< EquipBuffBrief > m_buff_list;
	public System.Collections.Generic.List< EquipBuffBrief > m_mystery_buff_list;
    public GameEquipment m_ge;
    public int m_level;//品质
    public EquipmentBasic m_basic;
    public System.Collections.Generic.List< EquipBuffBrief > m_base_buff_list;
    public int m_status;
    public bool m_can_resolve;
    public long m_up_effect_time;
    public int m_pos;
    public int m_plan_pos;
}

// An equipment slot's state in a combat plan (DragonEquipPos.m_status).
public enum DOC_EQUIP_STATUS_TYPE
{
    /// <summary>
    /// 0 means worn; a new slot state must not reuse 0 to 2.
    /// </summary>
    HAVE = 0,  // 已穿戴
    EMPTY = 1, // 空位
    LOCK = 2,  // 未解锁
}

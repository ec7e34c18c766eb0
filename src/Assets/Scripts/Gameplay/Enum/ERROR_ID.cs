// Error descriptions of doc_err_info the client shows by itself.
public enum ERROR_ID
{
    /// <summary>
    /// Each number has to equal its id in doc_err_info.
    /// </summary>
    EQUIP_POS_LOCK = 10125,       // 装备位未解锁
    BUILDING_CAN_NOT_USE = 10145, // 建筑不可用
}

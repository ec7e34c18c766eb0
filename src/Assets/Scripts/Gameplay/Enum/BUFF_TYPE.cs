// Buff ids of svr_buff.
public enum BUFF_TYPE
{
    Mul_Market_Speed = 52, // 市场运输上限
    Add_Market_Tax = 53, // 市场税率
    Add_Other_Tax = 54, // 减免税率
    Add_LogisticsCapacity = 55, // 请求援助容量
    Mul_LogisticsQueue = 56, // 运输队列数
    Add_TroopCapacity = 57, // 部队负重百分比
}

/// <summary>
/// The marketplace's limits and rates; the tax rate and load are floats.
/// </summary>
public struct MarketplaceBrief
{
    public int m_transport_limit; // 运输上限
    public float m_cur_tax_rate; // 当前税率
    public int m_request_capacity; // 请求援助容量
    public int m_transport_queue_num; // 运输队列数
    public float m_troop_load_percent; // 部队负重百分比
}

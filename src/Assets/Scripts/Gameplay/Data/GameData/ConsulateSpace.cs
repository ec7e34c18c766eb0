/// <summary>
/// A consulate's room: its capacity, what is stationed, and what is left.
/// </summary>
public struct ConsulateSpace
{
    public int m_total; // 领馆容量
    public int m_used; // 已驻扎
    public int m_left;
}

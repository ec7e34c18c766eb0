public struct Item
{
    public int m_id;
    public string m_name;
    public string m_desc;
    public string m_icon_name;
    public int m_price; // 宝石价格
    public int m_own; // 拥有数量
}

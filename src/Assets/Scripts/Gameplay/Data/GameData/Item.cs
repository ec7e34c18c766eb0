/// <summary>
/// An item: its text, its price in gems, and how many are owned.
/// </summary>
public struct Item
{
    public int m_id;
    public string m_name;
    public string m_desc;
    public string m_icon_name;
    public int m_price; // 宝石价格
    public int m_own; // 拥有数量
    public System.Collections.Generic.List<DisplayRely> m_display_rely_list; // the levels it is shown for
}

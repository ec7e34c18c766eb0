// A gem pack of the store (game_iap).
public struct IapBrief
{
    public string m_key; // the store's product id ("50gems")
    public int m_gems;
    public float m_price;
}

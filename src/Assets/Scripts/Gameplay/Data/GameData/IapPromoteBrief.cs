using System.Collections.Generic;

// A promotion of the store (svr_iap_promote's promote list).
public struct IapPromoteBrief
{
    public int m_instant_id;
    public int m_project_id;
    public int m_iap_type; // IAP_TYPE
    public string m_product_id;
    public string m_name;
    public long m_end_time;
    public int m_get_gems;
    public int m_present_gems;
    public int m_present_item_value; // the bonus items' worth in gems
    public float m_price;
    public string m_ui_style;
    public string m_ui_theme;
    public List<Reward> m_bonus_list;
}

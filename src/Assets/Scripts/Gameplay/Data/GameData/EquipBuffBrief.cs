// A buff of an equipment or of a matter: its id, name and display type (1: in hundredths), its
// values (a fixed buff has min = max), the equipment attribute it belongs to (the filters'
// doc_buff_equip_func) and the display category its title is shown under.
public struct EquipBuffBrief
{
    public int m_id;
    public string m_name;
    public int m_type;
    public int m_min_num;
    public int m_max_num;
    public int m_buff_equip_attr;
    public int m_buff_equip_attr_order;
    public int m_display_category;
    // compared with the worn equipment's: 0 the same, 1 more, 2 less
    public int m_cmp_status;
}

// An entry of the buff filter: an equipment attribute (doc_buff_equip_func) and whether it is on.
public struct FilterItem
{
    public int m_id;
    public string m_name;
    public bool m_selected;
}

public struct EquipmentBasic
{
    public string m_name;
    public string m_icon_name;
}

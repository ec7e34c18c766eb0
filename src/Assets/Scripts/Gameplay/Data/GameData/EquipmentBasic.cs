/// <summary>
/// The texts and icons a piece of equipment is shown with.
/// </summary>
public struct EquipmentBasic
{
    public string m_name;
    public string m_icon_name;
    public string m_desc;
    public string m_quality_icon;
}

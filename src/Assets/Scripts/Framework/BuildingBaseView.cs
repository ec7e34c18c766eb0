using System.Collections;

// The View of a building's window: the building's name and level at its top.
public class BuildingBaseView : WindowBaseView
{
    public void view_set_building_info(Hashtable hash_param)
    {
        BuildingDetail detail = (BuildingDetail)hash_param["building_detail"];
        m_ui_container["building_name_lb"].text = detail.m_name;
        m_ui_container["building_level_lb"].text = detail.m_level.ToString();
    }
}

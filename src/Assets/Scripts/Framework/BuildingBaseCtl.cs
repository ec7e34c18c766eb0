using System.Collections;

// The Ctl of a building's window: it is opened with the building's position ("building_pos")
// and keeps that building's detail; action_set_building_info shows its name and level.
public class BuildingBaseCtl : WindowBaseCtl
{
    protected BuildingDetail m_building_detail;

    public override IEnumerator action_open(Hashtable hash_param)
    {
        yield return StartCoroutine(base.action_open(hash_param));
        if (hash_param.ContainsKey("building_pos"))
            m_building_detail = BuildingModel.GetBuildingDetail((int)hash_param["building_pos"]);
    }

    public IEnumerator action_set_building_info(Hashtable hash_param)
    {
        AddParam(hash_param, "building_detail", m_building_detail);
        RenderView(hash_param);
        yield break;
    }
}

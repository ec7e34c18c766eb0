/*
 * Builds the data for the window where a new building is chosen, and turns its button clicks into
 * messages to other plugins. action_open reads an optional build position and asks BuildingModel
 * for four values per building type: the list, the current count, the max count and the
 * multiple-build flag. It adds the gem count and hands the map to the view. The position stays in
 * m_location_pos so that a later list-item click can forward it to BuildingDetail.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/**
 * @brief 创建金身界面
 */
public class CreateBuildingCtl : WindowBaseCtl
{
	// 建造位置
	private int m_location_pos = -1;

	public override IEnumerator action_open(Hashtable map)
    {
		yield return StartCoroutine(base.action_open(map));
		m_location_pos = map.ContainsKey("building_pos") ? (int)map["building_pos"] : -1;
		// CreateBuildingView reads exactly these keys and casts each value, so a key renamed on
		// only one side breaks the view.
		AddParam(map, "dragon_list", BuildingModel.GetBuildingBriefList((int)BUILDING_TYPE.DRAGON, true));
		AddParam(map, "dragon_cur_num", BuildingModel.GetCurBuildingNum((int)BUILDING_TYPE.DRAGON, true));
		AddParam(map, "dragon_max_num", BuildingModel.GetMaxBuildingNum((int)BUILDING_TYPE.DRAGON));
		AddParam(map, "dragon_has_multple", BuildingModel.HasCanBuildMultiple((int)BUILDING_TYPE.DRAGON, true));
		AddParam(map, "special_list", BuildingModel.GetBuildingBriefList((int)BUILDING_TYPE.SOECIAL, true));
		AddParam(map, "special_cur_num", BuildingModel.GetCurBuildingNum((int)BUILDING_TYPE.SOECIAL, true));
		AddParam(map, "special_max_num", BuildingModel.GetMaxBuildingNum((int)BUILDING_TYPE.SOECIAL));
		AddParam(map, "special_has_multple", BuildingModel.HasCanBuildMultiple((int)BUILDING_TYPE.SOECIAL, true));
		AddParam(map, "economic_list", BuildingModel.GetBuildingBriefList((int)BUILDING_TYPE.ECONOMIC, true));
		AddParam(map, "economic_cur_num", BuildingModel.GetCurBuildingNum((int)BUILDING_TYPE.ECONOMIC, true));
		AddParam(map, "economic_max_num", BuildingModel.GetMaxBuildingNum((int)BUILDING_TYPE.ECONOMIC));
		AddParam(map, "economic_has_multple", BuildingModel.HasCanBuildMultiple((int)BUILDING_TYPE.ECONOMIC, true));
		AddParam(map, "civil_list", BuildingModel.GetBuildingBriefList((int)BUILDING_TYPE.CIVIL, true));
		AddParam(map, "civil_cur_num", BuildingModel.GetCurBuildingNum((int)BUILDING_TYPE.CIVIL, true));
		AddParam(map, "civil_max_num", BuildingModel.GetMaxBuildingNum((int)BUILDING_TYPE.CIVIL));
		AddParam(map, "civil_has_multple", BuildingModel.HasCanBuildMultiple((int)BUILDING_TYPE.CIVIL, true));
		AddParam(map, "gems_num", UserData.GetGems());
		RenderView(map);
	}

	public IEnumerator action__d_building_list_item(Hashtable map)
	{
		BuildingDetailOpen(map);
		yield break;
	}

	private void BuildingDetailOpen(Hashtable map)
	{
		Transform tran = (Transform)map["button"];
		// The view names each item Util.AddParam(id) + "building_list_item", so the first parsed
		// param is the building id. int.Parse throws if the clicked transform was not named that
		// way.
		int building_id = int.Parse(Util.GetParamList(tran.name)[0]);

		int building_area_type = BuildingModel.GetAreaTypeById(building_id);
		bool is_building_area_max = BuildingModel.IsBuildingMaxInArea(building_area_type);

		Hashtable hash = new Hashtable();
		hash.Add("building_pos", m_location_pos);
		hash.Add("id", building_id);
		hash.Add("create", true);
		hash.Add("is_building_area_max", is_building_area_max);
		MsgManager.Broadcast(MsgHelper.Action("BuildingDetail", "action_open"), hash);
	}

	public IEnumerator action_back_btn(Hashtable map)
	{
		// Closing goes through a broadcast to this plugin's own action_close rather than a direct
		// call.
		MsgManager.Broadcast(MsgHelper.Action(this.m_cur_plugin, "action_close"), null);
		yield break;
	}

	public override IEnumerator action_close(Hashtable map)
	{
		yield return StartCoroutine(base.action_close(map));
		RenderView(map);
	}

	public IEnumerator action_edit_btn(Hashtable map)
	{
		// jump to building edit.
		Hashtable hash = new Hashtable();
		// Order of steps: the Edit plugin is opened first, then this window is closed, then
		// FreeMap clears its selection and resets object colours.
		hash.Add("status", 0);
		MsgManager.Broadcast(MsgHelper.Action("Edit", "action_open"), hash);

		// close ui.
		MsgManager.Broadcast(MsgHelper.Action(this.m_cur_plugin, "action_close"), new Hashtable());
	
		// jump to free map. 	
		MsgManager.Broadcast(MsgHelper.Action("FreeMap", "action_not_select"), new Hashtable());
		MsgManager.Broadcast(MsgHelper.Action("FreeMap", "action_reset_obj_color"), new Hashtable());

		RenderView(map);
		yield break;
	}
}

/*
 * Renders the building-picker window from the map its controller fills. It builds one section per
 * building type, shows or hides each from its counts and list, and stacks the visible ones
 * vertically inside a vertical scroll view. view_init binds widgets and sets up the item
 * instantiators and the scroll view once. view_open then fills the texts, decides which sections
 * are visible and lays them out in order. Each item's transform name encodes its building id; the
 * controller parses that name on click, and PreviewBuildingItem uses it to find and scroll to an
 * item.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class CreateBuildingView : WindowBaseView
{
	private UIPlayTween m_play_tween = null;
	/// <summary>
	/// Suffix shared by every item name. Prefixed with Util.AddParam(id), it forms the lookup key
	/// used by PreviewBuildingItem and parsed by the controller.
	/// </summary>
	private static string BUILD_ITEM_NAME = "building_list_item";

	List<BuildingBrief> m_dragon_list = null;
	List<BuildingBrief> m_special_list = null;
	List<BuildingBrief> m_economic_list = null;
	List<BuildingBrief> m_civil_list = null;

	/// <summary>
	/// There are only three instantiators because the dragon section writes into a child that
	/// already exists instead of instantiating items.
	/// </summary>
	private ObjInstantian m_special_obj_inst = new ObjInstantian();
	private ObjInstantian m_economic_obj_inst = new ObjInstantian();
	private ObjInstantian m_civil_obj_inst = new ObjInstantian();

	public CameraView m_camera_view = new CameraView();

	public override void view_init(Hashtable map)
	{
		base.view_init(map);
		m_ui_container.Prepare(new string[] { "back_btn", "gem_btn", "gems_num_desc", "build_list_panel", "build_list_item_root", "title_desc", "edit_btn" });
		m_special_obj_inst.Init(m_ui_container["special_list_item_root"].transform, 210f, 0f, 1, false);
		m_economic_obj_inst.Init(m_ui_container["economic_list_item_root"].transform, 210f, 0f, 1, false);
		m_civil_obj_inst.Init(m_ui_container["civil_list_item_root"].transform, 210f, 0f, 1, false);
		m_camera_view.Init(m_ui_container["create_buliding_scroll_view"].transform, CameraView.ScrollDirection.Vertical);
		m_play_tween = m_trans.GetComponent<UIPlayTween>();
	}

	private void SetDragonBuildingItemValue(Transform tran, int idx)
	{
		BuildingBrief brief = m_dragon_list[idx];
		// Naming the item after this building's id lets the controller read the id back from the
		// clicked button's transform.
		tran.name = Util.AddParam(brief.m_id) + BUILD_ITEM_NAME;
		m_ui_container[tran]["building_icon"].icon = brief.m_icon_name;
		m_ui_container[tran]["building_name_desc"].text = brief.m_name;
		m_ui_container[tran]["building_info_desc"].text = brief.m_short_desc;
		// Exactly one of the two tabs is active, chosen by m_can_build. The unmet tab also shows
		// the building icon on its mask sprite.
		m_ui_container[tran]["requirements_not_meet_tab"].active = !brief.m_can_build;
		m_ui_container[tran]["requirements_not_meet_tab"]["mask_sp"].icon = brief.m_icon_name;
		m_ui_container[tran]["requirements_meet_tab"].active = brief.m_can_build;
		// The owned count is passed as the argument string of the label.
		m_ui_container[tran]["own_lb"].text = DocmData.GetEscLabel(11003, brief.m_own.ToString());
	}

	/// <summary>
	/// Same fill as the dragon setter, but it indexes m_special_list. The four setters differ only
	/// in the list they read.
	/// </summary>
	private void SetSpecialBuildingItemValue(Transform tran, int idx)
	{
		BuildingBrief brief = m_special_list[idx];
		tran.name = Util.AddParam(brief.m_id) + BUILD_ITEM_NAME;
		m_ui_container[tran]["building_icon"].icon = brief.m_icon_name;
		m_ui_container[tran]["building_name_desc"].text = brief.m_name;
		m_ui_container[tran]["building_info_desc"].text = brief.m_short_desc;
		m_ui_container[tran]["requirements_not_meet_tab"].active = !brief.m_can_build;
		m_ui_container[tran]["requirements_not_meet_tab"]["mask_sp"].icon = brief.m_icon_name;
		m_ui_container[tran]["requirements_meet_tab"].active = brief.m_can_build;
		m_ui_container[tran]["own_lb"].text = DocmData.GetEscLabel(11003, brief.m_own.ToString());
	}

	private void SetEconomicBuildingItemValue(Transform tran, int idx)
	{
		BuildingBrief brief = m_economic_list[idx];
		tran.name = Util.AddParam(brief.m_id) + BUILD_ITEM_NAME;
		m_ui_container[tran]["building_icon"].icon = brief.m_icon_name;
		m_ui_container[tran]["building_name_desc"].text = brief.m_name;
		m_ui_container[tran]["building_info_desc"].text = brief.m_short_desc;
		m_ui_container[tran]["requirements_not_meet_tab"].active = !brief.m_can_build;
		m_ui_container[tran]["requirements_not_meet_tab"]["mask_sp"].icon = brief.m_icon_name;
		m_ui_container[tran]["requirements_meet_tab"].active = brief.m_can_build;
		m_ui_container[tran]["own_lb"].text = DocmData.GetEscLabel(11003, brief.m_own.ToString());
	}

	private void SetCivilBuildingItemValue(Transform tran, int idx)
	{
		BuildingBrief brief = m_civil_list[idx];
		tran.name = Util.AddParam(brief.m_id) + BUILD_ITEM_NAME;
		m_ui_container[tran]["building_icon"].icon = brief.m_icon_name;
		m_ui_container[tran]["building_name_desc"].text = brief.m_name;
		m_ui_container[tran]["building_info_desc"].text = brief.m_short_desc;
		m_ui_container[tran]["requirements_not_meet_tab"].active = !brief.m_can_build;
		m_ui_container[tran]["requirements_not_meet_tab"]["mask_sp"].icon = brief.m_icon_name;
		m_ui_container[tran]["requirements_meet_tab"].active = brief.m_can_build;
		m_ui_container[tran]["own_lb"].text = DocmData.GetEscLabel(11003, brief.m_own.ToString());
	}

	public override IEnumerator view_open(Hashtable map)
	{
        Util.SetActive(m_trans, true);

		m_play_tween.Play(true);
		
		// set edit button background.
		IconCtrl.LoadIcon(m_ui_container["edit_btn"]["Background"].transform, 
			DataUtil.GetIconName(ICON_TYPE.ICON_SMALL_TEXTURE, (int)ICON_SMALL_TEXTURE_ID.MOVE), false);
		m_ui_container["title_desc"].text = DocmData.GetLabel(16001);
		m_ui_container["gems_num_desc"].text = string.Empty + (int)map["gems_num"];

		// cur_trans is the anchor that the next visible section is placed under. It starts at
		// up_down_root and switches to the warning root when that banner is shown.
		Transform cur_trans = m_ui_container["up_down_root"].transform;
		// The warning banner appears if either the civil or the economic type needs it. The
		// special and dragon types are not checked.
		if (BuildingModel.NeedShowWarningTitle((int)BUILDING_TYPE.CIVIL) || BuildingModel.NeedShowWarningTitle((int)BUILDING_TYPE.ECONOMIC))
		{
			cur_trans = m_ui_container["building_warning_root"].transform;
			m_ui_container["building_warning_root"].active = true;
		}
		else
		{
			m_ui_container["building_warning_root"].active = false;
		}

		// The scroll view's top-left anchor moves to one of two marker positions, depending on
		// whether the dragon section is visible.
		if (SetDragonInfoValue(map))
		{
			m_ui_container["create_buliding_scroll_view"]["top_left"].transform.position = m_ui_container["has_dragon_top_left"].transform.position;
		}
		else 
		{
			m_ui_container["create_buliding_scroll_view"]["top_left"].transform.position = m_ui_container["no_dragon_top_left"].transform.position;
		}

		// Each visible section first places its list under its own title, then places itself under
		// cur_trans, then becomes the new anchor. Hidden sections leave cur_trans unchanged, so if
		// special is hidden, economic stacks directly under the header.
		if (SetSpecialInfoValue(map))
		{
			UiUtil.SetWidgetUpDown(m_ui_container["special_info_root"]["special_title_root"].transform, m_ui_container["special_info_root"]["special_list_item_root"].transform, 2, true);
			UiUtil.SetWidgetUpDown(cur_trans, m_ui_container["special_info_root"].transform, 2, true);
			cur_trans = m_ui_container["special_info_root"].transform;
		}

		if (SetEconomicInfoValue(map))
		{
			UiUtil.SetWidgetUpDown(m_ui_container["economic_info_root"]["economic_title_root"].transform, m_ui_container["economic_info_root"]["economic_list_item_root"].transform, 2, true);
			UiUtil.SetWidgetUpDown(cur_trans, m_ui_container["economic_info_root"].transform, 2, true);
			cur_trans = m_ui_container["economic_info_root"].transform;
		}

		if (SetCivilInfoValue(map))
		{
			UiUtil.SetWidgetUpDown(m_ui_container["civil_info_root"]["civil_title_root"].transform, m_ui_container["civil_info_root"]["civil_list_item_root"].transform, 2, true);
			UiUtil.SetWidgetUpDown(cur_trans, m_ui_container["civil_info_root"].transform, 2, true);
			cur_trans = m_ui_container["civil_info_root"].transform;
		}
		// reset scroll view.
		m_camera_view.UpdateView(true, false, true);
                yield break;
	}

	private bool SetDragonInfoValue(Hashtable map)
	{
		m_dragon_list = (List<BuildingBrief>)map["dragon_list"];
		int cur_num = (int)map["dragon_cur_num"];
		int max_num = (int)map["dragon_max_num"];
		bool can_create_multiple = (bool)map["dragon_has_multple"];
		// The section hides when the count has reached the max and no type allows multiple builds,
		// or when the list is empty. For example, cur 1, max 1 with no multiple hides it, while
		// cur 1, max 1 with a multiple-build type keeps it.
		if ((max_num == cur_num && !can_create_multiple) || m_dragon_list.Count <= 0)
		{
			m_ui_container["dragon_info_root"].active = false;
			return false;
		}

		// The title gets two '&'-joined arguments, a fixed 0 and the list size. The economic and
		// civil titles pass cur and max instead.
		m_ui_container["dragon_title_lb"].text = DocmData.GetEscLabel(16060, "0&" + m_dragon_list.Count);
		// Only entry 0 is rendered, written into the first existing child of the root, rather than
		// one item being instantiated per entry.
		SetDragonBuildingItemValue(m_ui_container["dragon_list_item_root"].transform.GetChild(0), 0);
		
		return true;
	}

	private bool SetSpecialInfoValue(Hashtable map)
	{
		m_special_list = (List<BuildingBrief>)map["special_list"];
		int cur_num = (int)map["special_cur_num"];
		int max_num = (int)map["special_max_num"];
		bool can_create_multiple = (bool)map["special_has_multple"];
		if ((max_num == cur_num && !can_create_multiple) || m_special_list.Count <= 0)
		{
			m_ui_container["special_info_root"].active = false;
			return false;
		}

		m_ui_container["special_title_lb"].text = DocmData.GetEscLabel(16029, "0&" + m_special_list.Count);
		List<Transform> items = new List<Transform>();
		// The loop below expects items to hold at least m_special_list.Count transforms after
		// Instantiate.
		m_special_obj_inst.Instantiate(m_special_list.Count, ref items, true);
		for (int i = 0; i < m_special_list.Count; ++i)
		{
			SetSpecialBuildingItemValue(items[i], i);
		}

		return true;
	}

	private bool SetEconomicInfoValue(Hashtable map)
	{
		int cur_num = (int)map["economic_cur_num"];
		int max_num = (int)map["economic_max_num"];
		bool can_create_multiple = (bool)map["economic_has_multple"];
		// This check uses only the counts, not the list size. For example, cur 3, max 5 shows the
		// section with the title argument "3&5".
		if (cur_num == max_num && !can_create_multiple)
		{
			m_ui_container["economic_info_root"].active = false;
			return false;
		}
		
		m_ui_container["economic_title_lb"].text = DocmData.GetEscLabel(16009, cur_num + "&" + max_num);
		// The list is read only after the visibility check, so m_economic_list keeps its earlier
		// value while the section is hidden.
		m_economic_list = (List<BuildingBrief>)map["economic_list"];

		List<Transform> items = new List<Transform>();
		m_economic_obj_inst.Instantiate(m_economic_list.Count, ref items, true);

		for (int i = 0; i < m_economic_list.Count; ++i)
		{
			SetEconomicBuildingItemValue(items[i], i);
		}

		return true;
	}

	private bool SetCivilInfoValue(Hashtable map)
	{
		int cur_num = (int)map["civil_cur_num"];
		int max_num = (int)map["civil_max_num"];
		bool can_create_multiple = (bool)map["civil_has_multple"];
		// Same rule as the economic section: it hides only when cur equals max and no civil type
		// allows multiple builds.
		if (cur_num == max_num && !can_create_multiple)
		{
			m_ui_container["civil_info_root"].active = false;
			return false;
		}

		m_ui_container["civil_title_lb"].text = DocmData.GetEscLabel(16010, cur_num + "&" + max_num);
		m_civil_list = (List<BuildingBrief>)map["civil_list"];
		List<Transform> items = new List<Transform>();
		m_civil_obj_inst.Instantiate(m_civil_list.Count, ref items, true);
		for (int i = 0; i < m_civil_list.Count; ++i)
		{
			SetCivilBuildingItemValue(items[i], i);
		}

		return true;
	}

	public override IEnumerator view_close(Hashtable map)
	{
		// Closing only plays the open tween in reverse; the transform is not deactivated here.
		m_play_tween.Play(false);
		yield break;
	}

	// 快速预览屏幕中指定排序的金身信息
	public void PreviewBuildingItem(int build_id)
	{
		// This rebuilds the name the item setters assign, so it finds the item written for that
		// building id.
		string tran_name = Util.AddParam(build_id) + BUILD_ITEM_NAME;
		Transform tran = m_ui_container[tran_name].transform;
		m_camera_view.LookAtVertical(tran);
	}
}

/*
 * Shows the combine window's single page: a title, then a scrolling list with one row per matter.
 * Each row offers a combine button when its level has a composable count. view_init wires the
 * tween, the one tab and the dynamic list, whose SetCombineItem callback fills a row by index.
 * view_open stores the controller's list and dictionary, then sets the list's item count to the
 * list size.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CustomCombineMaterialView : WindowBaseView
{
	private UIPlayTween m_play_tween;
	private TabGroup m_custom_combine_material_window_tab_group = new TabGroup();
	private static string[] needAddWidgetObj = new string[] { "combine_page" };
	private List<Matter> m_material_list = new List<Matter>();
	Dictionary<int, int> m_can_compose_num_dic = new Dictionary<int, int>();

	private DynamicScrollObjList m_material_obj_list = new DynamicScrollObjList();

	public override void view_init(Hashtable hash_param)
	{
		base.view_init(hash_param);
		m_ui_container.Prepare(needAddWidgetObj);
		m_play_tween = m_trans.GetComponent<UIPlayTween>();
		m_play_tween.tweenTarget = m_trans.gameObject;
		m_custom_combine_material_window_tab_group.AddTab(m_ui_container["combine_page"].transform);

		m_material_obj_list.Init(m_ui_container["material_list_panel"].transform, m_ui_container["material_list_panel"]["info_list_root"].transform,
			SetCombineItem, DynamicScrollObjList.ScrollDirection.Vertical);

	}

	public override IEnumerator view_open(Hashtable hash_param)
	{
		UiUtil.SetClickable(m_trans, true);

		m_ui_container[m_trans].active = true;
		m_play_tween.Play(true);

		// page_state is fixed at 0, so the switch always opens the combine page.
		int page_state = 0;

		switch (page_state)
		{
			// 合金界面
			case 0:
				SetCombinePage(hash_param);
				break;
		}
		yield break ;
	}

	public override IEnumerator view_close(Hashtable hash_param)
	{
		BoxCollider max_box_collider = UiUtil.SetClickable(this.transform, false);

		if (max_box_collider != null)
		{
			max_box_collider.enabled = true;
		}

		// Without a tween the root is hidden at once; with one, hiding is left to the reverse
		// play.
		if (m_play_tween != null)
		{
			m_play_tween.Play(false);
		}
		else 
		{
			m_ui_container[m_trans].active = false;
		}

		// Cancels any Invoke calls still pending on this component.
		CancelInvoke();
		yield break ;
	}

	private void SetCombinePage(Hashtable hash_param)
	{
		m_material_list = (List<Matter>)hash_param["matter_list"];
		m_can_compose_num_dic = (Dictionary<int, int>)hash_param["can_compose_num_dic"];
		m_custom_combine_material_window_tab_group.SetTab("combine_page");
		SetTitleInfoRoot(hash_param);
		m_material_obj_list.SetLayerMaxIdx(m_material_list.Count, true);
	}

	private void SetTitleInfoRoot(Hashtable hash_param)
	{
		m_ui_container["title_info_root"]["title_desc"].text = DocmData.GetLabel(49400);
		m_ui_container["title_info_root"]["info_desc"].text = DocmData.GetLabel(49401);
	}

	private void SetCombineItem(Transform trans, int index)
	{
		Matter matter = m_material_list[index];
		// The row name encodes the matter level. The controller parses it from the combine
		// button's grandparent to choose the level to compose.
		trans.name = Util.AddParam(matter.m_level) + "combine_item";
		m_ui_container[trans]["mat_root"]["icon"].icon = matter.m_icon_name;
		m_ui_container[trans]["mat_root"]["quality_icon"].icon = DataUtil.GetIconName(ICON_TYPE.EQUIPMENT_QUALITY, matter.m_level);
		m_ui_container[trans]["mat_root"]["level_desc"].text = DocmData.GetEscLabel(EscFormat.MATTER_LEVEL, matter.m_level.ToString());
		m_ui_container[trans]["mat_root"]["num_desc"].text = Util.LongValueToCommaString(matter.m_num);
		m_ui_container[trans]["mat_root"]["name_desc"].text = matter.m_name;
		int can_compose_num = 0;

		// Levels missing from the dictionary count as 0 and get the disabled button. For example,
		// level 3 with 5 composable shows combine_btn with "3&5", while an absent level 4 shows
		// can_not_combine_btn with "4&0".
		if (m_can_compose_num_dic.ContainsKey(matter.m_level))
		{
			can_compose_num = m_can_compose_num_dic[matter.m_level];
		}

		if (can_compose_num > 0) 
		{
			m_ui_container[trans]["combine_btn"].SetTab();
			m_ui_container[trans]["combine_btn"]["desc"].text = DocmData.GetEscLabel(49402, matter.m_level.ToString() + "&" + can_compose_num);
		}
		else 
		{
			m_ui_container[trans]["can_not_combine_btn"].SetTab();
			m_ui_container[trans]["can_not_combine_btn"]["desc"].text = DocmData.GetEscLabel(49402, matter.m_level.ToString() + "&" + can_compose_num);
		}
	}

	public void view_combine_btn(Hashtable hash_param)
	{

	}
}

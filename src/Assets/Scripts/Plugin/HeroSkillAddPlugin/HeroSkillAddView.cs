/*
 * Renders the skill add window from the parameters HeroSkillAddCtl passes. view_open and
 * view_refresh_window copy the point values, and on open also the skill type and detail, into
 * fields. SetSkillBasicInfo then fills the icon, progress bar, name and description, and
 * SetAddSkillInfo picks one of three tabs from the skill's status. The locked tab lists up to
 * three requirements with unmet ones first. The mastered tab shows the buff at the preview points.
 * The normal tab compares the buff at the skill's own points with the buff at the preview total
 * and shows the points left after the pending ones.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HeroSkillAddView : WindowBaseView
{
	/// <summary>
	/// Holds the normal, mastered and unlock tabs registered in view_init; SetTab shows one of
	/// them.
	/// </summary>
	private TabGroup m_skill_tab = new TabGroup();
	private UIPlayTween play_tween;
	/// <summary>
	/// Widget names that m_ui_container.Prepare resolves in view_init.
	/// </summary>
	private static string[] needAddWidgetObj = new string[]{
		"heroskilladd_left",
		"heroskilladd_right",
		"skill_normal_tab",
		"skill_mastered_tab",
		"skill_unlock_tab",
		"skill_normal_btn_status_root",
		"skill_mastered_btn_status_root",
		"point_input"
	};
	private int m_add_point;
	/// <summary>
	/// Preview total: the skill's own points plus the pending ones.
	/// </summary>
	private int m_cur_point;
	private int m_skill_type;
	private HeroSkillDetail m_skill_detail;
	/// <summary>
	/// Suffix for requirement row keys; a row key is Util.AddParam(index) followed by this.
	/// </summary>
	private string need_item_name = "need_lb";

	/// <summary>
	/// Must run before opening: it caches the tween and registers the tabs that SetAddSkillInfo
	/// switches between.
	/// </summary>
	public override void view_init(Hashtable map)
	{
		play_tween = m_trans.GetComponent<UIPlayTween>();
		this.m_ui_container.Prepare(needAddWidgetObj);
		this.m_skill_tab.AddTab(this.m_ui_container["skill_normal_tab"].transform);
		this.m_skill_tab.AddTab(this.m_ui_container["skill_mastered_tab"].transform);
		this.m_skill_tab.AddTab(this.m_ui_container["skill_unlock_tab"].transform);
	}

	public override IEnumerator view_open(Hashtable hash_param)
	{
		Util.SetActive(m_trans, true);
		play_tween.Play(true);
		m_add_point = (int)hash_param["add_point"];
		m_cur_point = (int)hash_param["cur_point"];
		m_skill_type = (int)hash_param["skill_type"];
		m_skill_detail = (HeroSkillDetail)hash_param["skill_detail"];

		bool show_effect = (bool)hash_param["show_effect"];
		// The effect root is turned off and then on after loading, so it goes through a
		// disable/enable cycle even if it was already active.
		if (show_effect)
		{
			ResourceManager.LoadAnimation(m_ui_container["heroskilladd_left"]["anim_root"].transform, "animation/HeroSkillAdd_effect01");
			m_ui_container["heroskilladd_left"]["anim_root"].active = false;
			m_ui_container["heroskilladd_left"]["anim_root"].active = true;
		}
		else
		{
			m_ui_container["heroskilladd_left"]["anim_root"].active = false;
		}

		SetSkillBasicInfo();
		SetAddSkillInfo();

		yield break;
	}

	public override IEnumerator view_close(Hashtable hash_param)
	{
		if (null != play_tween)
		{
			play_tween.Play(false);
		}
		else
		{
			m_ui_container[m_trans].active = false;
		}
		yield break;
	}

	private IEnumerator view_topright_button(Hashtable hash_param)
	{
		if (null != play_tween)
		{
			play_tween.Play(false);
		}
		else
		{
			m_ui_container[m_trans].active = false;
		}

		yield break;
	}

	private IEnumerator view_refresh_window(Hashtable map)
	{
		// A refresh updates only the point values; the skill type and detail stay as set by the
		// last open.
		m_add_point = (int)map["add_point"];
		m_cur_point = (int)map["cur_point"];

		SetSkillBasicInfo();
		SetAddSkillInfo();

		yield break;
	}

	private void SetSkillBasicInfo()
	{
		// The full_status icon is loaded on every render, whatever the skill's status.
		IconCtrl.LoadIcon(m_ui_container["skill_status_root"]["full_status"].transform, DataUtil.GetIconName(ICON_TYPE.ICON_SMALL_TEXTURE, 9), false);

		m_ui_container["heroskilladd_left"]["icon"].icon = m_skill_detail.m_brief.m_icon_name;
		// Progress is cur_point against m_top_point, e.g. 3 of 5 gives label 8 with "3&5" and a
		// slider of 0.6.
		m_ui_container["heroskilladd_left"]["progress_bar"].text = DocmData.GetEscLabel(8, m_cur_point + "&" + m_skill_detail.m_brief.m_top_point);
		m_ui_container["heroskilladd_left"]["progress_bar"].sliderValue = m_cur_point * 1.0f / m_skill_detail.m_brief.m_top_point;
		m_ui_container["heroskilladd_right"]["right_title"].text = m_skill_detail.m_brief.m_name;
		m_ui_container["heroskilladd_right"]["right_lb"].text = m_skill_detail.m_brief.m_desc;
	}

	private void SetAddSkillInfo()
	{
		// Status 1 selects the locked tab, DRAGON_SKILL_STATUS.FULL_LEVEL the mastered tab, and
		// any other status the normal tab.
		if (1 == m_skill_detail.m_brief.m_status)
		{
			// 未解锁
			m_ui_container["skill_status_root"]["lock_status"].SetTab();
			m_skill_tab.SetTab(this.m_ui_container["skill_unlock_tab"].transform);

			// Shows the buff from m_cur_point_buff_value next to the buff at m_top_point; display
			// type 0 uses label color 0 and any other uses 5.
			float cur_point_v = m_skill_detail.m_brief.m_cur_point_buff_value;
			int color = (m_skill_detail.m_brief.m_display_type == 0) ? 0 : 5;
			m_ui_container["skill_unlock_tab"]["skill_unlock_box"]["plus_lb"].text = DocmData.GetEscLabel(color, cur_point_v.ToString());
			m_ui_container["skill_unlock_tab"]["skill_unlock_box"]["class_lb"].text = DocmData.GetEscLabel(color, HeroSkillModel.GetHeroBuffValue(m_skill_detail.m_brief.m_id, m_skill_detail.m_brief.m_top_point, m_skill_type).ToString());

			// 设置能量需求
			int tmp_i;
			string ui_key;
			tmp_i = 0;
			List<Requirement> need_list = m_skill_detail.m_requirement.m_require_list;
			// Sorts the detail's own list in place so unmet requirements come first; the layout
			// has rows for only the first three.
			need_list.Sort((x, y) => 
			               {
				if (x.m_meeted == y.m_meeted) return 0;
				if (!x.m_meeted) return -1;
				return 1;
			}); 
			for (; tmp_i < need_list.Count && tmp_i < 3; tmp_i++)
			{
				// 能量计数
				ui_key = Util.AddParam(tmp_i) + need_item_name;

				// A met requirement hides its row; an unmet one shows the row with not_have_lb.
				if (need_list[tmp_i].m_meeted)
				{
					this.m_ui_container["skill_unlock_tab"]["skill_unlock_lb"][ui_key].active = false;
				}
				else
				{
					this.m_ui_container["skill_unlock_tab"]["skill_unlock_lb"][ui_key].active = true;
					this.m_ui_container["skill_unlock_tab"]["skill_unlock_lb"][ui_key]["have_lb"].active = false;
					this.m_ui_container["skill_unlock_tab"]["skill_unlock_lb"][ui_key]["not_have_lb"].active = true;
					// Type 45 shows only the required amount with label 147; other types show the
					// shortfall together with the requirement name.
					if (45 == need_list[tmp_i].m_type)
					{
						this.m_ui_container["skill_unlock_tab"]["skill_unlock_lb"][ui_key]["not_have_lb"].text = DocmData.GetEscLabel(147, need_list[tmp_i].m_require + string.Empty);
					}
					else
					{
						// Shortfall, e.g. require 5 and own 2 give need_count 3 and the text
						// "3&name".
						long need_count = need_list[tmp_i].m_require - need_list[tmp_i].m_own;
						int language_id = 47226;
						// A different label id is used when more than one is needed; dragon skill,
						// type 48 and monster skill requirements use their own pair of ids.
						if (need_count > 1)
						{
							language_id = 47104;
						}
						if (need_list[tmp_i].m_type == (int)REQUIRE_TYPE.DRAGON_SKILL
						    || need_list[tmp_i].m_type == 48
						    || need_list[tmp_i].m_type == (int)REQUIRE_TYPE.MONSTER_SKILL)
						{
							language_id = 64030;
							if (need_count > 1)
							{
								language_id = 64031;
							}
						}
						this.m_ui_container["skill_unlock_tab"]["skill_unlock_lb"][ui_key]["not_have_lb"].text = DocmData.GetEscLabel(language_id, need_count + "&" 
						                                                                                                               + need_list[tmp_i].m_name);
					}

				}
			}

			// 超出界面的能量解锁key置空
			for (; tmp_i < 3; tmp_i++)
			{
				// Continues from where the first loop stopped and hides the rows up to index 2, so
				// a skill with fewer than three requirements leaves no row from an earlier render
				// visible.
				ui_key = Util.AddParam(tmp_i) + need_item_name;
				this.m_ui_container["skill_unlock_tab"]["skill_unlock_lb"][ui_key].active = false;
			}
		}
		else if ((int)DRAGON_SKILL_STATUS.FULL_LEVEL == m_skill_detail.m_brief.m_status)
		{
			// 已学满
			m_ui_container["skill_status_root"]["full_status"].SetTab();
			m_skill_tab.SetTab(this.m_ui_container["skill_mastered_tab"].transform);
			int color = (m_skill_detail.m_brief.m_display_type == 0) ? 0 : 5;
			// Buff at the preview total cur_point, not at the skill's stored points.
			m_ui_container["skill_mastered_tab"]["skill_mastered_box"]["plus_lb"].text = DocmData.GetEscLabel(color, HeroSkillModel.GetHeroBuffValue(m_skill_detail.m_brief.m_id, m_cur_point, m_skill_type).ToString());
		}
		else
		{
			// 正常
			m_ui_container["skill_status_root"]["normal_status"].SetTab();
			m_skill_tab.SetTab(this.m_ui_container["skill_normal_tab"].transform);

			// cur_v is the buff at the skill's own points and add_v the buff at the preview total,
			// e.g. own 3 and pending 1 compare the buffs at 3 and 4.
			float cur_v = HeroSkillModel.GetHeroBuffValue(m_skill_detail.m_brief.m_id, m_skill_detail.m_brief.m_cur_point, m_skill_type);
			float add_v = HeroSkillModel.GetHeroBuffValue(m_skill_detail.m_brief.m_id, m_cur_point, m_skill_type);
			int color = (m_skill_detail.m_brief.m_display_type == 0) ? 0 : 5;
			// 设置加点信息
			m_ui_container["skill_normal_tab"]["skill_normal_box"]["plus_lb"].text = DocmData.GetEscLabel(color, cur_v.ToString());
			m_ui_container["skill_normal_tab"]["skill_normal_box"]["max_desc"].text = DocmData.GetEscLabel(color, HeroSkillModel.GetHeroBuffValue(m_skill_detail.m_brief.m_id, m_skill_detail.m_brief.m_top_point, m_skill_type).ToString());

			// 设置附加点加点信息
			if (m_cur_point == m_skill_detail.m_brief.m_cur_point)
			{
				// With nothing pending the preview equals the skill's own points, so the extra
				// buff label is hidden.
				this.m_ui_container["skill_normal_tab"]["skill_normal_box"]["class_lb"].active = false;
			}
			else
			{
				// The preview buff uses label color 60 or 2 by display type, and widget color enum
				// 1.
				color = (m_skill_detail.m_brief.m_display_type == 0) ? 60 : 2;
				this.m_ui_container["skill_normal_tab"]["skill_normal_box"]["class_lb"].active = true;
				this.m_ui_container["skill_normal_tab"]["skill_normal_box"]["class_lb"].text = DocmData.GetEscLabel(color, add_v.ToString());
				int color_num = 1;
				this.m_ui_container["skill_normal_tab"]["skill_normal_box"]["class_lb"].color = UiUtil.GetEnumColor(color_num);
			}

			// 设置技能点信息
			if (m_skill_detail.m_brief.m_remain_point > 0)
			{
				// The have/not_have button state depends only on the skill's remaining points, not
				// on the pending ones.
				this.m_ui_container["skill_normal_tab"]["skill_normal_btn_status_root"]["have_status"].active = true;
				this.m_ui_container["skill_normal_tab"]["skill_normal_btn_status_root"]["not_have_status"].active = false;
			}
			else
			{
				this.m_ui_container["skill_normal_tab"]["skill_normal_btn_status_root"]["have_status"].active = false;
				this.m_ui_container["skill_normal_tab"]["skill_normal_btn_status_root"]["not_have_status"].active = true;
			}

			// Points left after the pending ones, e.g. 4 remaining minus 1 pending shows 3; color
			// enum 0 is used when exactly 0 is left, otherwise 1.
			int left_point = m_skill_detail.m_brief.m_remain_point - m_add_point;
			int add_color = 0;
			if (0 == left_point)
			{
				add_color = 0;
			}
			else
			{
				add_color = 1;
			}
			m_ui_container["skill_normal_tab"]["skill_normal_desc"].text = DocmData.GetLabel(47262) + ":";
			m_ui_container["skill_normal_tab"]["point_desc"].text = left_point.ToString();
			m_ui_container["skill_normal_tab"]["point_desc"].color = UiUtil.GetEnumColor(add_color);
		}
	}
}

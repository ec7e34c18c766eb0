/*
 * Shows the level-up popup from the parameters HeroUpgradeCtl passes. It fills the level, force
 * and skill point labels, a horizontal reward list, and either the more-times state or the normal
 * state with remaining points. The reward list is a dynamic InstantianObjList set up once in
 * view_init. view_open stores the rewards and sets the item count, and SetRewardItemValue fills
 * each item by index from that stored list.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HeroUpgradeView : WindowBaseView
{
	private UIPlayTween play_tween;
	private static string[] needAddWidgetObj = new string[]{
		"heroupgrade_list_panel",
		"heroupgrade_list_root",
		"window_bg_root",
		"title_desc",
		"skill_num",
		"hero_icon",
		"ani_root",
	};

	private InstantianObjList m_reward_objlist = new InstantianObjList();
	/// <summary>
	/// Read by the item fill callback, so it must be set before the item count is.
	/// </summary>
	private List<Reward> m_reward_list = new List<Reward>();

	public override void view_init(Hashtable map)
	{
		play_tween = m_trans.GetComponent<UIPlayTween>();
		this.m_ui_container.Prepare(needAddWidgetObj);

		// 初始化奖励列表
		m_reward_objlist.Init(this.m_ui_container["heroupgrade_list_panel"].transform, this.m_ui_container["heroupgrade_list_root"].transform, null, 0, 0, 100, InstantianObjList.ScrollDirection.Horizontal);
		m_reward_objlist.SetDynamic(SetRewardItemValue);
	}

	public override IEnumerator view_open(Hashtable map)
	{
		Util.SetActive(m_trans, true);
		play_tween.Play(true);
		int level = (int)map["level"];
		int skill_point = (int)map["skill_point"];
		// Stored in a field because SetRewardItemValue reads it whenever items are filled.
		m_reward_list = (List<Reward>)map["reward_list"];
		int remain_point = (int)map["remain_point"];
		int force = (int)map["force"];

		m_ui_container["window_bg_root"]["background_rob"].icon = DataUtil.GetIconName(ICON_TYPE.ICON_BG, (int)ICON_BG_ID.BG_RIBBON_SIMPLE);
		m_ui_container["window_bg_root"]["background"].icon = DataUtil.GetIconName(ICON_TYPE.ICON_BG, (int)ICON_BG_ID.BG_BIG_FRAME);
		m_ui_container["rate_desc"].text = Util.LongValueToCommaString(level);
		m_ui_container["rate_shadow_desc"].text = Util.LongValueToCommaString(level);

		m_ui_container["window_bg_root"]["info_root"]["reward_desc"].text = DocmData.GetLabel(47276);
		m_ui_container["force_desc"].text = DocmData.GetEscLabel(60,Util.LongValueToCommaString(force));
		m_ui_container["skill_point_desc"].text = DocmData.GetEscLabel(60, skill_point.ToString());
		ResourceManager.LoadAnimation(m_ui_container["ani_root"].transform, "animation/ui-hero_upgrade");
		m_ui_container["ani_root"].active = true;

		// The item count follows the reward list just stored.
		m_reward_objlist.SetLayerMaxIdx(m_reward_list.Count);

		bool moretimes = (bool)map["moretimes"];
		// The more-times state hides the remaining point label; the normal state shows it only
		// when remain_point is above 0.
		if (moretimes)
		{
			m_ui_container["moretimes_status"].active = true;
			m_ui_container["normal_status"].active = false;
			m_ui_container["left_point_lb"].active = false;
		}
		else
		{
			m_ui_container["moretimes_status"].active = false;
			m_ui_container["normal_status"].active = true;

			m_ui_container["left_point_lb"].text = DocmData.GetEscLabel(47264, remain_point.ToString());
			m_ui_container["left_point_lb"].active = remain_point > 0;
		}
		yield break;
	}

	public override IEnumerator view_close(Hashtable hash_param)
	{
		// The animation root is hidden before the close tween or hide.
		m_ui_container["ani_root"].active = false;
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


	private void SetRewardItemValue(Transform go, int idx)
	{
		// Items are renamed by index on every fill, including indexes past the list end.
		go.name = Util.AddParam(idx) + "heroupgrade_list_item";

		// Indexes beyond the reward list leave the item unfilled.
		if (idx >= m_reward_list.Count)
		{
			return;
		}

		Reward reward = m_reward_list[idx];
		// Type 42 rewards are skipped and get no icon or count.
		if (reward.m_type != 42)
		{
			m_ui_container[go]["icon"].reward = m_reward_list[idx];
			m_ui_container[go]["name_num"].text = DocmData.GetEscLabel(61, Util.LongValueToCommaString(m_reward_list[idx].m_num));
		}
	}
}

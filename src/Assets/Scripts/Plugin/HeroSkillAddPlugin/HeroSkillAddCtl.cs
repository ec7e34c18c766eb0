/*
 * Controls the window for adding points to one skill. action_open reads the plan id, skill type
 * and HeroSkillDetail from the caller's parameters into fields, then renders the view with no
 * pending points. The +/- actions change m_add_point and broadcast action_refresh_window, which
 * re-renders cur_point as the pending points plus the skill's own points. action_add_skill_btn
 * picks the skill lists and upgrade request by skill type and plan, sends the request, broadcasts
 * refreshes for the unlock list and reopens this window with the re-read detail. m_is_add_skill is
 * set by an upgrade and handed to the view once by the top-right button.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HeroSkillAddCtl : WindowBaseCtl
{
	/// <summary>
	/// Skill shown by the window; every action other than open reads it, so they rely on
	/// action_open having stored it.
	/// </summary>
	private HeroSkillDetail m_skill_detail;
	/// <summary>
	/// Set after an upgrade request is sent; cleared once the top-right button has passed it to the
	/// view.
	/// </summary>
	private bool m_is_add_skill;
	/// <summary>
	/// 0 means hero skills and SkillType.MONSTER means monster skills; the upgrade path treats any
	/// other value as dragon skills.
	/// </summary>
	private int m_skill_type;
	/// <summary>
	/// 0 selects the non-plan skill lists; any other value selects that combat plan's lists.
	/// </summary>
	private int m_plan_id;
	/// <summary>
	/// Pending points chosen with the +/- buttons, reset to 0 on every open.
	/// </summary>
	private int m_add_point;

	public HeroSkillAddCtl()
	{
	}

	public override IEnumerator action_open(Hashtable hash_param)
	{
		yield return StartCoroutine(base.action_open(hash_param));

		if ( false == gameObject.activeSelf) 
		{
			gameObject.SetActive(true);
		}

		// Defaults to the dragon model's plan; a plan_id parameter overrides it, which is how a
		// reopen after an upgrade keeps the same plan.
		m_plan_id = DragonModel.GetDragonPlanId();
		if(hash_param.ContainsKey("plan_id"))
		{
			m_plan_id = (int)hash_param["plan_id"];
		}

		// Without a skill detail the window asks to close itself and stops before any field is
		// changed.
		if (false == hash_param.ContainsKey("skill_detail"))
		{
			MsgManager.Broadcast(MsgHelper.Action("HeroSkillAdd", "action_close"), null);
			yield break;
		}

		// skill_type is cast without a key check, so a caller passing skill_detail must also pass
		// skill_type as an int.
		m_skill_type = (int)hash_param["skill_type"];
		m_skill_detail = (HeroSkillDetail)hash_param["skill_detail"];
		m_add_point = 0;

		bool show_effect = false;
		// show_effect defaults to false; the upgrade path reopens with true.
		if (hash_param.ContainsKey("show_effect"))
		{
			show_effect = (bool)hash_param["show_effect"];
		}

		AddParam(hash_param, "show_effect", show_effect);
		AddParam(hash_param, "add_point", m_add_point);
		// Preview total: e.g. 3 current points plus 0 pending gives cur_point 3.
		AddParam(hash_param, "cur_point", m_add_point + m_skill_detail.m_brief.m_cur_point);
		AddParam(hash_param, "skill_detail", m_skill_detail);
		AddParam(hash_param, "skill_type", m_skill_type);

		RenderView(hash_param);

		yield break;
	}

	public override IEnumerator action_close(Hashtable hash_param)
	{
		ClearParam(hash_param);
		RenderView(hash_param);

		yield break;
	}

	private IEnumerator action_topright_button(Hashtable hash_param)
	{
		ClearParam(hash_param);
		AddParam(hash_param, "is_add_skill", m_is_add_skill);
		m_is_add_skill = false;
		RenderView(hash_param);

		yield break;
	}

	private IEnumerator action_point_subtract(Hashtable hash_param)
	{
		// Clamped at 0; the refresh is broadcast even when the value did not change.
		m_add_point--;
		if (m_add_point < 0)
		{
			m_add_point = 0;
		}

		MsgManager.Broadcast(MsgHelper.Action("HeroSkillAdd", "action_refresh_window"), null);

		yield break;
	}

	private IEnumerator action_point_add(Hashtable hash_param)
	{
		m_add_point++;
		// Clamped to m_top_point, e.g. with a top of 5 a sixth press leaves 5.
		if (m_add_point > m_skill_detail.m_brief.m_top_point)
		{
			m_add_point = m_skill_detail.m_brief.m_top_point;
		}

		MsgManager.Broadcast(MsgHelper.Action("HeroSkillAdd", "action_refresh_window"), null);

		yield break;
	}

	private IEnumerator action_refresh_window(Hashtable hash_param)
	{
		// Recomputes cur_point from the stored skill so the preview follows the pending count.
		AddParam(hash_param, "add_point", m_add_point);
		AddParam(hash_param, "cur_point", m_add_point + m_skill_detail.m_brief.m_cur_point);
		RenderView(hash_param);

		yield break;
	}

	private IEnumerator action_add_skill_btn(Hashtable hash_param)
	{
		ClearParam(hash_param);
		// The list read before the request is compared later with the list read after it to find
		// unlocked skills.
		List<HeroSkillBrief> last_skill_list = null;
		MdNetParam mdnp = null;
		// Each branch pairs a brief-list getter with its upgrade request; plan upgrades pass 1 for
		// monster and 0 for dragon as RequestPlanSkillUpgrade's second argument.
		if (0 == m_skill_type)
		{
			last_skill_list = HeroSkillModel.GetHeroSkillBriefList();
			mdnp = HeroSkillModel.RequestSkillUpgrade(m_skill_detail.m_brief.m_id, 1, m_skill_detail.m_brief.m_cur_point, last_skill_list);
		}
		else if ((int)HeroSkillModel.SkillType.MONSTER == m_skill_type)
		{
			if(m_plan_id == 0)
			{
				last_skill_list = HeroSkillModel.GetMonsterSkillBriefList();
				mdnp = HeroSkillModel.RequestMonsterSkillUpgrade(m_skill_detail.m_brief.m_id, 1, m_skill_detail.m_brief.m_cur_point, last_skill_list);
			}else
			{
				last_skill_list = CombatModeModel.GetMonsterSkillBriefListByPlanId(m_plan_id);
				mdnp = HeroSkillModel.RequestPlanSkillUpgrade(m_plan_id, 1, m_skill_detail.m_brief.m_id, 1, m_skill_detail.m_brief.m_cur_point, last_skill_list);
			}
		}
		else
		{
			if(m_plan_id == 0)
			{
				last_skill_list = HeroSkillModel.GetDragonSkillBriefList();
				mdnp = HeroSkillModel.RequestDragonSkillUpgrade(m_skill_detail.m_brief.m_id, 1, m_skill_detail.m_brief.m_cur_point, last_skill_list);
			}else
			{
				last_skill_list = CombatModeModel.GetDragonSkillBriefListByPlanId(m_plan_id);
				mdnp = HeroSkillModel.RequestPlanSkillUpgrade(m_plan_id, 0, m_skill_detail.m_brief.m_id, 1, m_skill_detail.m_brief.m_cur_point, last_skill_list);
			}
		}
		NetProtocol.AsyncRequest(mdnp);

		// Re-reads the list and detail, the detail by m_show_id, from the same source the request
		// used.
		List<HeroSkillBrief> cur_skill_list = null;
		Hashtable hash_map = new Hashtable();
		HeroSkillDetail skill_detail;
		if (0 == m_skill_type)
		{
			cur_skill_list = HeroSkillModel.GetHeroSkillBriefList();
			skill_detail = HeroSkillModel.GetHeroSkillDetail(m_skill_detail.m_brief.m_show_id);
		}
		else if ((int)HeroSkillModel.SkillType.MONSTER == m_skill_type)
		{
			if(m_plan_id == 0)
			{
				cur_skill_list = HeroSkillModel.GetMonsterSkillBriefList();
				skill_detail = HeroSkillModel.GetMonsterSkillDetail(m_skill_detail.m_brief.m_show_id);
			}else{
				cur_skill_list = CombatModeModel.GetMonsterSkillBriefListByPlanId(m_plan_id);
				skill_detail = CombatModeModel.GetPlanMonsterSkillDetail(m_plan_id, m_skill_detail.m_brief.m_show_id);
			}
		}
		else
		{
			if(m_plan_id == 0)
			{
				cur_skill_list = HeroSkillModel.GetDragonSkillBriefList();
				skill_detail = HeroSkillModel.GetDragonSkillDetail(m_skill_detail.m_brief.m_show_id);
			}else{
				cur_skill_list = CombatModeModel.GetDragonSkillBriefListByPlanId(m_plan_id);
				skill_detail = CombatModeModel.GetPlanDragonSkillDetail(m_plan_id, m_skill_detail.m_brief.m_show_id);
			}
		}

		// 展示解锁列表
		List<HeroSkillBrief> unlock_skill_list = HeroSkillModel.GetUnlockSkillList(last_skill_list, cur_skill_list, skill_detail.m_brief.m_id);
		// The unlock list may be null; every entry except the upgraded skill itself is broadcast
		// with is_unlock true.
		if (null != unlock_skill_list)
		{
			for (int i = 0; i < unlock_skill_list.Count; i++)
			{
				Hashtable map = new Hashtable();
				map.Add("id", unlock_skill_list[i].m_id);
				map.Add("show_id", unlock_skill_list[i].m_show_id);
				map.Add("is_unlock", unlock_skill_list[i].m_id != m_skill_detail.m_brief.m_id);
				MsgManager.Broadcast(MsgHelper.Action("refresh", "hero_skill_point"), map);
			}
		}

		// Reopens through the message bus with the fresh detail and show_effect true, so
		// action_open runs again and resets m_add_point to 0.
		hash_map.Clear();
		hash_map.Add("skill_type", m_skill_type);
		hash_map.Add("skill_detail", skill_detail);
		hash_map.Add("show_effect", true);
		hash_map.Add("plan_id", m_plan_id);
		MsgManager.Broadcast(MsgHelper.Action("HeroSkillAdd", "action_open"), hash_map);
		MusicManager.Play(Enum_Music.herojiadian.ToString(), true, 1f, false);
		// Set last so the next top-right press tells the view an upgrade happened.
		m_is_add_skill = true;
		yield break;
	}

	private IEnumerator action_help_btn(Hashtable hash_param)
	{
		Hashtable hash_table = new Hashtable();
		// Help source: 0 maps to SKILL, SkillType.DRAGON to DRAGON_SKILL, and any other value to
		// MONSTER_SKILL.
		if (0 == m_skill_type)
		{
			hash_table.Add("src_type", (int)HELP_INFO_SRC_TYPE.SKILL);
		}
		else if ((int)HeroSkillModel.SkillType.DRAGON == m_skill_type)
		{
			hash_table.Add("src_type", (int)HELP_INFO_SRC_TYPE.DRAGON_SKILL);
		}
		else
		{
			hash_table.Add("src_type", (int)HELP_INFO_SRC_TYPE.MONSTER_SKILL);
		}
		// id is passed as a long; lv is the skill's current points.
		hash_table.Add("id", (long)m_skill_detail.m_brief.m_id);
		hash_table.Add("lv", m_skill_detail.m_brief.m_cur_point);

		MsgManager.Broadcast(MsgHelper.Action("HelpInfo", "action_open"), hash_table);

		yield break;
	}
}

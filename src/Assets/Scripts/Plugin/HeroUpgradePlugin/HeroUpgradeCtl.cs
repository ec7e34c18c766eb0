/*
 * Drives the level-up popup. action_open plays music and gathers the level-up rewards without the
 * first type 9 entry. It also gathers the skill points and force gained at the next level, renders
 * the view and sets PlayerModel.UpgradeShowing until close. Both buttons wait half a second, claim
 * the reward with a synchronous request and, on success, broadcast an exp refresh. If another
 * level-up is possible they reopen this window; otherwise they close it, the OK button first
 * playing a collect effect on map scenes and the other button opening the Lord window.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HeroUpgradeCtl : WindowBaseCtl
{
	private List<Reward> m_reward_list;

	public HeroUpgradeCtl()
	{
	}

	public static void Init()
	{
	}

	public override IEnumerator action_open(Hashtable hash_param)
	{
		MusicManager.StartPlayProminentMusic(Enum_Music.heroshengji.ToString(), 0.5f, 0.5f);
		if (false == gameObject.activeSelf)
		{
			gameObject.SetActive(true);
		}
		// The level being reached, one above the current one; it selects the LordExp rows, and
		// level - 1 is passed to the skill point lookup.
		int level = UserData.GetUserLevel() + 1;
		m_reward_list = PlayerModel.GetLevelUpReward();
		// Only the first reward with type 9 is removed from the returned list.
		for (int i = 0; i < m_reward_list.Count; i++)
		{
			if (m_reward_list[i].m_type == 9)
			{
				m_reward_list.RemoveAt(i);
				break;
			}
		}
		// With no rewards the view is not rendered and open stops here.
		if (null == m_reward_list || m_reward_list.Count <= 0)
		{
			yield break;
		}

		int skill_point = HeroModel.GetNextLevelSkillPoint(level - 1);
		GameBaseData.LordExp cur_level = new GameBaseData.LordExp();
		GameBaseData.LordExp pre_level = new GameBaseData.LordExp();
		// Stays int.MaxValue when either LordExp row is missing; otherwise it is the difference,
		// e.g. 1500 minus 1200 gives 300.
		int force = int.MaxValue;
		if (GameData.TryGetLordExpById(level, out cur_level)
		    && GameData.TryGetLordExpById(level - 1, out pre_level))
		{
			force = cur_level.m_force - pre_level.m_force;
		}
		AddParam(hash_param, "level", level);
		AddParam(hash_param, "reward_list", m_reward_list);
		AddParam(hash_param, "skill_point", skill_point);
		AddParam(hash_param, "force", force);
		AddParam(hash_param, "moretimes", PlayerModel.CanLevelUpMoreTimes());
		// Lord's unspent points plus the points this level adds.
		AddParam(hash_param, "remain_point", UserData.GetLordRemainPoint() + skill_point);
		PlayerModel.UpgradeShowing = true;
		RenderView(hash_param);

		yield break;
	}

	public override IEnumerator action_close(Hashtable hash_param)
	{
		ClearParam(hash_param);
		PlayerModel.UpgradeShowing = false;
		RenderView(hash_param);

		yield break;
	}
	
	private IEnumerator action_ok_btn(Hashtable hash_param)
	{
		// Waits 0.5 s, then waits for the claim request; only error code 0 goes on.
		yield return new WaitForSeconds(0.5f);
		MdNetParam mdnp = PlayerModel.RequestCollectLevelUpReward();
		yield return StartCoroutine(NetProtocol.SyncRequest(mdnp));
		int error_code = NetProtocol.GetErrCode(mdnp, true);
		if (error_code == 0)
		{
			MsgManager.Broadcast(MsgHelper.Action("refresh", "action_player_exp_update"), null);

			// No further level-up: on FreeMap or WorldMap the tween flag is set and the collect
			// effect starts after another 0.5 s, then the popup closes.
			if (false == PlayerModel.CanLevelUp())
			{
				if (SceneManager.GetCurScene() == "FreeMap" || SceneManager.GetCurScene() == "WorldMap")
				{
					EffectModel.m_is_playing_tween = true;
					yield return new WaitForSeconds(0.5f);
					PlayCollectEffect(hash_param);
				}
				MsgManager.Broadcast(MsgHelper.Action("HeroUpgrade", "action_close"), null);
			}
			else
			{
				// Another level-up is pending, so reopening makes action_open build the next
				// level's data.
				MsgManager.Broadcast(MsgHelper.Action("HeroUpgrade", "action_open"), null);
			}
		}
		yield break;
	}


	private void PlayCollectEffect(Hashtable map)
	{
		// The caller must pass the clicked button's Transform under "button"; its world position
		// is projected through the UI camera to give the effect's screen origin.
		Transform button = (Transform)map["button"];
		Vector3 pos = UICameraManeger.GetInstance().GetUICamera().WorldToScreenPoint(button.position);

		CollectEffectParam cep = EffectModel.GetSimpleCollectParam(pos, m_reward_list);
		Hashtable hash = new Hashtable();
		hash.Add("collect_effect_parma", cep);
		hash.Add("play_sound", true);

		MsgManager.Broadcast(MsgHelper.Action("Effect", "action_collect_effect"), hash);
	}

	/// <summary>
	/// Same claim flow as the OK button, but with no further level-up it opens the Lord window with
	/// top true and status 1 instead of playing the collect effect.
	/// </summary>
	private IEnumerator action_fenpei_btn(Hashtable hash_param)
	{
		yield return new WaitForSeconds(0.5f);
		MdNetParam mdnp = PlayerModel.RequestCollectLevelUpReward();
		yield return StartCoroutine(NetProtocol.SyncRequest(mdnp));
		int error_code = NetProtocol.GetErrCode(mdnp, true);
		if (error_code == 0)
		{
			MsgManager.Broadcast(MsgHelper.Action("refresh", "action_player_exp_update"), null);
			if (false == PlayerModel.CanLevelUp())
			{
				MsgManager.Broadcast(MsgHelper.Action("HeroUpgrade", "action_close"), null);

				Hashtable hash_map = new Hashtable();
				hash_map.Add("top", true);
				hash_map.Add("status", 1);
				MsgManager.Broadcast(MsgHelper.Action("Lord", "action_open"), hash_map);
			}
			else
			{
				MsgManager.Broadcast(MsgHelper.Action("HeroUpgrade", "action_open"), null);
			}
		}
		yield break;
	}
	private static void CloseAllWindow()
	{
		MdUtil.CloseAllWindow(string.Empty);
	}
}

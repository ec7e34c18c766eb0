using System.Collections.Generic;
using UnityEngine;

// Helpers that turn the game's data into what the windows show.
public class DataUtil
{
    // rewards: [{"type": t, "id": id, "num": n}, ...], named from doc_rewards ("type_id")
    public static List<Reward> ParseRewardList(JSONObject json)
    {
        List<Reward> reward_list = new List<Reward>();
        if (!JSONObject.IsValid(json))
            return reward_list;
        for (int i = 0; i < json.list_count; i++)
        {
            JSONObject item = json[i];
            Reward reward = new Reward();
            reward.m_type = item["type"].i;
            reward.m_id = item["id"].i;
            reward.m_num = item["num"].l;
            reward.m_name = DocmData.GetRewardName(reward.m_type, reward.m_id);
            reward.m_icon_name = GetIconName(ICON_TYPE.REWARD, reward.m_id);
            reward_list.Add(reward);
        }
        return reward_list;
    }

    // a player's name as others see it: "[alliance]name" (label 76) when shown with the alliance,
    // after the kingdom ("K4 ") when the player has one
    public static string GetFullUserName(string name, int ksid, string alliance_nickname, bool show_alliance)
    {
        string full_name = show_alliance ? DocmData.GetEscLabel(76, alliance_nickname + "&" + name) : name;
        return ksid > 0 ? "K" + ksid + " " + full_name : full_name;
    }

    // an icon's sprite name: its kind and id ("icon_more_3")
    public static string GetIconName(int type, int id)
    {
        return GetIconName(type, id.ToString());
    }

    // an icon's sprite name: its kind and name
    public static string GetIconName(int type, string name)
    {
        string kind = System.Enum.IsDefined(typeof(ICON_TYPE), type) ? ((ICON_TYPE)type).ToString().ToLower() : "icon" + type;
        return kind + "_" + name;
    }

    public static string GetIconName(ICON_TYPE type, int id)
    {
        return GetIconName((int)type, id);
    }

    // a buff's value as shown: display type 1 is in hundredths
    public static float GetBuffRewardRealVal(int display_type, int value)
    {
        if (display_type == 1)
            return value / 100f;
        return value;
    }

    // the needs of the point after cur_point (require[cur_point + level_offset]), each with what
    // the plan has; m_check_result counts the needs not met
    public static CheckRequirement ParseRequireList(List<GameBaseData.PointRequire> require, int cur_point, int level_offset, int plan_id)
    {
        CheckRequirement check = new CheckRequirement(0);
        int idx = cur_point + level_offset;
        if (require == null || idx < 0 || idx >= require.Count)
            return check;
        List<GameBaseData.Require> need_list = require[idx].list;
        for (int i = 0; i < need_list.Count; i++)
        {
            Requirement need = new Requirement(false);
            need.m_type = need_list[i].type;
            need.m_id = need_list[i].id;
            need.m_require = need_list[i].num;
            if (need.m_type == (int)REQUIRE_TYPE.DRAGON_SKILL)
            {
                need.m_own = UserData.GetDragonSkillPointByPlanId(plan_id, need.m_id);
                DocmBaseData.DragonSkill skill_docm;
                if (DocmData.TryDragonSkillById(need.m_id, out skill_docm))
                    need.m_name = skill_docm.name;
            }
            else if (need.m_type == (int)REQUIRE_TYPE.MONSTER_SKILL)
            {
                need.m_own = UserData.GetMonsterSkillPointByPlanId(plan_id, need.m_id);
                DocmBaseData.DragonMonsterSkill skill_docm;
                if (DocmData.TryDragonMonsterSkillById(need.m_id, out skill_docm))
                    need.m_name = skill_docm.name;
            }
            need.m_meeted = need.m_own >= need.m_require;
            if (!need.m_meeted)
                check.m_check_result++;
            check.m_require_list.Add(need);
        }
        return check;
    }

    // whether the plan meets every need of the point after cur_point
    public static bool IsPlanRequireMeeted(List<GameBaseData.PointRequire> require, int cur_point, int level_offset, int plan_id)
    {
        return ParseRequireList(require, cur_point, level_offset, plan_id).m_check_result == 0;
    }

    // the buffs a skill gives at a point (level: 0 for the first point), with their texts
    public static List<BuffReward> ParseBuffRewardListByLevel(List<GameBaseData.BuffDict> buff_dict_list, int level)
    {
        List<BuffReward> buff_list = new List<BuffReward>();
        if (buff_dict_list == null || level < 0 || level >= buff_dict_list.Count || buff_dict_list[level].dict == null)
            return buff_list;
        foreach (KeyValuePair<int, GameBaseData.Buff> kv in buff_dict_list[level].dict)
        {
            BuffReward reward = BuffInfoModel.GetBuffRewardInfo(kv.Key, kv.Value.list[1]);
            reward.m_type = kv.Value.list[3];
            buff_list.Add(reward);
        }
        return buff_list;
    }

    // what the next point adds: each buff of next_point less its value at cur_point (points
    // from 1; 0 has no buff)
    public static List<BuffReward> ParseBuffRewardMinus(List<GameBaseData.BuffDict> buff_dict_list, int cur_point, int next_point)
    {
        List<BuffReward> next_list = ParseBuffRewardListByLevel(buff_dict_list, next_point - 1);
        List<BuffReward> cur_list = ParseBuffRewardListByLevel(buff_dict_list, cur_point - 1);
        for (int i = 0; i < next_list.Count; i++)
        {
            BuffReward reward = next_list[i];
            BuffReward cur = cur_list.Find(r => r.m_id == reward.m_id);
            if (cur.m_id == reward.m_id)
                reward.m_val -= cur.m_val;
            next_list[i] = reward;
        }
        return next_list;
    }

    // lays a button's inner info (icon, label, ...) out in a row centred on the button,
    // each part as wide as its widget
    public static void SetBtnInnerInfo(Transform info)
    {
        float total = 0f;
        for (int i = 0; i < info.childCount; i++)
        {
            if (info.GetChild(i).gameObject.activeSelf)
                total += Width(info.GetChild(i));
        }
        float x = -total / 2f;
        for (int i = 0; i < info.childCount; i++)
        {
            Transform part = info.GetChild(i);
            if (!part.gameObject.activeSelf)
                continue;
            float width = Width(part);
            part.localPosition = new Vector3(x + width / 2f, part.localPosition.y, part.localPosition.z);
            x += width;
        }
    }

    private static float Width(Transform trans)
    {
        UIWidget widget = trans.gameObject.GetComponents<UIWidget>().Length > 0 ? trans.gameObject.GetComponents<UIWidget>()[0] : null;
        return widget == null ? 0f : widget.width;
    }

    // a small variant of an icon's sprite ("equipment_quality_3_small")
    public static string GetIconName(ICON_TYPE type, int id, bool is_small)
    {
        return GetIconName((int)type, id) + (is_small ? "_small" : string.Empty);
    }

    // a crystal's sprite: drawn for a kind of equipment (EquipType), by the crystal's type and level
    public static string GetCrystalIconName(int equip_type, int type, int level)
    {
        return GetIconName(ICON_TYPE.EQUIPMENT_CRYSTAL, type) + "_" + equip_type + "_" + level;
    }

    // a buff's value as shown: display type 1 is in hundredths, shown as a percent; the buff's
    // number text (doc_buff_info's "num_desc", {0} the value) when it has one
    public static string GetBuffNumDesc(int buff_id, int type, int num)
    {
        string value = type == 1 ? (num / 100f).ToString("0.##", System.Globalization.CultureInfo.InvariantCulture) + "%" : num.ToString();
        string num_desc = DocmData.GetBuffNumDescFormat(buff_id);
        return string.IsNullOrEmpty(num_desc) ? value : num_desc.Replace("{0}", value);
    }

    // the time left (seconds) within which a build or a research finishes free
    public static int GetFreeInstantTime()
    {
        return GameData.GetBasicFactor((int)GAME_BASIC_FACTOR.FREE_INSTANT_TIME);
    }

    // a spending of at least this many gems is confirmed by the player first
    public static int GetConsumeRemind()
    {
        return GameData.GetBasicFactor((int)GAME_BASIC_FACTOR.CONSUME_GEM_REMIND);
    }

    // the gems that finish a time at once: one gem a started MAX_INSTANT_GEM seconds
    public static int TimeToGem(int time)
    {
        int sec_per_gem = GameData.GetBasicFactor((int)GAME_BASIC_FACTOR.MAX_INSTANT_GEM);
        if (time <= 0 || sec_per_gem <= 0)
            return 0;
        return (time + sec_per_gem - 1) / sec_per_gem;
    }

    // fills a list of needs: each item's icon, name and what the player has of what it needs,
    // with its met or unmet mark; sort_unmet_first: the unmet ones at the top
    public static void SetRequireListValues(List<Transform> items, List<Requirement> require_list, bool sort_unmet_first)
    {
        List<Requirement> sorted = new List<Requirement>(require_list);
        if (sort_unmet_first)
        {
            List<Requirement> unmet = sorted.FindAll(r => !r.m_meeted);
            unmet.AddRange(sorted.FindAll(r => r.m_meeted));
            sorted = unmet;
        }
        for (int i = 0; i < items.Count && i < sorted.Count; i++)
        {
            Requirement requirement = sorted[i];
            UITransform item = new UITransform(items[i]);
            item["icon"].icon = requirement.m_icon_name;
            item["name_desc"].text = requirement.m_name;
            item["num_desc"].text = requirement.m_desc;
            item["meet_sp"].active = requirement.m_meeted;
            item["not_meet_sp"].active = !requirement.m_meeted;
        }
    }

    // fills a list of an upgrade's rewards: first the buffs (a percent for type not 0), then the
    // rewards (their number)
    public static void SetUpgradeRewardsListValues(List<Transform> items, List<BuffReward> buff_list, List<Reward> reward_list)
    {
        for (int i = 0; i < items.Count && i < buff_list.Count + reward_list.Count; i++)
        {
            UITransform item = new UITransform(items[i]);
            if (i < buff_list.Count)
            {
                BuffReward buff = buff_list[i];
                item["icon"].icon = GetIconName(ICON_TYPE.BUFF_SMALL_ICON, buff.m_id);
                item["name_desc"].text = buff.m_name;
                item["num_desc"].text = "+" + (buff.m_type != 0 ? DocmData.GetEscLabel(5, buff.m_val.ToString()) : buff.m_val.ToString());
            }
            else
            {
                Reward reward = reward_list[i - buff_list.Count];
                item["icon"].icon = reward.m_icon_name;
                item["name_desc"].text = reward.m_name;
                item["num_desc"].text = DocmData.GetEscLabel(107, Util.LongValueToCommaString(reward.m_num));
            }
        }
    }

}

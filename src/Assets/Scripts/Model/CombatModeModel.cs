/*
 * Builds read-only views of a dragon combat plan from static game tables, text tables and the
 * player's saved plan data, and creates the request parameters that change a plan. Skill briefs
 * are the core unit: the dragon and monster variants read different tables but follow the same
 * steps, and the detail and list methods call a brief builder for each skill. Plan summaries pair
 * each of seven equipment slots with a slot status from GetHeroEquipPosInfo and with parsed
 * equipment. GetPlanBuffList totals a plan's skill and equipment buffs into one sorted list. The
 * request builders only fill parameters and return them; they send nothing themselves.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// 战斗模式相关信息
/// </summary>
public class CombatModeModel
{
    #region 获取信息
    /// <summary>
    /// Assembles one dragon skill's display data for a plan. When the skill id is not in the static
    /// table, the brief comes back with default values. Points map to buff table rows as point
    /// minus one. With 3 of 5 points, the current value comes from row 2 and the next from row 3.
    /// At 5 of 5, both come from row 4. At 0 points, only row 0 is read, for the next value. A
    /// remain_point of -1 means the plan's stored remaining points are read; any other value is
    /// used as given.
    /// </summary>
    private static HeroSkillBrief GetPlanDragonSkillBrief(int plan_id, int skill_id, int show_id, int remain_point = -1)
    {
        HeroSkillBrief brief = new HeroSkillBrief();
        GameBaseData.Skill skill_data = new GameBaseData.Skill();
        if (!GameData.TryGetDragonSkillById(skill_id, out skill_data)) //从游戏静态数据获取技能数据
        {
            return brief;
        }
        brief.m_id = skill_id;
        brief.m_cur_point = UserData.GetDragonSkillPointByPlanId(plan_id, skill_id); //当前技能点数
        brief.m_top_point = skill_data.m_level.m_level_limit;
        DocmBaseData.DragonSkill skill_docm = new DocmBaseData.DragonSkill();
        if (DocmData.TryDragonSkillById(skill_id, out skill_docm)) //从中文表格读取技能名称
        {
            brief.m_name = skill_docm.name;
            brief.m_desc = skill_docm.desc;
        }

        brief.m_icon_name = DataUtil.GetIconName((int)ICON_TYPE.DRAGON_SKILL, brief.m_id);
        brief.m_show_id = show_id;
        if (brief.m_cur_point < brief.m_top_point) //技能还必能升级
        {
            // The requirement check uses the skill's current point count within this plan, so the
            // status reflects this plan and not another one.
            bool is_satisfy = DataUtil.IsPlanRequireMeeted(skill_data.m_require, brief.m_cur_point, 0, plan_id);
            if (is_satisfy)
            {
                brief.m_status = (int)DRAGON_SKILL_STATUS.AVAILABLE; //可升级
            }
            else
            {
                brief.m_status = 1; //条件不满足
            }
        }
        else
        {
            brief.m_status = (int)DRAGON_SKILL_STATUS.FULL_LEVEL;
        }

        if (remain_point == -1) //情况一 从方案获取
        {
            brief.m_remain_point = UserData.GetPlanDragonRemainPoint(plan_id);
        }
        else //情况二 从升级时获取
        {
            brief.m_remain_point = remain_point;
        }
        // The next point is capped at the top, so a maxed skill reports the same current and next
        // point and reads the same buff row twice.
        if (brief.m_cur_point < brief.m_top_point)
        {
            brief.m_next_point = brief.m_cur_point + 1;
        }
        else
        {
            brief.m_next_point = brief.m_cur_point;
        }

        //读取当前点数buff加成值
        List<GameBaseData.BuffDict> buff_dict_list = skill_data.m_buff_reward.m_buff_dict_list;
        brief.m_cur_point_buff_value = 0;
        int buff_display_type = 0;
        int buff_id = 0;
        if (brief.m_cur_point > 0)
        {
            // Rows are indexed by point minus one, so row 0 holds the bonus for the first point.
            GameBaseData.BuffDict buff_dict = buff_dict_list[brief.m_cur_point - 1];
            if ( //应该只有一个键值对
                buff_dict.dict != null
                && buff_dict.dict.Count > 0
                )
            {
                // Only the first entry is read, in the dictionary's enumeration order.
                KeyValuePair<int, GameBaseData.Buff> kv = buff_dict.dict.ElementAt(0);
                buff_id = kv.Key;
                GameBaseData.Buff buff_val = kv.Value;
                // Element 3 of the buff's list is taken as the display type, and element 1 is the
                // raw value passed to GetBuffRewardRealVal for conversion.
                buff_display_type = buff_val.list[3];
                brief.m_cur_point_buff_value = DataUtil.GetBuffRewardRealVal(buff_display_type, buff_dict.dict[buff_id].list[1]);
            }
        }
        
        //读取下一点数buff加成值
        if (brief.m_next_point <= buff_dict_list.Count)
        {
            // The count check keeps this index inside the table; a next point beyond the table
            // leaves m_next_point_buff_value at its default.
            GameBaseData.BuffDict buff_dict = buff_dict_list[brief.m_next_point - 1];
            if ( //应该只有一个键值对
                buff_dict.dict != null
                && buff_dict.dict.Count > 0
                )
            {
                KeyValuePair<int, GameBaseData.Buff> kv = buff_dict.dict.ElementAt(0);
                buff_id = kv.Key;
                GameBaseData.Buff buff_val = kv.Value;
                buff_display_type = buff_val.list[3];
                brief.m_next_point_buff_value = DataUtil.GetBuffRewardRealVal(buff_display_type, buff_dict.dict[buff_id].list[1]);
            }
        }

        // buff_id and the display type keep whatever was read last. They describe the next point's
        // buff when that row has an entry, and the current point's otherwise. Both stay 0 when
        // neither row is read, and the name is then looked up for id 0.
        brief.m_buff_id = buff_id;
        brief.m_display_type = buff_display_type;
        brief.m_buff_name = BuffInfoModel.GetBuffName(brief.m_buff_id);
        return brief;
    }

    /// <summary>
    /// Follows the same steps as GetPlanDragonSkillBrief. It differs only in reading the monster
    /// skill table, the monster text table, the monster icon type, and the plan's monster points
    /// and remaining monster points.
    /// </summary>
    private static HeroSkillBrief GetPlanMonsterSkillBrief(int plan_id, int skill_id, int show_id, int remain_point = -1)
    {
        HeroSkillBrief brief = new HeroSkillBrief();
        GameBaseData.Skill skill_data = new GameBaseData.Skill();
        if (!GameData.TryGetDragonSkillMonsterById(skill_id, out skill_data)) //从游戏静态数据获取技能数据
        {
            return brief;
        }
        brief.m_id = skill_id;
        brief.m_cur_point = UserData.GetMonsterSkillPointByPlanId(plan_id, skill_id); //当前技能点数
        brief.m_top_point = skill_data.m_level.m_level_limit;
        DocmBaseData.DragonMonsterSkill skill_docm = new DocmBaseData.DragonMonsterSkill();
        if (DocmData.TryDragonMonsterSkillById(skill_id, out skill_docm)) //从中文表格读取技能名称
        {
            brief.m_name = skill_docm.name;
            brief.m_desc = skill_docm.desc;
        }
        brief.m_icon_name = DataUtil.GetIconName((int)ICON_TYPE.MONSTER_SKILL, brief.m_id);
        brief.m_show_id = show_id;
        if (brief.m_cur_point < brief.m_top_point) //技能还必能升级
        {
            bool is_satisfy = DataUtil.IsPlanRequireMeeted(skill_data.m_require, brief.m_cur_point, 0, plan_id);
            if (is_satisfy)
            {
                brief.m_status = (int)DRAGON_SKILL_STATUS.AVAILABLE; //可升级
            }
            else
            {
                brief.m_status = 1; //条件不满足
            }
        }
        else
        {
            brief.m_status = (int)DRAGON_SKILL_STATUS.FULL_LEVEL;
        }

        if (remain_point == -1) //情况一 从方案获取
        {
            brief.m_remain_point = UserData.GetPlanMonsterRemainPoint(plan_id);
        }
        else //情况二 从升级时获取
        {
            brief.m_remain_point = remain_point;
        }
        if (brief.m_cur_point < brief.m_top_point)
        {
            brief.m_next_point = brief.m_cur_point + 1;
        }
        else
        {
            brief.m_next_point = brief.m_cur_point;
        }

        //读取当前点数buff加成值
        List<GameBaseData.BuffDict> buff_dict_list = skill_data.m_buff_reward.m_buff_dict_list;
        brief.m_cur_point_buff_value = 0;
        int buff_display_type = 0;
        int buff_id = 0;
        if (brief.m_cur_point > 0)
        {
            GameBaseData.BuffDict buff_dict = buff_dict_list[brief.m_cur_point - 1];
            if ( //应该只有一个键值对
                buff_dict.dict != null
                && buff_dict.dict.Count > 0
                )
            {
                KeyValuePair<int, GameBaseData.Buff> kv = buff_dict.dict.ElementAt(0);
                buff_id = kv.Key;
                GameBaseData.Buff buff_val = kv.Value;
                buff_display_type = buff_val.list[3];
                brief.m_cur_point_buff_value = DataUtil.GetBuffRewardRealVal(buff_display_type, buff_dict.dict[buff_id].list[1]);
            }
        }

        //读取下一点数buff加成值
        if (brief.m_next_point <= buff_dict_list.Count)
        {
            GameBaseData.BuffDict buff_dict = buff_dict_list[brief.m_next_point - 1];
            if ( //应该只有一个键值对
                buff_dict.dict != null
                && buff_dict.dict.Count > 0
                )
            {
                KeyValuePair<int, GameBaseData.Buff> kv = buff_dict.dict.ElementAt(0);
                buff_id = kv.Key;
                GameBaseData.Buff buff_val = kv.Value;
                buff_display_type = buff_val.list[3];
                brief.m_next_point_buff_value = DataUtil.GetBuffRewardRealVal(buff_display_type, buff_dict.dict[buff_id].list[1]);
            }
        }

        brief.m_buff_id = buff_id;
        brief.m_display_type = buff_display_type;
        brief.m_buff_name = BuffInfoModel.GetBuffName(brief.m_buff_id);
        return brief;
    }

    /// <summary>
    /// Chooses the builder by type: only SkillType.DRAGON goes to the dragon variant, and every
    /// other value is handled as a monster skill.
    /// </summary>
    public static HeroSkillBrief GetPlanSkillBrief(int plan_id, int skill_id, int show_id, int type, int remain_point = -1)
    {
        if (type == (int)HeroSkillModel.SkillType.DRAGON)
        {
            return GetPlanDragonSkillBrief(plan_id, skill_id, show_id, remain_point);
        }
        else
        {
            return GetPlanMonsterSkillBrief(plan_id, skill_id, show_id, remain_point);
        }
    }

    /// <summary>
    /// Finds the skill through its show position, which must be a key of the show table, or the
    /// indexer throws KeyNotFoundException. The brief uses the plan's stored remaining points.
    /// Requirements are parsed at the current point, and the buff rows are passed to
    /// ParseBuffRewardMinus with the current and next point, for example 2 and 3.
    /// </summary>
    public static HeroSkillDetail GetPlanDragonSkillDetail(int plan_id, int show_pos)
    {
        HeroSkillDetail detail = new HeroSkillDetail();
        Dictionary<int, GameBaseData.ShowSkill> show_skill_dict = GameData.GetDragonShowSkillDict();
        int skill_id = show_skill_dict[show_pos].m_skill_id;
        GameBaseData.Skill skill_data = new GameBaseData.Skill();
        if (!GameData.TryGetDragonSkillById(skill_id, out skill_data)) //从游戏静态数据获取技能数据
        {
            return detail;
        }
        detail.m_brief = CombatModeModel.GetPlanDragonSkillBrief(plan_id, skill_id, show_pos);
        detail.m_requirement = DataUtil.ParseRequireList(skill_data.m_require, detail.m_brief.m_cur_point, 0, 0);
        detail.m_buff_list = DataUtil.ParseBuffRewardMinus(skill_data.m_buff_reward.m_buff_dict_list, detail.m_brief.m_cur_point, detail.m_brief.m_next_point);
        return detail;
    }

    /// <summary>
    /// Monster counterpart of GetPlanDragonSkillDetail, with the same steps and the same need for
    /// show_pos to exist in the monster show table.
    /// </summary>
    public static HeroSkillDetail GetPlanMonsterSkillDetail(int plan_id, int show_pos)
    {
        HeroSkillDetail detail = new HeroSkillDetail();
        Dictionary<int, GameBaseData.ShowSkill> show_skill_dict = GameData.GetDragonShowSkillMonsterDict();
        int skill_id = show_skill_dict[show_pos].m_skill_id;
        GameBaseData.Skill skill_data = new GameBaseData.Skill();
        if (!GameData.TryGetDragonSkillMonsterById(skill_id, out skill_data)) //从游戏静态数据获取技能数据
        {
            return detail;
        }
        detail.m_brief = CombatModeModel.GetPlanMonsterSkillBrief(plan_id, skill_id, show_pos);
        detail.m_requirement = DataUtil.ParseRequireList(skill_data.m_require, detail.m_brief.m_cur_point, 0, 0);
        detail.m_buff_list = DataUtil.ParseBuffRewardMinus(skill_data.m_buff_reward.m_buff_dict_list, detail.m_brief.m_cur_point, detail.m_brief.m_next_point);
        return detail;
    }
    #endregion

    #region 网络请求
    /// <summary>
    /// 设置方案名称
    /// </summary>
    /// <param name="plan_id"></param>
    /// <param name="plan_name"></param>
    /// <returns></returns>
    public static MdNetParam RequestSetDragonPlanName(int plan_id, string plan_name)
    {
        // Values go under ordinal names key0, key1 and so on, so the order of the AddParam calls
        // fixes which value each key carries. Every request builder below follows the same
        // pattern.
        MdNetParam param = new MdNetParam(Const.s_server_url, "set_dragon_plan_name");
        param.AddParam("key0", plan_id);
        param.AddParam("key1", plan_name);
        return param;
    }

    /// <summary>
    /// 向方案中穿装备
    /// </summary>
    /// <param name="plan_id"></param>
    /// <param name="equip_id"></param>
    /// <param name="equip_pos"></param>
    /// <param name="type"></param>
    /// <returns></returns>
    public static MdNetParam RequestSetDragonPlanEquip(int plan_id, long equip_id, int equip_pos, int type)
    {
        // equip_id is a long, matching the equipment ids read from plan JSON with .l in
        // GetHeroEquipPosInfo.
        MdNetParam param = new MdNetParam(Const.s_server_url, "set_dragon_plan_equip");
        param.AddParam("key0", plan_id);
        param.AddParam("key1", equip_id);
        param.AddParam("key2", equip_pos);
        param.AddParam("key3", type);
        return param;
    }

    /// <summary>
    /// 玩家装备技能
    /// </summary>
    /// <param name="plan_id"></param>
    /// <param name="skill_type"></param>
    /// <param name="skill_id"></param>
    /// <param name="add_val"></param>
    /// <param name="cur_val"></param>
    /// <returns></returns>
    public static MdNetParam RequestSetDragonPlanSkill(int plan_id, int skill_type, int skill_id, int add_val, int cur_val)
    {
        // Both the amount to add and the current value are sent, in that order, as key3 and key4.
        MdNetParam param = new MdNetParam(Const.s_server_url, "set_dragon_plan_skill");
        param.AddParam("key0", plan_id);
        param.AddParam("key1", skill_type);
        param.AddParam("key2", skill_id);
        param.AddParam("key3", add_val);
        param.AddParam("key4", cur_val);
        return param;
    }

    /// <summary>
    /// 重置方案技能
    /// </summary>
    /// <param name="plan_id"></param>
    /// <param name="skill_type"></param>
    /// <param name="gem_num"></param>
    /// <param name="item_id"></param>
    /// <returns></returns>
    public static MdNetParam RequestResetDragonPlanSkill(int plan_id, int skill_type, int gem_num, int item_id)
    {
        MdNetParam param = new MdNetParam(Const.s_server_url, "reset_dragon_plan_skill");
        param.AddParam("key0", plan_id);
        param.AddParam("key1", skill_type);
        param.AddParam("key2", gem_num);
        param.AddParam("key3", item_id);
        return param;
    }

    /// <summary>
    /// 切换方案
    /// </summary>
    /// <param name="plan_id"></param>
    /// <returns></returns>
    public static MdNetParam RequestChangeDragonPlan(int plan_id)
    {
        MdNetParam param = new MdNetParam(Const.s_server_url, "change_dragon_plan");
        param.AddParam("key0", plan_id);
        return param;
    }
    #endregion

    /// <summary>
    /// 获取一键穿戴方案详情
    /// </summary>
    /// <returns></returns>
    public static DragonPlanDetail GetDragonPlanDetail()
    {
        // Plan ids run from 1 to a total read from BuffModel.GetTotalBuff, and each id in that
        // range gets a brief. The current plan's name is copied only when its id falls inside that
        // range; otherwise m_cur_plan_name keeps its default.
        DragonPlanDetail detail = new DragonPlanDetail();
        detail.m_plan_brief_list = new List<DragonPlanBrief>();
        detail.m_cur_plan_id = DragonModel.GetDragonPlanId();
        for (int total = BuffModel.GetTotalBuff(272, true), i = 1; i <= total; i++)
        {
            DragonPlanBrief brief = GetDragonPlanBrief(i);
            detail.m_plan_brief_list.Add(brief);
            if (detail.m_cur_plan_id == i)
            {
                detail.m_cur_plan_name = brief.m_plan_name;
            }
        }
        return detail;
    }

    /// <summary>
    /// 读取方案概要
    /// </summary>
    /// <returns></returns>
    private static DragonPlanBrief GetDragonPlanBrief(int plan_id)
    {
        // Fills the name and the slots from the saved plan JSON. An invalid plan JSON leaves the
        // name at its constructor value and equip_json null, so every unlocked slot then reads as
        // empty.
        DragonPlanBrief brief = new DragonPlanBrief(plan_id);
        JSONObject plan_info = UserData.GetDragonPlanJson(plan_id);
        JSONObject equip_json = null;
        if (JSONObject.IsValid(plan_info))
        {
            brief.m_plan_name = plan_info["name"].str;
            if (string.IsNullOrEmpty(brief.m_plan_name)) //若方案没有名字则保留原来方案的名字
            {                                            //这些应该是后来新增加的方案
                brief.m_plan_name = DocmData.GetEscLabel(47292, plan_id.ToString());
            }
            equip_json = plan_info["equip"];
        }
        // Slots 1 to 7 are read, giving seven entries in slot order whatever their status.
        for (int i = 1; i < 8; i++)
        { //读取方案中的装备
            DragonEquip equip = new DragonEquip();
            equip.m_equip_pos = GetHeroEquipPosInfo(equip_json, i);
            if (equip.m_equip_pos.m_status == (int)DOC_EQUIP_STATUS_TYPE.HAVE)
            {
                JSONObject equip_data = UserData.GetEquipJson(equip.m_equip_pos.m_svr_equip_id);
                equip.m_svr_equip = DragonModel.ParseDragonSvrEquipment(equip_data, equip.m_equip_pos.m_svr_equip_id);
            }
            else
            {
                // Slots without equipment get a placeholder with id -1 and empty lists. Callers
                // such as GetPlanBuffList can then walk every slot's buff lists without null
                // checks.
                equip.m_svr_equip = new HeroSvrEquipment();
                equip.m_svr_equip.m_svr_equip_id = -1;
                equip.m_svr_equip.m_buff_list = new List<EquipBuffBrief>();
                equip.m_svr_equip.m_mystery_buff_list = new List<EquipBuffBrief>();
                equip.m_svr_equip.m_crystal_list = new List<Matter>();
            }
            brief.m_equip_list.Add(equip);
        }
        return brief;
    }

    /// <summary>
    /// 读取已穿戴装备信息
    /// </summary>
    /// <param name="equip_json"></param>
    /// <param name="pos"></param>
    /// <returns></returns>
    public static DragonEquipPos GetHeroEquipPosInfo(JSONObject equip_json, int pos)
    {
        // Lock status comes first, so a locked slot reports LOCK even if the JSON holds an id for
        // it. The unlock check takes a zero-based index, so slot 1 checks index 0, while the JSON
        // key is the one-based slot number as text, such as "1".
        DragonEquipPos equip_pos = new DragonEquipPos();
        equip_pos.m_pos = pos;
        if (!EquipmentModel.IsEquipPosUnlock(pos - 1)) //位置没有解锁
        {
            equip_pos.m_status = (int)DOC_EQUIP_STATUS_TYPE.LOCK;
            equip_pos.m_svr_equip_id = -1;
        }
        else if (JSONObject.IsValid(equip_json) && equip_json.HasField(pos.ToString()))
        {
            equip_pos.m_status = (int)DOC_EQUIP_STATUS_TYPE.HAVE;
            equip_pos.m_svr_equip_id = equip_json[pos.ToString()].l; //装备id
        }
        else
        {
            equip_pos.m_status = (int)DOC_EQUIP_STATUS_TYPE.EMPTY;
            equip_pos.m_svr_equip_id = -1;
        }
        return equip_pos;
    }

    public static List<HeroSkillBrief> GetDragonSkillBriefListByPlanId(int plan_id)
    {
        List<HeroSkillBrief> list = new List<HeroSkillBrief>();
        Dictionary<int, GameBaseData.ShowSkill> show_skill_dict = GameData.GetDragonShowSkillDict();
        // A null show table gives a count of 0 and so an empty list.
        int total = show_skill_dict == null ? 0 : show_skill_dict.Count;
        int skill_id = 0;
        // Positions are walked from 0 up to Count-1. A key missing in that range is skipped, and a
        // key at or above Count is never visited. For example, keys 0, 1 and 3 give briefs for
        // positions 0 and 1 only.
        for (int i = 0; i < total; i++)
        {
            if (!show_skill_dict.ContainsKey(i))
            {
                continue;
            }
            skill_id = show_skill_dict[i].m_skill_id;
            HeroSkillBrief brief = GetPlanDragonSkillBrief(plan_id, skill_id, i);
            list.Add(brief);
        }
        return list;
    }

    /// <summary>
    /// Monster counterpart of GetDragonSkillBriefListByPlanId, with the same position walk over the
    /// monster show table.
    /// </summary>
    public static List<HeroSkillBrief> GetMonsterSkillBriefListByPlanId(int plan_id)
    {
        List<HeroSkillBrief> list = new List<HeroSkillBrief>();
        Dictionary<int, GameBaseData.ShowSkill> show_skill_dict = GameData.GetDragonShowSkillMonsterDict();
        int total = show_skill_dict == null ? 0 : show_skill_dict.Count;
        int skill_id = 0;
        for (int i = 0; i < total; i++)
        {
            if (!show_skill_dict.ContainsKey(i))
            {
                continue;
            }
            skill_id = show_skill_dict[i].m_skill_id;
            HeroSkillBrief brief = GetPlanMonsterSkillBrief(plan_id, skill_id, i);
            list.Add(brief);
        }
        return list;
    }

    /// <summary>
    /// 获取方案消耗的技能点数
    /// </summary>
    /// <param name="plan_id"></param>
    /// <returns></returns>
    public static int GetPlanDragonConsumedSkillPoint(int plan_id)
    {
        // Sums the point values of every key under dragon_skill; for example, {"3":2,"7":1} gives
        // 3. An invalid plan or a missing field gives 0.
        JSONObject plan_info = UserData.GetDragonPlanJson(plan_id);
        int consumed = 0;
        if (JSONObject.IsValid(plan_info))
        {
            JSONObject dragon_skill = plan_info["dragon_skill"];
            if (dragon_skill != null)
            {
                string key = string.Empty;
                for (int i = 0; i < dragon_skill.keys.Count; i++)
                {
                    key = dragon_skill.keys[i];
                    consumed += dragon_skill[key].i;
                }
            }
        }
        return consumed;
    }

    /// <summary>
    /// 获取方案消耗的技能点数
    /// </summary>
    /// <param name="plan_id"></param>
    /// <returns></returns>
    public static int GetPlanMonsterConsumedSkillPoint(int plan_id)
    {
        // Same sum as GetPlanDragonConsumedSkillPoint, taken over the monster_skill field instead.
        JSONObject plan_info = UserData.GetDragonPlanJson(plan_id);
        int consumed = 0;
        if (JSONObject.IsValid(plan_info))
        {
            JSONObject monster_skill = plan_info["monster_skill"];
            if (monster_skill != null)
            {
                string key = string.Empty;
                for (int i = 0; i < monster_skill.keys.Count; i++)
                {
                    key = monster_skill.keys[i];
                    consumed += monster_skill[key].i;
                }
            }
        }
        return consumed;
    }

    /// <summary>
    /// Totals a plan's buffs in a map from buff id to summed value. It adds, in order, each dragon
    /// skill that has points, then each monster skill, then every slot's normal and mystery
    /// equipment buffs. Each map entry is then turned into a BuffReward, and the list is sorted by
    /// ascending display order.
    /// </summary>
    public static List<BuffReward> GetPlanBuffList(int plan_id, List<DragonEquip> equip_list)
    {
        int i = 0;
        int j = 0;
        int k = 0;
        //存储<BuffId, Value>
        Dictionary<int, long> buff_dict = new Dictionary<int,long>();
        List<BuffReward> buff_list = new List<BuffReward>();
        //获取技能buff
        JSONObject skill_info = UserData.GetHeroPlanSkillJson(plan_id);
        Dictionary<int, GameBaseData.Skill> dragon_skill_dict = GameData.GetDragonSkillDict();
        if (skill_info != null)
        {
            //key表示技能编号，skill_info[key]表示技能点数
            int int_key = 0;
            int skill_point = 0;
            string key = string.Empty;
            for (i = 0; i < skill_info.keys.Count; i++)
            {
                key = skill_info.keys[i];
                // A key that does not parse leaves int_key at 0, so the skill is then looked up
                // under id 0.
                int.TryParse(key, out int_key);
                skill_point = skill_info[key].i;
                // Skills with zero or negative points add nothing.
                if (skill_point <= 0)
                {
                    continue;
                }
                // Every skill id that has points must be in the static skill table, because the
                // indexer throws KeyNotFoundException otherwise.
                GameBaseData.Skill skill_data = dragon_skill_dict[int_key];
                // Points are one-based and levels zero-based, so 3 points reads level 2.
                buff_list = DataUtil.ParseBuffRewardListByLevel(skill_data.m_buff_reward.m_buff_dict_list, skill_point - 1); //technic_level 从1开始
                for (j = 0; j < buff_list.Count; j++)
                {
                    BuffReward buff_reward = buff_list[j];
                    if (buff_dict.ContainsKey(buff_reward.m_id))
                    {
                        // Repeated buff ids are summed across all sources; for example, 50 from a
                        // skill and 30 from equipment give 80.
                        buff_dict[buff_reward.m_id] += buff_reward.m_val;
                    }
                    else
                    {
                        buff_dict[buff_reward.m_id] = buff_reward.m_val;
                    }
                }

            }
        }
        //获取技能buff
        JSONObject monster_skill_info = UserData.GetHeroPlanMonsterSkillJson(plan_id);
        Dictionary<int, GameBaseData.Skill> dragon_skill_monster_dict = GameData.GetDragonSkillMonsterDict();
        if (monster_skill_info != null)
        {
            //key表示技能编号，monster_skill_info[key]表示技能点数
            int int_key = 0;
            int skill_point = 0;
            string key = string.Empty;
            for (i = 0; i < monster_skill_info.keys.Count; i++)
            {
                key = monster_skill_info.keys[i];
                int.TryParse(key, out int_key);
                skill_point = monster_skill_info[key].i;
                if (skill_point <= 0)
                {
                    continue;
                }
                GameBaseData.Skill skill_data = dragon_skill_monster_dict[int_key];
                buff_list = DataUtil.ParseBuffRewardListByLevel(skill_data.m_buff_reward.m_buff_dict_list, skill_point - 1); //technic_level 从1开始
                for (j = 0; j < buff_list.Count; j++)
                {
                    BuffReward buff_reward = buff_list[j];
                    if (buff_dict.ContainsKey(buff_reward.m_id))
                    {
                        buff_dict[buff_reward.m_id] += buff_reward.m_val;
                    }
                    else
                    {
                        buff_dict[buff_reward.m_id] = buff_reward.m_val;
                    }
                }

            }
        }
        //获取装备buff
        for (i = 0; i < equip_list.Count; i++)
        {
            // Each entry needs m_svr_equip with both buff lists set. GetDragonPlanBrief gives
            // empty and locked slots empty lists for this.
            List<EquipBuffBrief> equip_buff_list = equip_list[i].m_svr_equip.m_buff_list;
            for (j = 0; j < equip_buff_list.Count; j++)
            {
                EquipBuffBrief buff_reward = equip_buff_list[j];
                if (buff_dict.ContainsKey(buff_reward.m_id))
                {
                    // Equipment adds its m_min_num for each buff.
                    buff_dict[buff_reward.m_id] += buff_reward.m_min_num;
                }
                else
                {
                    buff_dict[buff_reward.m_id] = buff_reward.m_min_num;
                }
            }

            List<EquipBuffBrief> mystery_buff_list = equip_list[i].m_svr_equip.m_mystery_buff_list;
            for (j = 0; j < mystery_buff_list.Count; j++)
            {
                EquipBuffBrief buff_reward = mystery_buff_list[j];
                if (buff_dict.ContainsKey(buff_reward.m_id))
                {
                    buff_dict[buff_reward.m_id] += buff_reward.m_min_num;
                }
                else
                {
                    buff_dict[buff_reward.m_id] = buff_reward.m_min_num;
                }
            }
        }

        // buff_list is reused for the result and still holds the last skill's parsed buffs, so it
        // is cleared before the totals are added.
        buff_list.Clear();
        foreach (KeyValuePair<int, long> kv in buff_dict)
        {
            BuffReward buff_reward = BuffInfoModel.GetBuffRewardInfo(kv.Key, kv.Value);
            buff_list.Add(buff_reward);
        }

        //按照displayOrder排序
        buff_list.Sort(delegate(BuffReward x, BuffReward y)
        {
            // List.Sort is not stable, so buffs with equal display order may come out in any
            // relative order.
            return x.m_display_order.CompareTo(y.m_display_order);
        });
        return buff_list;
    }

    /// <summary>
    /// 判断方案是否存在英灵
    /// </summary>
    /// <param name="plan_id"></param>
    /// <returns></returns>
    public static bool IsPlanHasUsefulSoulEquip(int plan_id)
    {
        // Rebuilds the full plan brief from saved data. Returns true at the first slot whose
        // equipment category is SOUL and whose end time is zero or less, and false when no slot
        // matches.
        DragonPlanBrief brief = GetDragonPlanBrief(plan_id);
        List<DragonEquip> equip_list = brief.m_equip_list;
        for (int i = 0, j = equip_list.Count; i < j; i++)
        {
            DragonEquip equip = equip_list[i];
            if (equip.m_svr_equip.m_ge.m_category == EquipmentModel.EQUIP_CATEGORY.SOUL && equip.m_svr_equip.m_end_time <= 0)
            {
                return true;
            }
        }
        return false;
    }
}

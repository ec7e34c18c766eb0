using System.Collections.Generic;
using System.Linq;

// The player's skill trees, each {skill_id: points}: the dragon's (svr_dragon_skill), the
// monsters' (svr_dragon_monster_skill) and the lord's (svr_lord_skill), with their skills' static
// data; and the requests that spend a point, which apply it at once (the tables as they were
// kept in the request, for NetProtocol.AsyncRequest to put back if the server refuses it).
public class HeroSkillModel
{
    // the skill windows' skill_type (0: the lord's tree)
    public enum SkillType
    {
        MONSTER = 1,
        DRAGON = 2,
    }

    #region 获取信息
    private static int GetSkillPoint(string table_name, int skill_id)
    {
        DataTable table = DataManager.GetTable(table_name);
        if (table == null || !JSONObject.IsValid(table.m_data) || !table.m_data.HasField(skill_id.ToString()))
            return 0;
        return table.m_data[skill_id.ToString()].i;
    }

    // the points spent on a tree: the sum of its table
    private static int GetConsumedSkillPoint(string table_name)
    {
        DataTable table = DataManager.GetTable(table_name);
        int consumed = 0;
        if (table != null && JSONObject.IsValid(table.m_data))
        {
            for (int i = 0; i < table.m_data.keys.Count; i++)
            {
                consumed += table.m_data[table.m_data.keys[i]].i;
            }
        }
        return consumed;
    }

    public static int GetDragonConsumedSkillPoint()
    {
        return GetConsumedSkillPoint("svr_dragon_skill");
    }

    public static int GetMonsterConsumedSkillPoint()
    {
        return GetConsumedSkillPoint("svr_dragon_monster_skill");
    }

    // a skill's brief from its static data and the points the player has put in it
    private static HeroSkillBrief ParseSkillBrief(GameBaseData.Skill skill_data, int skill_id, int show_id, int cur_point, int remain_point, string name, string desc, string icon_name)
    {
        HeroSkillBrief brief = new HeroSkillBrief();
        brief.m_id = skill_id;
        brief.m_cur_point = cur_point;
        brief.m_top_point = skill_data.m_level.m_level_limit;
        brief.m_name = name;
        brief.m_desc = desc;
        brief.m_icon_name = icon_name;
        brief.m_show_id = show_id;
        if (brief.m_cur_point < brief.m_top_point) //技能还能升级
        {
            // plan 0: the player's own tree
            if (DataUtil.IsPlanRequireMeeted(skill_data.m_require, brief.m_cur_point, 0, 0))
            {
                brief.m_status = 0; //可升级
            }
            else
            {
                brief.m_status = 1; //条件不满足
            }
        }
        else
        {
            brief.m_status = 2;
        }
        brief.m_remain_point = remain_point;
        if (brief.m_cur_point < brief.m_top_point)
        {
            brief.m_next_point = brief.m_cur_point + 1;
        }
        else
        {
            brief.m_next_point = brief.m_cur_point;
        }

        //读取当前点数、下一点数buff加成值
        List<GameBaseData.BuffDict> buff_dict_list = skill_data.m_buff_reward.m_buff_dict_list;
        int buff_display_type = 0;
        int buff_id = 0;
        int point_buff_id;
        int point_display_type;
        brief.m_cur_point_buff_value = 0;
        if (ReadPointBuff(buff_dict_list, brief.m_cur_point, out point_buff_id, out point_display_type))
        {
            buff_id = point_buff_id;
            buff_display_type = point_display_type;
            brief.m_cur_point_buff_value = GetHeroBuffValue(buff_dict_list, brief.m_cur_point);
        }
        if (ReadPointBuff(buff_dict_list, brief.m_next_point, out point_buff_id, out point_display_type))
        {
            buff_id = point_buff_id;
            buff_display_type = point_display_type;
            brief.m_next_point_buff_value = GetHeroBuffValue(buff_dict_list, brief.m_next_point);
        }
        brief.m_buff_id = buff_id;
        brief.m_display_type = buff_display_type;
        brief.m_buff_name = BuffInfoModel.GetBuffName(brief.m_buff_id);
        return brief;
    }

    // the buff a point gives: one buff id a point, its display type the list's fourth value
    private static bool ReadPointBuff(List<GameBaseData.BuffDict> buff_dict_list, int point, out int buff_id, out int display_type)
    {
        buff_id = 0;
        display_type = 0;
        if (buff_dict_list == null || point < 1 || point > buff_dict_list.Count)
            return false;
        GameBaseData.BuffDict buff_dict = buff_dict_list[point - 1];
        if (buff_dict.dict == null || buff_dict.dict.Count == 0) //应该只有一个键值对
            return false;
        KeyValuePair<int, GameBaseData.Buff> kv = buff_dict.dict.ElementAt(0);
        buff_id = kv.Key;
        display_type = kv.Value.list[3];
        return true;
    }

    private static float GetHeroBuffValue(List<GameBaseData.BuffDict> buff_dict_list, int point)
    {
        int buff_id;
        int display_type;
        if (!ReadPointBuff(buff_dict_list, point, out buff_id, out display_type))
            return 0;
        return DataUtil.GetBuffRewardRealVal(display_type, buff_dict_list[point - 1].dict[buff_id].list[1]);
    }

    private static bool TryGetSkillData(int skill_id, int type, out GameBaseData.Skill skill_data)
    {
        if (type == (int)SkillType.DRAGON)
            return GameData.TryGetDragonSkillById(skill_id, out skill_data);
        if (type == (int)SkillType.MONSTER)
            return GameData.TryGetDragonSkillMonsterById(skill_id, out skill_data);
        return GameData.TryGetLordSkillById(skill_id, out skill_data);
    }

    // the value a skill's buff has at that point (0 before its first point)
    public static float GetHeroBuffValue(int skill_id, int point, int type)
    {
        GameBaseData.Skill skill_data;
        if (!TryGetSkillData(skill_id, type, out skill_data))
            return 0;
        return GetHeroBuffValue(skill_data.m_buff_reward.m_buff_dict_list, point);
    }

    // a skill of a tree (SkillType, 0: the lord's) with its texts and the points the player has
    // put in it; remain_point -1: the points he has left in the tree
    private static HeroSkillBrief GetTreeSkillBrief(int type, int skill_id, int show_id, int remain_point = -1)
    {
        GameBaseData.Skill skill_data;
        if (!TryGetSkillData(skill_id, type, out skill_data)) //从游戏静态数据获取技能数据
        {
            return new HeroSkillBrief();
        }
        string skill_table = "svr_lord_skill";
        int icon_type = (int)ICON_TYPE.HERO_SKILL;
        string name;
        string desc;
        //从中文表格读取技能名称
        if (type == (int)SkillType.DRAGON)
        {
            DocmBaseData.DragonSkill skill_docm;
            DocmData.TryDragonSkillById(skill_id, out skill_docm);
            name = skill_docm.name;
            desc = skill_docm.desc;
            skill_table = "svr_dragon_skill";
            icon_type = (int)ICON_TYPE.DRAGON_SKILL;
            remain_point = remain_point == -1 ? UserData.GetDragonRemainPoint() : remain_point;
        }
        else if (type == (int)SkillType.MONSTER)
        {
            DocmBaseData.DragonMonsterSkill skill_docm;
            DocmData.TryDragonMonsterSkillById(skill_id, out skill_docm);
            name = skill_docm.name;
            desc = skill_docm.desc;
            skill_table = "svr_dragon_monster_skill";
            icon_type = (int)ICON_TYPE.MONSTER_SKILL;
            remain_point = remain_point == -1 ? UserData.GetMonsterRemainPoint() : remain_point;
        }
        else
        {
            DocmBaseData.LordSkill skill_docm;
            DocmData.TryLordSkillById(skill_id, out skill_docm);
            name = skill_docm.name;
            desc = skill_docm.desc;
            remain_point = remain_point == -1 ? UserData.GetLordRemainPoint() : remain_point;
        }
        return ParseSkillBrief(skill_data, skill_id, show_id, GetSkillPoint(skill_table, skill_id), remain_point,
            name, desc, DataUtil.GetIconName(icon_type, skill_id));
    }

    // a skill of the dragon's (type 2) or the monsters' tree; remain_point -1: the player's
    public static HeroSkillBrief GetSkillBrief(int skill_id, int show_id, int type, int remain_point = -1)
    {
        return GetTreeSkillBrief(type == (int)SkillType.DRAGON ? (int)SkillType.DRAGON : (int)SkillType.MONSTER, skill_id, show_id, remain_point);
    }

    // a tree's skills in the order they are shown (show places 0, 1, ...)
    private static List<HeroSkillBrief> GetSkillBriefList(Dictionary<int, GameBaseData.ShowSkill> show_skill_dict, int type)
    {
        List<HeroSkillBrief> list = new List<HeroSkillBrief>();
        int total = show_skill_dict == null ? 0 : show_skill_dict.Count;
        for (int i = 0; i < total; i++)
        {
            if (!show_skill_dict.ContainsKey(i))
            {
                continue;
            }
            list.Add(GetTreeSkillBrief(type, show_skill_dict[i].m_skill_id, i));
        }
        return list;
    }

    public static List<HeroSkillBrief> GetDragonSkillBriefList()
    {
        return GetSkillBriefList(GameData.GetDragonShowSkillDict(), (int)SkillType.DRAGON);
    }

    public static List<HeroSkillBrief> GetMonsterSkillBriefList()
    {
        return GetSkillBriefList(GameData.GetDragonShowSkillMonsterDict(), (int)SkillType.MONSTER);
    }

    public static List<HeroSkillBrief> GetHeroSkillBriefList()
    {
        return GetSkillBriefList(GameData.GetLordShowSkillDict(), 0);
    }

    // the skill shown at show_pos, with the needs of its next point and what that point adds
    private static HeroSkillDetail GetSkillDetail(Dictionary<int, GameBaseData.ShowSkill> show_skill_dict, int show_pos, int type)
    {
        HeroSkillDetail detail = new HeroSkillDetail();
        GameBaseData.ShowSkill show_skill;
        GameBaseData.Skill skill_data;
        if (!show_skill_dict.TryGetValue(show_pos, out show_skill) || !TryGetSkillData(show_skill.m_skill_id, type, out skill_data))
        {
            return detail;
        }
        detail.m_brief = GetTreeSkillBrief(type, show_skill.m_skill_id, show_pos);
        detail.m_requirement = DataUtil.ParseRequireList(skill_data.m_require, detail.m_brief.m_cur_point, 0, 0);
        detail.m_buff_list = DataUtil.ParseBuffRewardMinus(skill_data.m_buff_reward.m_buff_dict_list, detail.m_brief.m_cur_point, detail.m_brief.m_next_point);
        return detail;
    }

    public static HeroSkillDetail GetDragonSkillDetail(int show_pos)
    {
        return GetSkillDetail(GameData.GetDragonShowSkillDict(), show_pos, (int)SkillType.DRAGON);
    }

    public static HeroSkillDetail GetMonsterSkillDetail(int show_pos)
    {
        return GetSkillDetail(GameData.GetDragonShowSkillMonsterDict(), show_pos, (int)SkillType.MONSTER);
    }

    public static HeroSkillDetail GetHeroSkillDetail(int show_pos)
    {
        return GetSkillDetail(GameData.GetLordShowSkillDict(), show_pos, 0);
    }

    // after a point was put in skill_id: that skill, and every skill locked before (in last)
    // that is no longer locked now (in cur)
    public static List<HeroSkillBrief> GetUnlockSkillList(List<HeroSkillBrief> last_skill_list, List<HeroSkillBrief> cur_skill_list, int skill_id)
    {
        List<HeroSkillBrief> unlock_list = new List<HeroSkillBrief>();
        for (int i = 0; i < cur_skill_list.Count; i++)
        {
            HeroSkillBrief cur = cur_skill_list[i];
            if (cur.m_id == skill_id)
            {
                unlock_list.Add(cur);
                continue;
            }
            int last_index = last_skill_list.FindIndex(x => x.m_id == cur.m_id);
            if (last_index >= 0 && last_skill_list[last_index].m_status == 1 && cur.m_status != 1)
            {
                unlock_list.Add(cur);
            }
        }
        return unlock_list;
    }
    #endregion

    #region 网络请求
    // sets table_name's field at path to value at once, keeping the table as it was in the request
    private static void ApplyTableField(MdNetParam mdnp, string table_name, int value, params string[] path)
    {
        DataTable table = DataManager.GetTable(table_name);
        JSONObject old_data = table == null ? null : table.m_data;
        if (!mdnp.m_backup_tables.ContainsKey(table_name))
        {
            mdnp.m_backup_tables.Add(table_name, old_data);
        }
        JSONObject data = JSONObject.IsValid(old_data) ? new JSONObject(old_data.ToString()) : new JSONObject(JSONObject.Type.OBJECT);
        JSONObject node = data;
        for (int i = 0; i < path.Length - 1; i++)
        {
            if (!node.HasField(path[i]) || !node[path[i]].IsTable())
            {
                node.SetField(path[i], new JSONObject(JSONObject.Type.OBJECT));
            }
            node = node[path[i]];
        }
        node.SetField(path[path.Length - 1], new JSONObject(value));
        DataManager.SetTable(table_name, data, null, null);
    }

    // the points left before the upgrade: those the tree showed
    private static int GetLastRemainPoint(List<HeroSkillBrief> last_skill_list, int remain_point)
    {
        return last_skill_list != null && last_skill_list.Count > 0 ? last_skill_list[0].m_remain_point : remain_point;
    }

    // puts add_val points in skill_id of a tree (its skill table), which had cur_val, and takes
    // them from the points left (point_table's point_field)
    private static MdNetParam RequestTreeSkillUpgrade(string command, string skill_table, string point_table, string point_field, int remain_point, int skill_id, int add_val, int cur_val)
    {
        MdNetParam mdnp = new MdNetParam(Const.s_server_url, command);
        mdnp.AddParam("key0", skill_id);
        mdnp.AddParam("key1", add_val);
        mdnp.AddParam("key2", cur_val);
        ApplyTableField(mdnp, skill_table, cur_val + add_val, skill_id.ToString());
        ApplyTableField(mdnp, point_table, remain_point - add_val, point_field);
        return mdnp;
    }

    // puts add_val points in the dragon's skill_id, which had cur_val
    public static MdNetParam RequestDragonSkillUpgrade(int skill_id, int add_val, int cur_val, List<HeroSkillBrief> last_skill_list)
    {
        return RequestTreeSkillUpgrade("set_dragon_skill", "svr_dragon_skill", "svr_dragon", "skill_point",
            GetLastRemainPoint(last_skill_list, UserData.GetDragonRemainPoint()), skill_id, add_val, cur_val);
    }

    // puts add_val points in the monster skill_id, which had cur_val
    public static MdNetParam RequestMonsterSkillUpgrade(int skill_id, int add_val, int cur_val, List<HeroSkillBrief> last_skill_list)
    {
        return RequestTreeSkillUpgrade("set_dragon_monster_skill", "svr_dragon_monster_skill", "svr_dragon", "monster_skill_point",
            GetLastRemainPoint(last_skill_list, UserData.GetMonsterRemainPoint()), skill_id, add_val, cur_val);
    }

    // puts add_val points in the lord's skill_id, which had cur_val
    public static MdNetParam RequestSkillUpgrade(int skill_id, int add_val, int cur_val, List<HeroSkillBrief> last_skill_list)
    {
        return RequestTreeSkillUpgrade("set_lord_skill", "svr_lord_skill", "svr_player", "skill_point",
            GetLastRemainPoint(last_skill_list, UserData.GetLordRemainPoint()), skill_id, add_val, cur_val);
    }

    // puts add_val points in skill_id of a plan's tree (skill_type 0: dragon, 1: monster)
    public static MdNetParam RequestPlanSkillUpgrade(int plan_id, int skill_type, int skill_id, int add_val, int cur_val, List<HeroSkillBrief> last_skill_list)
    {
        MdNetParam mdnp = CombatModeModel.RequestSetDragonPlanSkill(plan_id, skill_type, skill_id, add_val, cur_val);
        string plan = plan_id.ToString();
        string tree = skill_type == 0 ? "dragon" : "monster";
        int remain_point = GetLastRemainPoint(last_skill_list,
            skill_type == 0 ? UserData.GetPlanDragonRemainPoint(plan_id) : UserData.GetPlanMonsterRemainPoint(plan_id));
        ApplyTableField(mdnp, "svr_dragon_plan", cur_val + add_val, plan, tree + "_skill", skill_id.ToString());
        ApplyTableField(mdnp, "svr_dragon_plan", remain_point - add_val, plan, tree + "_point");
        return mdnp;
    }
    #endregion
}

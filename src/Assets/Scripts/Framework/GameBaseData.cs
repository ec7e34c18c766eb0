using System.Collections.Generic;

// The static number data's rows (game_ tables).
public class GameBaseData
{
    // an entry of the More page: c close after opening, d display order, p plugin, u shown
    public struct MoreInterface : BaseData
    {
        public int c;
        public int d;
        public string p;
        public int u;

        public bool TryParse(JSONObject json)
        {
            // Every TryParse here returns false for null or for anything that is not a table,
            // leaving the fields as they were.
            if (json == null || !json.IsTable())
                return false;
            c = json["c"].AsInt();
            d = json["d"].AsInt();
            p = json["p"].AsString();
            u = json["u"].AsInt();
            return true;
        }
    }

    // a lord level (game_lord_exp): the exp it needs, the force it gives, the skill points and
    // rewards of reaching it
    public struct LordExp : BaseData
    {
        public long m_exp;
        public int m_force;
        public int m_skill_point;
        public JSONObject m_reward;

        public bool TryParse(JSONObject json)
        {
            if (json == null || !json.IsTable())
                return false;
            // Exp is read as a long, unlike the other numbers.
            m_exp = json["exp"].l;
            m_force = json["force"].AsInt();
            m_skill_point = json["skill_point"].AsInt();
            m_reward = json["reward"];
            return true;
        }
    }

    // a kind of building (game_building): its category (BUILDING_TYPE), the area it stands in,
    // how many the player may build and the castle level it needs
    public struct Building : BaseData
    {
        public int category;
        public int area;
        public int limit;
        public int castle_level;

        public bool TryParse(JSONObject json)
        {
            if (json == null || !json.IsTable())
                return false;
            category = json["category"].AsInt();
            area = json["area"].AsInt();
            limit = json["limit"].AsInt();
            castle_level = json["castle_level"].AsInt();
            return true;
        }
    }

    // an area of the city (game_building_area): how many plots it has
    public struct BuildingArea : BaseData
    {
        public int plots;

        public bool TryParse(JSONObject json)
        {
            if (json == null || !json.IsTable())
                return false;
            plots = json["plots"].AsInt();
            return true;
        }
    }

    // a research (game_research): its category (tree), its node there (RESEARCH_NODE_STATUS),
    // the buff it gives (percent: shown as a percent) and its levels
    public struct Research : BaseData
    {
        public int category;
        public int node;
        public int buff_id;
        public int percent;
        /// <summary>
        /// A copy of the struct shares this list with the original.
        /// </summary>
        public List<ResearchLevel> levels;

        public bool TryParse(JSONObject json)
        {
            if (json == null || !json.IsTable())
                return false;
            category = json["category"].AsInt();
            node = json["node"].AsInt();
            buff_id = json["buff_id"].AsInt();
            percent = json["percent"].AsInt();
            // The levels decide the result; the fields above are already set even when it fails.
            return BaseDataUtil.TryParse(json["levels"], out levels);
        }
    }

    // a level of a research: its time (seconds), the gems that finish it at once, the buff's
    // value at this level, what it needs and what it rewards
    public struct ResearchLevel : BaseData
    {
        public int time;
        public int gem;
        public int buff;
        public List<Require> require;
        public JSONObject reward;

        public bool TryParse(JSONObject json)
        {
            if (json == null || !json.IsTable())
                return false;
            time = json["time"].AsInt();
            gem = json["gem"].AsInt();
            buff = json["buff"].AsInt();
            reward = json["reward"];
            // The needs are parsed last and decide the result; the other fields are set either
            // way.
            return BaseDataUtil.TryParse(json["require"], out require);
        }
    }

    // a need: type 1 a building (id: its kind, num: its level), 2 a research (num: its level),
    // 3 a resource (num: the amount)
    public struct Require : BaseData
    {
        public int type;
        public int id;
        public int num;

        public bool TryParse(JSONObject json)
        {
            if (json == null || !json.IsTable())
                return false;
            type = json["type"].AsInt();
            id = json["id"].AsInt();
            num = json["num"].AsInt();
            return true;
        }
    }

    // a category of researches (game_research_tree): the castle level it needs
    public struct ResearchTree : BaseData
    {
        public int castle_level;

        public bool TryParse(JSONObject json)
        {
            if (json == null || !json.IsTable())
                return false;
            castle_level = json["castle_level"].AsInt();
            return true;
        }
    }

    // a dragon (or monster) skill shown at a place of the skill page: {"skill_id": id}
    public struct ShowSkill : BaseData
    {
        public int m_skill_id;

        public bool TryParse(JSONObject json)
        {
            if (json == null || !json.IsTable())
                return false;
            m_skill_id = json["skill_id"].AsInt();
            return true;
        }
    }

    // the needs to reach one point of a skill: [{"type": REQUIRE_TYPE, "id": skill id, "num": its points}, ...]
    public struct PointRequire : BaseData
    {
        public List<Require> list;

        public bool TryParse(JSONObject json)
        {
            // No table check here: the list parse alone decides.
            return BaseDataUtil.TryParse(json, out list);
        }
    }

    // a buff's numbers: [_, min, max, display type]
    public struct Buff : BaseData
    {
        public List<int> list;

        public bool TryParse(JSONObject json)
        {
            // The list is made before the check, so on failure it is empty, not null.
            list = new List<int>();
            if (json == null || json.type != JSONObject.Type.ARRAY)
                return false;
            // Every element is read as an int. For example, [0, 5, 10, 1] gives min 5, max 10 and
            // display type 1.
            for (int i = 0; i < json.list_count; i++)
                list.Add(json[i].AsInt());
            return true;
        }
    }

    // buffs by id: {buff_id: [_, min, max, display type], ...}
    public struct BuffDict : BaseData
    {
        public Dictionary<int, Buff> dict;

        public bool TryParse(JSONObject json)
        {
            return BaseDataUtil.TryParse(json, out dict);
        }
    }

    // a buff (game_buff_info): the equipment attribute it belongs to, its display type (1: in
    // hundredths) and its place in buff lists
    public struct BuffInfo : BaseData
    {
        public int equip_attr;
        public int display;
        public int order;

        public bool TryParse(JSONObject json)
        {
            if (json == null || !json.IsTable())
                return false;
            equip_attr = json["equip_attr"].AsInt();
            display = json["display"].AsInt();
            // Only order is optional, defaulting to 0.
            order = json.HasField("order") ? json["order"].AsInt() : 0;
            return true;
        }
    }

    // a dragon (or monster) skill (game_dragon_skill, game_dragon_skill_monster): its top point,
    // what each point needs and the buffs each point gives
    public struct Skill : BaseData
    {
        public SkillLevel m_level;
        public List<PointRequire> m_require;
        public SkillBuffReward m_buff_reward;

        public bool TryParse(JSONObject json)
        {
            if (json == null || !json.IsTable())
                return false;
            // Both are made fresh first. The && stops at the first failure, so the parts after it
            // are left unparsed.
            m_level = new SkillLevel();
            m_buff_reward = new SkillBuffReward();
            return m_level.TryParse(json["level"])
                && BaseDataUtil.TryParse(json["require"], out m_require)
                && m_buff_reward.TryParse(json["buff_reward"]);
        }
    }

    // a skill's levels: {"level_limit": its top point}
    public struct SkillLevel : BaseData
    {
        public int m_level_limit;

        public bool TryParse(JSONObject json)
        {
            if (json == null || !json.IsTable())
                return false;
            m_level_limit = json["level_limit"].AsInt();
            return true;
        }
    }

    // a skill's buffs, a BuffDict a point: [{buff_id: [_, value, _, display type]}, ...]
    public struct SkillBuffReward : BaseData
    {
        public List<BuffDict> m_buff_dict_list;

        public bool TryParse(JSONObject json)
        {
            return BaseDataUtil.TryParse(json, out m_buff_dict_list);
        }
    }
}

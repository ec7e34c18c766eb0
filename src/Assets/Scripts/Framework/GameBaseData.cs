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
            if (json == null || !json.IsTable())
                return false;
            c = json["c"].AsInt();
            d = json["d"].AsInt();
            p = json["p"].AsString();
            u = json["u"].AsInt();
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

    // the needs to reach one point of a skill: [[type (REQUIRE_TYPE), id, value], ...]
    public struct PointRequire : BaseData
    {
        public List<List<int>> list;

        public bool TryParse(JSONObject json)
        {
            list = new List<List<int>>();
            if (json == null || json.type != JSONObject.Type.ARRAY)
                return false;
            for (int i = 0; i < json.list_count; i++)
            {
                List<int> need = new List<int>();
                for (int j = 0; j < json[i].list_count; j++)
                    need.Add(json[i][j].AsInt());
                if (need.Count < 3)
                    return false;
                list.Add(need);
            }
            return true;
        }
    }
}

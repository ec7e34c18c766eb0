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
}

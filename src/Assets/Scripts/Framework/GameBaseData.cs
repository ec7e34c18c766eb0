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
            m_exp = json["exp"].l;
            m_force = json["force"].AsInt();
            m_skill_point = json["skill_point"].AsInt();
            m_reward = json["reward"];
            return true;
        }
    }
}

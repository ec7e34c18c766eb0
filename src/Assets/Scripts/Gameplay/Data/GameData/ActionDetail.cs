// An action of the player or the alliance (a march, a forge, a research, ...) with its time.
public struct ActionDetail
{
    /// <summary>
    /// An m_action_id of this value marks "no action"; ActionModel returns such a value when
    /// nothing is found.
    /// </summary>
    public const long INVALID_ACTION_ID = -1;

    // the buffs an item's action gives (its param's "buff_id")
    public class BufferIdType
    {
        public const int DragonKillFreeze = 502; // the captor cannot kill the dragon for a while
    }

    public long m_action_id;
    public int m_action_type; // Const.ACTION_ENUM
    public int m_action_status; // Const.ACTION_STATUS
    public long m_time_begin;
    public long m_time_end;
    public long m_time_cost;
    public string m_source_user_name;
    public Coord m_source_coord;
    public long m_source_alliance_id;
    public int m_total_can_help;
    /// <summary>
    /// Also ActionParamResearch for a research; null when the param has no "troops", "game_id" or
    /// "id".
    /// </summary>
    public object m_param; // ActionParamMarch for a march, ActionParamEquip for a forge
}

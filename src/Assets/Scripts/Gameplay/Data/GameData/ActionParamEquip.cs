// The equipment a forge action is making.
public class ActionParamEquip
{
    /// <summary>
    /// Read from the action param's "game_id" by ActionModel.
    /// </summary>
    public int m_game_id;
}

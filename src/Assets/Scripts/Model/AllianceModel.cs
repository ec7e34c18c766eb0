// The player's alliance: svr_player's "alliance_id" (0: none).
public class AllianceModel
{
    public static bool HasJoin()
    {
        return UserData.GetAllianceId() > 0;
    }

    // asks the alliance to help with one of the player's actions
    public static MdNetParam RequestHelpSelf(long action_id)
    {
        MdNetParam mdnp = new MdNetParam(Const.s_server_url, "alliance_help_self");
        mdnp.AddParam("key0", action_id);
        return mdnp;
    }
}

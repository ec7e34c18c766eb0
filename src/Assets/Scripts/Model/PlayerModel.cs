// The player, from the server's svr_ tables.
public class PlayerModel
{
    // the level-up window (HeroUpgrade) is shown
    public static bool UpgradeShowing = false;

    public static PlayerDetail GetSelfPlayerDetail()
    {
        PlayerDetail detail = new PlayerDetail();
        detail.m_alliance_name = string.Empty;
        DataTable table = DataManager.GetTable("svr_player");
        if (table == null || !JSONObject.IsValid(table.m_data))
            return detail;
        JSONObject player = table.m_data;
        if (player.HasField("alliance_id"))
            detail.m_alliance_id = player["alliance_id"].l;
        if (player.HasField("alliance_name"))
            detail.m_alliance_name = player["alliance_name"].str;
        if (player.HasField("newhand_alliance_status"))
            detail.m_newhand_alliance_status = player["newhand_alliance_status"].i;
        if (player.HasField("kindom_id"))
            detail.m_kindom_id = player["kindom_id"].i;
        return detail;
    }

    // the weekly or monthly card, from svr_iap_card
    public static IapCardInfo GetIapCardInfo()
    {
        IapCardInfo info = new IapCardInfo();
        info.m_reward_list = new System.Collections.Generic.List<Reward>();
        DataTable table = DataManager.GetTable("svr_iap_card");
        if (table == null || !JSONObject.IsValid(table.m_data))
            return info;
        JSONObject card = table.m_data;
        info.m_type = card["type"].i;
        info.m_end_time = card["end_time"].l;
        info.m_can_collect = card["can_collect"].i == 1 && info.m_end_time > TimerManager.GameTime();
        info.m_reward_list = DataUtil.ParseRewardList(card["reward"]);
        return info;
    }

    // the rewards of reaching the next lord level (game_lord_exp); empty when there are none
    public static System.Collections.Generic.List<Reward> GetLevelUpReward()
    {
        GameBaseData.LordExp next_level;
        if (!GameData.TryGetLordExpById(UserData.GetUserLevel() + 1, out next_level))
            return new System.Collections.Generic.List<Reward>();
        return DataUtil.ParseRewardList(next_level.m_reward);
    }

    // the player's exp (svr_player "exp") reaches the next lord level
    public static bool CanLevelUp()
    {
        return HasExpForLevel(UserData.GetUserLevel() + 1);
    }

    // the exp reaches the level after the next one too
    public static bool CanLevelUpMoreTimes()
    {
        return HasExpForLevel(UserData.GetUserLevel() + 2);
    }

    private static bool HasExpForLevel(int level)
    {
        GameBaseData.LordExp lord_exp;
        if (!GameData.TryGetLordExpById(level, out lord_exp))
            return false;
        DataTable table = DataManager.GetTable("svr_player");
        if (table == null || !JSONObject.IsValid(table.m_data) || !table.m_data.HasField("exp"))
            return false;
        return table.m_data["exp"].l >= lord_exp.m_exp;
    }

    // takes the next level's rewards: the server raises the level
    public static MdNetParam RequestCollectLevelUpReward()
    {
        return new MdNetParam(Const.s_server_url, "collect_level_up_reward");
    }

    public static MdNetParam RequestCollectIapCard()
    {
        return new MdNetParam(Const.s_server_url, "collect_iap_card");
    }
}

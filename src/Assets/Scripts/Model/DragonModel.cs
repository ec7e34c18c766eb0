// The player's dragon, from svr_dragon.
public class DragonModel
{
    public static DragonBrief GetSelfDragonBrief()
    {
        DragonBrief brief = new DragonBrief();
        brief.m_name = string.Empty;
        DataTable table = DataManager.GetTable("svr_dragon");
        if (table != null && JSONObject.IsValid(table.m_data))
        {
            JSONObject dragon = table.m_data;
            if (dragon.HasField("name"))
                brief.m_name = dragon["name"].str;
            if (dragon.HasField("level"))
                brief.m_level = dragon["level"].i;
        }
        return brief;
    }

    // resets the dragon's skill tree: is_buy 1 buys the reset item (item_id) for gem_cost gems,
    // 0 uses an owned one
    public static MdNetParam RequestResetDragonSkill(int is_buy, int gem_cost, int item_id)
    {
        MdNetParam mdnp = new MdNetParam(Const.s_server_url, "reset_dragon_skill");
        mdnp.AddParam("key0", is_buy);
        mdnp.AddParam("key1", gem_cost);
        mdnp.AddParam("key2", item_id);
        return mdnp;
    }

    // resets the monster skill tree, as RequestResetDragonSkill
    public static MdNetParam RequestResetMonsterSkill(int is_buy, int gem_cost, int item_id)
    {
        MdNetParam mdnp = new MdNetParam(Const.s_server_url, "reset_dragon_monster_skill");
        mdnp.AddParam("key0", is_buy);
        mdnp.AddParam("key1", gem_cost);
        mdnp.AddParam("key2", item_id);
        return mdnp;
    }

    private static JSONObject GetSelfDragonJson()
    {
        DataTable table = DataManager.GetTable("svr_dragon");
        return table == null ? null : table.m_data;
    }

    // the combat plan the dragon uses; 0: none
    // the combat plan the dragon uses (svr_dragon's "plan_id"); 0: none
    public static int GetDragonPlanId()
    {
        DataTable table = DataManager.GetTable("svr_dragon");
        if (table == null || !JSONObject.IsValid(table.m_data) || !table.m_data.HasField("plan_id"))
            return 0;
        return table.m_data["plan_id"].i;
    }

    // the dragon can be dressed and planned unless it is dead, escorted or held (HERO_STATUS 2-5)
    public static bool CanOperateDragon()
    {
        switch (GetSelfDragonStatus())
        {
            case (int)HERO_STATUS.DEAD:
            case (int)HERO_STATUS.BEING_ESCORT:
            case (int)HERO_STATUS.WAIT_KILL:
            case (int)HERO_STATUS.WAIT_RELEASE:
                return false;
            default:
                return true;
        }
    }

    public static int GetSelfDragonLevel()
    {
        return GetSelfDragonBrief().m_level;
    }

    // what the dragon is doing (HERO_STATUS): svr_dragon's "status"
    public static int GetSelfDragonStatus()
    {
        DataTable table = DataManager.GetTable("svr_dragon");
        if (table == null || !JSONObject.IsValid(table.m_data) || !table.m_data.HasField("status"))
            return (int)HERO_STATUS.NORMAL;
        return table.m_data["status"].i;
    }

    // a piece of equipment the dragon (or a plan of it) wears, from its svr_equip data
    public static HeroSvrEquipment ParseDragonSvrEquipment(JSONObject json, long svr_equip_id)
    {
        return EquipmentModel.ParseSvrEquipment(json, svr_equip_id);
    }
}

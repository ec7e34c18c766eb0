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
}

// The requests about the player's hero (the dragon).
public class HeroModel
{
    // the skill points given on reaching the level after level (game_lord_exp)
    public static int GetNextLevelSkillPoint(int level)
    {
        GameBaseData.LordExp lord_exp;
        return GameData.TryGetLordExpById(level + 1, out lord_exp) ? lord_exp.m_skill_point : 0;
    }

    // is_buy 1: the rename item is bought with gem_cost gems; 0: the owned item_id is used
    public static MdNetParam RequestChangeHeroName(string name, int is_buy, int gem_cost, int item_id = 0)
    {
        MdNetParam mdnp = new MdNetParam(Const.s_server_url, "change_dragon_name");
        mdnp.AddParam("key0", name);
        mdnp.AddParam("key1", is_buy);
        mdnp.AddParam("key2", gem_cost);
        mdnp.AddParam("key3", item_id);
        return mdnp;
    }

    // resets the lord's skill tree: is_buy 1 buys the reset item (item_id) for gem_cost gems,
    // 0 uses an owned one
    public static MdNetParam RequestResetSkill(int is_buy, int gem_cost, int item_id)
    {
        return RequestResetSkillTree("reset_lord_skill", is_buy, gem_cost, item_id);
    }

    // resets a skill tree (the lord's, the dragon's, the monsters') by its command, as RequestResetSkill
    public static MdNetParam RequestResetSkillTree(string command, int is_buy, int gem_cost, int item_id)
    {
        MdNetParam mdnp = new MdNetParam(Const.s_server_url, command);
        mdnp.AddParam("key0", is_buy);
        mdnp.AddParam("key1", gem_cost);
        mdnp.AddParam("key2", item_id);
        return mdnp;
    }
}

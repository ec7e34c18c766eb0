// The player's own data, read from the server's tables.
public class UserData
{
    private static int s_server_id = -1;
    private static int s_kindom_id = -1;

    private static JSONObject Player()
    {
        DataTable table = DataManager.GetTable("svr_player");
        return table == null ? null : table.m_data;
    }

    public static long GetUserId()
    {
        JSONObject player = Player();
        return JSONObject.IsValid(player) && player.HasField("uid") ? player["uid"].l : 0;
    }

    public static string GetUserName()
    {
        JSONObject player = Player();
        return JSONObject.IsValid(player) && player.HasField("name") ? player["name"].str : string.Empty;
    }

    // the lord's level
    public static int GetUserLevel()
    {
        JSONObject player = Player();
        return JSONObject.IsValid(player) && player.HasField("level") ? player["level"].i : 0;
    }

    // the server the player plays on
    public static int GetServerId()
    {
        JSONObject player = Player();
        return JSONObject.IsValid(player) && player.HasField("server_id") ? player["server_id"].i : 0;
    }

    // the player's key level (svr_player "key_lv"), told to the support
    public static int GetPlayerKeyLv()
    {
        JSONObject player = Player();
        return JSONObject.IsValid(player) && player.HasField("key_lv") ? player["key_lv"].i : 0;
    }

    private static JSONObject Dragon()
    {
        DataTable table = DataManager.GetTable("svr_dragon");
        return table == null ? null : table.m_data;
    }

    // the dragon's energy now (svr_dragon "energy")
    public static int GetHeroEnergy()
    {
        JSONObject dragon = Dragon();
        return JSONObject.IsValid(dragon) && dragon.HasField("energy") ? dragon["energy"].i : 0;
    }

    // when the dragon's energy is full again (svr_dragon "energy_time")
    public static long GetEnergyRecoveryTime()
    {
        JSONObject dragon = Dragon();
        return JSONObject.IsValid(dragon) && dragon.HasField("energy_time") ? dragon["energy_time"].l : 0;
    }

    // the dragon's full energy: the basic factor DRAGON_DEFAULT_ENERGY
    public static int GetHeroMaxEnergy()
    {
        return GameData.GetBasicFactor((int)GAME_BASIC_FACTOR.DRAGON_DEFAULT_ENERGY);
    }

    public static string GetCityName()
    {
        JSONObject player = Player();
        return JSONObject.IsValid(player) && player.HasField("city_name") ? player["city_name"].str : string.Empty;
    }

    // the kingdom (server) the player's city is in
    public static int GetKindomId()
    {
        JSONObject player = Player();
        return JSONObject.IsValid(player) && player.HasField("kindom_id") ? player["kindom_id"].i : 0;
    }

    // the start of the events the player has seen (the event histories are asked from it)
    public static string GetEventInfo()
    {
        JSONObject player = Player();
        return JSONObject.IsValid(player) && player.HasField("event_info") ? player["event_info"].AsString() : string.Empty;
    }

    // the player's city: svr_player's "city_id", "city_name" and "coord": [x, y]
    public static BaseBasic GetBaseBasic()
    {
        BaseBasic city = new BaseBasic();
        JSONObject player = Player();
        if (!JSONObject.IsValid(player))
            return city;
        city.m_name = GetCityName();
        if (player.HasField("city_id"))
            city.m_id = player["city_id"].i;
        if (player.HasField("coord"))
            city.m_coord = new Coord(player["coord"][0].i, player["coord"][1].i);
        return city;
    }

    // the blog's posts: {"timestamp": [time, ...]}
    public static JSONObject GetBlogTimeJson()
    {
        DataTable table = DataManager.GetTable("svr_blog");
        return table == null ? null : table.m_data;
    }

    // the dragon's skill points not spent yet: svr_dragon's "skill_point"
    public static int GetDragonRemainPoint()
    {
        DataTable table = DataManager.GetTable("svr_dragon");
        if (table == null || !JSONObject.IsValid(table.m_data) || !table.m_data.HasField("skill_point"))
            return 0;
        return table.m_data["skill_point"].i;
    }

    // the monster skill points not spent yet: svr_dragon's "monster_skill_point"
    public static int GetMonsterRemainPoint()
    {
        DataTable table = DataManager.GetTable("svr_dragon");
        if (table == null || !JSONObject.IsValid(table.m_data) || !table.m_data.HasField("monster_skill_point"))
            return 0;
        return table.m_data["monster_skill_point"].i;
    }

    // the dragon's combat plans, svr_dragon_plan: {plan_id: {"name", "equip": {pos: svr_equip_id},
    // "dragon_skill": {skill_id: point}, "monster_skill": {...}, "dragon_point", "monster_point"}}
    public static JSONObject GetDragonPlanJson(int plan_id)
    {
        DataTable table = DataManager.GetTable("svr_dragon_plan");
        if (table == null || !JSONObject.IsValid(table.m_data))
            return null;
        return table.m_data[plan_id.ToString()];
    }

    private static JSONObject GetPlanField(int plan_id, string field)
    {
        JSONObject plan_info = GetDragonPlanJson(plan_id);
        return JSONObject.IsValid(plan_info) ? plan_info[field] : null;
    }

    // the plan's dragon skills: {skill_id: point}; plan 0 (none): the dragon's own, svr_dragon_skill
    public static JSONObject GetHeroPlanSkillJson(int plan_id)
    {
        if (plan_id == 0)
            return GetTableJson("svr_dragon_skill");
        return GetPlanField(plan_id, "dragon_skill");
    }

    // the plan's monster skills: {skill_id: point}; plan 0: svr_dragon_monster_skill
    public static JSONObject GetHeroPlanMonsterSkillJson(int plan_id)
    {
        if (plan_id == 0)
            return GetTableJson("svr_dragon_monster_skill");
        return GetPlanField(plan_id, "monster_skill");
    }

    private static JSONObject GetTableJson(string name)
    {
        DataTable table = DataManager.GetTable(name);
        return table == null ? null : table.m_data;
    }

    private static int GetSkillPoint(JSONObject skill_json, int skill_id)
    {
        if (!JSONObject.IsValid(skill_json) || !skill_json.HasField(skill_id.ToString()))
            return 0;
        return skill_json[skill_id.ToString()].i;
    }

    public static int GetDragonSkillPointByPlanId(int plan_id, int skill_id)
    {
        return GetSkillPoint(GetHeroPlanSkillJson(plan_id), skill_id);
    }

    public static int GetMonsterSkillPointByPlanId(int plan_id, int skill_id)
    {
        return GetSkillPoint(GetHeroPlanMonsterSkillJson(plan_id), skill_id);
    }

    // the plan's dragon skill points not spent yet
    public static int GetPlanDragonRemainPoint(int plan_id)
    {
        JSONObject point = GetPlanField(plan_id, "dragon_point");
        return point == null ? 0 : point.i;
    }

    // the plan's monster skill points not spent yet
    public static int GetPlanMonsterRemainPoint(int plan_id)
    {
        JSONObject point = GetPlanField(plan_id, "monster_point");
        return point == null ? 0 : point.i;
    }

    // the lord's skill points not spent yet: svr_player's "skill_point"
    public static int GetLordRemainPoint()
    {
        JSONObject player = Player();
        return JSONObject.IsValid(player) && player.HasField("skill_point") ? player["skill_point"].i : 0;
    }

    // -1: choose again at the next login
    public static void SwitchServer(int server_id)
    {
        s_server_id = server_id;
    }

    public static void SwitchKindom(int kindom_id)
    {
        s_kindom_id = kindom_id;
    }

    // the player's gems (svr_player's "gems")
    public static int GetGems()
    {
        JSONObject player = Player();
        return JSONObject.IsValid(player) && player.HasField("gems") ? player["gems"].i : 0;
    }

    private static JSONObject Table(string name)
    {
        DataTable table = DataManager.GetTable(name);
        return table == null ? null : table.m_data;
    }

    // the player's equipment: svr_equip {svr_equip_id: {"id", "level", "status", ...}}
    public static JSONObject GetEquipListJson()
    {
        return Table("svr_equip");
    }

    // one piece of the player's equipment; null when the player has no such
    public static JSONObject GetEquipJson(long svr_equip_id)
    {
        JSONObject equip_list = GetEquipListJson();
        if (!JSONObject.IsValid(equip_list) || !equip_list.HasField(svr_equip_id.ToString()))
            return null;
        return equip_list[svr_equip_id.ToString()];
    }

    // the forging matters the player owns: {id: num}
    public static JSONObject GetMaterialJson()
    {
        return Table("svr_material");
    }

    public static JSONObject GetCrystalJson()
    {
        return Table("svr_crystal");
    }

    public static JSONObject GetSoulJson()
    {
        return Table("svr_soul");
    }

    public static JSONObject GetFragmentJson()
    {
        return Table("svr_fragment");
    }

    // the forging scrolls the player owns: svr_scroll {scroll_id: num}
    public static JSONObject GetScrollJson()
    {
        return Table("svr_scroll");
    }

    // the equipment pack's grids (svr_player's "equip_grid")
    public static int GetEquipGrid()
    {
        JSONObject player = Player();
        return JSONObject.IsValid(player) && player.HasField("equip_grid") ? player["equip_grid"].i : 0;
    }

    // the gems the pack's next grid costs (svr_player's "equip_grid_gem")
    public static int GetEquipGridGem()
    {
        JSONObject player = Player();
        return JSONObject.IsValid(player) && player.HasField("equip_grid_gem") ? player["equip_grid_gem"].i : 0;
    }
}

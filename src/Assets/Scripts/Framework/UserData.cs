// The player's own data, read from the server's tables.
public class UserData
{
    private static int s_server_id = -1;
    private static int s_kindom_id = -1;

    private static JSONObject Table(string name)
    {
        DataTable table = DataManager.GetTable(name);
        return table == null ? null : table.m_data;
    }

    private static JSONObject Player()
    {
        return Table("svr_player");
    }

    private static JSONObject Dragon()
    {
        return Table("svr_dragon");
    }

    // a field of a table's data; null when the data or the field is missing
    private static JSONObject Field(JSONObject data, string field)
    {
        return JSONObject.IsValid(data) && data.HasField(field) ? data[field] : null;
    }

    private static int IntField(JSONObject data, string field)
    {
        JSONObject value = Field(data, field);
        return value == null ? 0 : value.i;
    }

    private static long LongField(JSONObject data, string field)
    {
        JSONObject value = Field(data, field);
        return value == null ? 0 : value.l;
    }

    private static string StrField(JSONObject data, string field)
    {
        JSONObject value = Field(data, field);
        return value == null ? string.Empty : value.str;
    }

    public static long GetUserId()
    {
        return LongField(Player(), "uid");
    }

    public static string GetUserName()
    {
        return StrField(Player(), "name");
    }

    // the lord's level
    public static int GetUserLevel()
    {
        return IntField(Player(), "level");
    }

    // the server the player plays on
    public static int GetServerId()
    {
        return IntField(Player(), "server_id");
    }

    // the player's key level (svr_player "key_lv"), told to the support
    public static int GetPlayerKeyLv()
    {
        return IntField(Player(), "key_lv");
    }

    // the dragon's energy now (svr_dragon "energy")
    public static int GetHeroEnergy()
    {
        return IntField(Dragon(), "energy");
    }

    // when the dragon's energy is full again (svr_dragon "energy_time")
    public static long GetEnergyRecoveryTime()
    {
        return LongField(Dragon(), "energy_time");
    }

    // the dragon's full energy: the basic factor DRAGON_DEFAULT_ENERGY
    public static int GetHeroMaxEnergy()
    {
        return GameData.GetBasicFactor((int)GAME_BASIC_FACTOR.DRAGON_DEFAULT_ENERGY);
    }

    public static string GetCityName()
    {
        return StrField(Player(), "city_name");
    }

    // the player's alliance (svr_player "alliance_id"); 0: none
    public static long GetAllianceId()
    {
        return LongField(Player(), "alliance_id");
    }

    // the kingdom (server) the player's city is in
    public static int GetKindomId()
    {
        return IntField(Player(), "kindom_id");
    }

    // the start of the events the player has seen (the event histories are asked from it)
    public static string GetEventInfo()
    {
        JSONObject info = Field(Player(), "event_info");
        return info == null ? string.Empty : info.AsString();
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
        return Table("svr_blog");
    }

    // the dragon's skill points not spent yet: svr_dragon's "skill_point"
    public static int GetDragonRemainPoint()
    {
        return IntField(Dragon(), "skill_point");
    }

    // the monster skill points not spent yet: svr_dragon's "monster_skill_point"
    public static int GetMonsterRemainPoint()
    {
        return IntField(Dragon(), "monster_skill_point");
    }

    // the dragon's combat plans, svr_dragon_plan: {plan_id: {"name", "equip": {pos: svr_equip_id},
    // "dragon_skill": {skill_id: point}, "monster_skill": {...}, "dragon_point", "monster_point"}}
    public static JSONObject GetDragonPlanJson(int plan_id)
    {
        return Field(Table("svr_dragon_plan"), plan_id.ToString());
    }

    private static JSONObject GetPlanField(int plan_id, string field)
    {
        return Field(GetDragonPlanJson(plan_id), field);
    }

    // the plan's dragon skills: {skill_id: point}; plan 0 (none): the dragon's own, svr_dragon_skill
    public static JSONObject GetHeroPlanSkillJson(int plan_id)
    {
        if (plan_id == 0)
            return Table("svr_dragon_skill");
        return GetPlanField(plan_id, "dragon_skill");
    }

    // the plan's monster skills: {skill_id: point}; plan 0: svr_dragon_monster_skill
    public static JSONObject GetHeroPlanMonsterSkillJson(int plan_id)
    {
        if (plan_id == 0)
            return Table("svr_dragon_monster_skill");
        return GetPlanField(plan_id, "monster_skill");
    }

    public static int GetDragonSkillPointByPlanId(int plan_id, int skill_id)
    {
        return IntField(GetHeroPlanSkillJson(plan_id), skill_id.ToString());
    }

    public static int GetMonsterSkillPointByPlanId(int plan_id, int skill_id)
    {
        return IntField(GetHeroPlanMonsterSkillJson(plan_id), skill_id.ToString());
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
        return IntField(Player(), "skill_point");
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
        return IntField(Player(), "gems");
    }

    // the player's equipment: svr_equip {svr_equip_id: {"id", "level", "status", ...}}
    public static JSONObject GetEquipListJson()
    {
        return Table("svr_equip");
    }

    // one piece of the player's equipment; null when the player has no such
    public static JSONObject GetEquipJson(long svr_equip_id)
    {
        return Field(GetEquipListJson(), svr_equip_id.ToString());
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
        return IntField(Player(), "equip_grid");
    }

    // the gems the pack's next grid costs (svr_player's "equip_grid_gem")
    public static int GetEquipGridGem()
    {
        return IntField(Player(), "equip_grid_gem");
    }
}

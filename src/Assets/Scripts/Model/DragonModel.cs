using System.Collections.Generic;

// The player's dragon, from svr_dragon.
public class DragonModel
{
    /// <summary>
    /// Fields missing from svr_dragon keep their defaults: an empty name and level 0.
    /// </summary>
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

    // game_item's function of the items that give the dragon exp
    private const int DRAGON_EXP_ITEM_FUNCTION = 262;

    // the player's dragon: svr_dragon {"name", "level", "exp" (gained in the level), "status",
    // "plan_id", "target": {"sid", "pos_id"}, "captor": {...}}; a level's exp and the top level
    // from game_dragon_level {level: {"exp"}}
    public static DragonDetail GetSelfDragonDetail()
    {
        DragonDetail detail = new DragonDetail();
        detail.m_user_id = UserData.GetUserId();
        detail.m_name = string.Empty;
        detail.m_hero_captor_brief = new HeroCaptorBrief();
        detail.m_hero_captor_brief.m_alliance_nickname = string.Empty;
        detail.m_hero_captor_brief.m_player_name = string.Empty;

        DataTable level_table = DataManager.GetTable("game_dragon_level");
        if (level_table != null && JSONObject.IsValid(level_table.m_data))
        {
            // The top level is the largest numeric key in game_dragon_level, and non-numeric keys
            // are skipped. Example: keys "1", "2", "30" give 30.
            for (int i = 0; i < level_table.m_data.keys.Count; i++)
            {
                int level;
                if (int.TryParse(level_table.m_data.keys[i], out level))
                    detail.m_top_level = System.Math.Max(detail.m_top_level, level);
            }
        }

        JSONObject dragon = GetSelfDragonJson();
        // Without dragon data the detail still carries the user id and top level, with everything
        // else at defaults.
        if (!JSONObject.IsValid(dragon))
            return detail;
        DragonBrief brief = GetSelfDragonBrief();
        detail.m_name = brief.m_name;
        detail.m_level = brief.m_level;
        detail.m_cur_level_exp = dragon.HasField("exp") ? dragon["exp"].l : 0;
        // The exp for the next level is the "exp" entry of the current level's row. At a level
        // with no row it stays at its default.
        if (level_table != null && JSONObject.IsValid(level_table.m_data) && level_table.m_data.HasField(detail.m_level.ToString()))
            detail.m_next_level_exp = level_table.m_data[detail.m_level.ToString()]["exp"].l;
        detail.m_status = GetSelfDragonStatus();
        detail.m_plan_id = GetDragonPlanId();
        if (dragon.HasField("target"))
        {
            detail.m_target_sid = dragon["target"]["sid"].i;
            detail.m_target_pos_id = dragon["target"]["pos_id"].i;
        }
        if (dragon.HasField("captor"))
            detail.m_hero_captor_brief = ParseHeroCaptorBrief(dragon["captor"]);
        return detail;
    }

    // who holds the dragon: {"uid", "alliance_nickname", "name", "can_kill", "join_time",
    // "can_kill_time", "auto_release_time", "pos_id", "sid", "ksid"}
    private static HeroCaptorBrief ParseHeroCaptorBrief(JSONObject json)
    {
        HeroCaptorBrief captor = new HeroCaptorBrief();
        captor.m_uid = json["uid"].l;
        captor.m_alliance_nickname = json["alliance_nickname"].AsString();
        captor.m_player_name = json["name"].AsString();
        // Only the value 1 counts as can-kill.
        captor.m_can_kill = json["can_kill"].i == 1;
        captor.m_join_time = json["join_time"].l;
        captor.m_can_kill_time = json["can_kill_time"].l;
        captor.m_auto_release_time = json["auto_release_time"].l;
        captor.m_pos_id = json["pos_id"].i;
        captor.m_sid = json["sid"].i;
        captor.m_ksid = json["ksid"].i;
        return captor;
    }

    // the dragon's seven equipment slots, as a combat plan's (svr_dragon's "equip" {pos: id}):
    // locked, empty, or the equipment worn there
    public static List<DragonEquip> GetDragonEquipList(DragonDetail dragon_detail)
    {
        List<DragonEquip> equip_list = new List<DragonEquip>();
        JSONObject dragon = GetSelfDragonJson();
        JSONObject equip_json = JSONObject.IsValid(dragon) ? dragon["equip"] : null;
        // Positions 1 to 7. A slot with no equipment gets the parse of null with id -1.
        for (int pos = 1; pos < 8; pos++)
        {
            DragonEquip equip = new DragonEquip();
            equip.m_equip_pos = CombatModeModel.GetHeroEquipPosInfo(equip_json, pos);
            if (equip.m_equip_pos.m_status == (int)DOC_EQUIP_STATUS_TYPE.HAVE)
            {
                JSONObject equip_data = UserData.GetEquipJson(equip.m_equip_pos.m_svr_equip_id);
                equip.m_svr_equip = ParseDragonSvrEquipment(equip_data, equip.m_equip_pos.m_svr_equip_id);
            }
            else
            {
                equip.m_svr_equip = ParseDragonSvrEquipment(null, -1);
            }
            equip_list.Add(equip);
        }
        return equip_list;
    }

    // the items that give the dragon exp, owned or not
    public static List<Item> GetDragonExpItemList()
    {
        return ItemModel.GetItemsByFunction(DRAGON_EXP_ITEM_FUNCTION, true, false);
    }

    // brings the dead dragon back with the item: an owned one, else bought for its price
    public static MdNetParam RequestReviveSelfDragon(Item item)
    {
        MdNetParam mdnp = new MdNetParam(Const.s_server_url, "revive_dragon");
        mdnp.AddParam("key0", item.m_id);
        // Any m_own above 0 counts as owned and sends 0 gems.
        mdnp.AddParam("key1", item.m_own > 0 ? 0 : item.m_price);
        return mdnp;
    }

    // the dragon shards the player holds: svr_dragon's "shard"
    public static long GetSelfDragonShard()
    {
        JSONObject dragon = GetSelfDragonJson();
        return JSONObject.IsValid(dragon) && dragon.HasField("shard") ? dragon["shard"].l : 0;
    }

    // the captured dragon takes a potion to die and come home; gems: the potion's price when it is
    // bought for this, else 0
    public static MdNetParam RequestDragonSuicide(int item_id, int gems)
    {
        MdNetParam mdnp = new MdNetParam(Const.s_server_url, "dragon_suicide");
        mdnp.AddParam("key0", item_id);
        mdnp.AddParam("key1", gems);
        return mdnp;
    }

    // resets the dragon's skill tree, as HeroModel.RequestResetSkill the lord's
    public static MdNetParam RequestResetDragonSkill(int is_buy, int gem_cost, int item_id)
    {
        return HeroModel.RequestResetSkillTree("reset_dragon_skill", is_buy, gem_cost, item_id);
    }

    // resets the monster skill tree, as HeroModel.RequestResetSkill the lord's
    public static MdNetParam RequestResetMonsterSkill(int is_buy, int gem_cost, int item_id)
    {
        return HeroModel.RequestResetSkillTree("reset_dragon_monster_skill", is_buy, gem_cost, item_id);
    }

    private static JSONObject GetSelfDragonJson()
    {
        DataTable table = DataManager.GetTable("svr_dragon");
        // Null when the table is not loaded. Callers check JSONObject.IsValid before reading.
        return table == null ? null : table.m_data;
    }

    // the combat plan the dragon uses (svr_dragon's "plan_id"); 0: none
    public static int GetDragonPlanId()
    {
        JSONObject dragon = GetSelfDragonJson();
        return JSONObject.IsValid(dragon) && dragon.HasField("plan_id") ? dragon["plan_id"].i : 0;
    }

    // the dragon can be dressed and planned unless it is dead, escorted or held (HERO_STATUS 2-5)
    public static bool CanOperateDragon()
    {
        switch (GetSelfDragonStatus())
        {
            case (int)HERO_STATUS.DEAD:
            case (int)HERO_STATUS.SUICIDE:
            case (int)HERO_STATUS.CAPTURED:
            case (int)HERO_STATUS.WAIT_FOR_RELEASE:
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
        JSONObject dragon = GetSelfDragonJson();
        // A missing dragon or "status" field counts as NORMAL, so CanOperateDragon returns true.
        return JSONObject.IsValid(dragon) && dragon.HasField("status") ? dragon["status"].i : (int)HERO_STATUS.NORMAL;
    }

    // a piece of equipment the dragon (or a plan of it) wears, from its svr_equip data
    public static HeroSvrEquipment ParseDragonSvrEquipment(JSONObject json, long svr_equip_id)
    {
        return EquipmentModel.ParseSvrEquipment(json, svr_equip_id);
    }
}

using System.Collections.Generic;

// The player's equipment (svr_equip {svr_equip_id: {"id", "level" (quality), "status",
// "end_time", "up_effect_time", "crystal": [4 crystal ids, 0 empty], "buff" and "mystery_buff":
// {buff_id: value}}}), the equipment's static data (EquipData) and the forge's requests.
public class EquipmentModel
{
    // the categories of equipment (game_equipment's "category")
    public class EQUIP_CATEGORY
    {
        public const int SOUL = 1;
    }

    // the crystal slots of every equipment; the last is opened by a research
    private const int CRYSTAL_SLOT_NUM = 4;

    static bool m_need_reset_equip_pack_filter = true;

    public static bool need_reset_equip_pack_filter
    {
        get { return m_need_reset_equip_pack_filter; }
        set { m_need_reset_equip_pack_filter = value; }
    }

    // a matter's id from its type and level, and back
    public static int LevelTypelToId(int type, int level)
    {
        return type * 100 + level;
    }

    public static int LevelTypelToId(LevelType level_type)
    {
        return LevelTypelToId(level_type.m_type, level_type.m_level);
    }

    public static LevelType IdToLevelType(int id)
    {
        LevelType level_type = new LevelType();
        level_type.m_type = id / 100;
        level_type.m_level = id % 100;
        return level_type;
    }

    // the buffs of a static table ({buff_id: [_, min, max, display type]}), in id order
    public static List<EquipBuffBrief> ParseGameEquipBuffBriefList(Dictionary<int, GameBaseData.Buff> buff_dict)
    {
        List<EquipBuffBrief> ebb_list = new List<EquipBuffBrief>();
        if (buff_dict == null)
            return ebb_list;
        List<int> id_list = new List<int>(buff_dict.Keys);
        id_list.Sort();
        foreach (int buff_id in id_list)
        {
            List<int> val = buff_dict[buff_id].list;
            EquipBuffBrief ebb = NewBuffBrief(buff_id);
            ebb.m_min_num = val.Count > 1 ? val[1] : 0;
            ebb.m_max_num = val.Count > 2 ? val[2] : ebb.m_min_num;
            ebb.m_type = val.Count > 3 ? val[3] : 0;
            ebb_list.Add(ebb);
        }
        return ebb_list;
    }

    private static EquipBuffBrief NewBuffBrief(int buff_id)
    {
        EquipBuffBrief ebb = new EquipBuffBrief();
        ebb.m_id = buff_id;
        ebb.m_name = BuffInfoModel.GetBuffName(buff_id);
        ebb.m_buff_equip_attr = BuffInfoModel.GetBuffEquipAttributeById(buff_id);
        return ebb;
    }

    // the buffs a piece of equipment got from the server ({buff_id: value}), in id order
    private static List<EquipBuffBrief> ParseSvrEquipBuffBriefList(JSONObject json)
    {
        List<EquipBuffBrief> ebb_list = new List<EquipBuffBrief>();
        if (!JSONObject.IsValid(json) || !json.IsTable())
            return ebb_list;
        List<int> id_list = new List<int>();
        for (int i = 0; i < json.keys.Count; i++)
        {
            int buff_id;
            if (int.TryParse(json.keys[i], out buff_id))
                id_list.Add(buff_id);
        }
        id_list.Sort();
        foreach (int buff_id in id_list)
        {
            EquipBuffBrief ebb = NewBuffBrief(buff_id);
            ebb.m_min_num = json[buff_id.ToString()].i;
            ebb.m_max_num = ebb.m_min_num;
            ebb.m_type = BuffInfoModel.GetBuffDisplayType(buff_id);
            ebb_list.Add(ebb);
        }
        return ebb_list;
    }

    // an equipment's static data; m_id -1 when there is no such equipment
    public static GameEquipment GetGameEquipment(int id)
    {
        GameEquipment ge = new GameEquipment();
        ge.m_id = -1;
        ge.m_buff_list = new List<List<EquipBuffBrief>>();
        ge.m_baisc.m_name = string.Empty;
        ge.m_baisc.m_desc = string.Empty;
        ge.m_baisc.m_icon_name = string.Empty;
        ge.m_baisc.m_quality_icon = string.Empty;
        EquipData.Equipment data = new EquipData.Equipment();
        if (!EquipData.TryEquipmentById(id, ref data))
            return ge;
        ge.m_id = id;
        ge.m_category = data.category;
        ge.m_pos = data.pos;
        ge.m_require_level = data.require_level;
        foreach (GameBaseData.BuffDict buff in data.buff)
            ge.m_buff_list.Add(ParseGameEquipBuffBriefList(buff.dict));
        DocmBaseData.Equipment doc_equip;
        if (DocmData.TryEquipmentById(id, out doc_equip))
        {
            ge.m_baisc.m_name = doc_equip.name;
            ge.m_baisc.m_desc = doc_equip.desc;
        }
        ge.m_baisc.m_icon_name = DataUtil.GetIconName(ICON_TYPE.EQUIPMENT, id);
        return ge;
    }

    // a piece of the player's equipment from its server data; m_svr_equip_id -1 when json is none
    public static HeroSvrEquipment ParseSvrEquipment(JSONObject json, long svr_equip_id)
    {
        HeroSvrEquipment svr_equip = new HeroSvrEquipment();
        svr_equip.m_svr_equip_id = -1;
        svr_equip.m_plan_pos = -1;
        svr_equip.m_crystal_list = new List<Matter>();
        svr_equip.m_buff_list = new List<EquipBuffBrief>();
        svr_equip.m_mystery_buff_list = new List<EquipBuffBrief>();
        svr_equip.m_base_buff_list = new List<EquipBuffBrief>();
        if (!JSONObject.IsValid(json))
            return svr_equip;

        svr_equip.m_svr_equip_id = svr_equip_id;
        svr_equip.m_id = json["id"].i;
        svr_equip.m_level = json["level"].i;
        svr_equip.m_status = json["status"].i;
        svr_equip.m_end_time = json["end_time"].l;
        svr_equip.m_up_effect_time = json["up_effect_time"].l;
        svr_equip.m_ge = GetGameEquipment(svr_equip.m_id);
        svr_equip.m_pos = svr_equip.m_ge.m_pos;
        svr_equip.m_baisc = svr_equip.m_ge.m_baisc;
        svr_equip.m_baisc.m_quality_icon = DataUtil.GetIconName(ICON_TYPE.EQUIPMENT_QUALITY, svr_equip.m_level);
        if (svr_equip.m_level >= 1 && svr_equip.m_level <= svr_equip.m_ge.m_buff_list.Count)
            svr_equip.m_base_buff_list = svr_equip.m_ge.m_buff_list[svr_equip.m_level - 1];

        JSONObject crystal_json = json["crystal"];
        for (int i = 0; i < CRYSTAL_SLOT_NUM; i++)
        {
            int crystal_id = JSONObject.IsValid(crystal_json) && i < crystal_json.list_count ? crystal_json[i].i : 0;
            Matter crystal = new Matter();
            crystal.m_id = -1;
            crystal.m_ebb_list = new List<EquipBuffBrief>();
            if (crystal_id > 0)
                crystal = MatterModel.GetMatterById(MatterType.Crystal, crystal_id);
            svr_equip.m_crystal_list.Add(crystal);
        }

        svr_equip.m_buff_list = ParseSvrEquipBuffBriefList(json["buff"]);
        svr_equip.m_mystery_buff_list = ParseSvrEquipBuffBriefList(json["mystery_buff"]);
        // worn equipment cannot be resolved
        svr_equip.m_can_reslove = svr_equip.m_status != (int)GAMEEQUIPMENT_STATUS.DRAGON_WEAR;
        return svr_equip;
    }

    public static HeroSvrEquipment GetSvrEquipment(long svr_equip_id)
    {
        return ParseSvrEquipment(UserData.GetEquipJson(svr_equip_id), svr_equip_id);
    }

    public static bool CheckSvrEquipValid(long svr_equip_id)
    {
        return UserData.GetEquipJson(svr_equip_id) != null;
    }

    // the player's equipment worn at pos (0: all), in the order it was got
    public static List<HeroSvrEquipment> GetEquipPackageList(int pos)
    {
        List<HeroSvrEquipment> svr_equip_list = new List<HeroSvrEquipment>();
        JSONObject equip_list = UserData.GetEquipListJson();
        if (!JSONObject.IsValid(equip_list))
            return svr_equip_list;
        List<long> id_list = new List<long>();
        for (int i = 0; i < equip_list.keys.Count; i++)
        {
            long svr_equip_id;
            if (long.TryParse(equip_list.keys[i], out svr_equip_id))
                id_list.Add(svr_equip_id);
        }
        id_list.Sort();
        foreach (long svr_equip_id in id_list)
        {
            HeroSvrEquipment svr_equip = GetSvrEquipment(svr_equip_id);
            if (pos == 0 || svr_equip.m_ge.m_pos == pos)
                svr_equip_list.Add(svr_equip);
        }
        return svr_equip_list;
    }

    // the equipment with a buff of a selected attribute (no filter: all of it)
    public static List<HeroSvrEquipment> FilterSvrEquipBriefList(List<HeroSvrEquipment> svr_equip_list, List<FilterItem> fi_list)
    {
        if (null == fi_list || fi_list.Count == 0)
            return svr_equip_list;
        List<int> buff_id_list = new List<int>();
        for (int i = 0; i < fi_list.Count; i++)
        {
            if (fi_list[i].m_selected)
                buff_id_list.Add(fi_list[i].m_id);
        }
        List<HeroSvrEquipment> filter_list = new List<HeroSvrEquipment>();
        for (int i = 0; i < svr_equip_list.Count; i++)
        {
            if (HasBuffEquipAttr(svr_equip_list[i].m_base_buff_list, buff_id_list) || HasBuffEquipAttr(svr_equip_list[i].m_buff_list, buff_id_list))
                filter_list.Add(svr_equip_list[i]);
        }
        return filter_list;
    }

    private static bool HasBuffEquipAttr(List<EquipBuffBrief> ebb_list, List<int> buff_id_list)
    {
        if (ebb_list == null)
            return false;
        for (int i = 0; i < ebb_list.Count; i++)
        {
            if (buff_id_list.Contains(ebb_list[i].m_buff_equip_attr))
                return true;
        }
        return false;
    }

    public static int GetUserEquipCount()
    {
        JSONObject equip_list = UserData.GetEquipListJson();
        return JSONObject.IsValid(equip_list) ? equip_list.keys.Count : 0;
    }

    // the pack's grids, and those its equipment takes
    public static int GetPlayerGridLimit()
    {
        return UserData.GetEquipGrid();
    }

    public static int GetPlayerCostGrid()
    {
        return GetUserEquipCount();
    }

    // the gems that open the pack's next grid
    public static int GetUnlockGridCostGem()
    {
        return UserData.GetEquipGridGem();
    }

    // the research that opens the special (last) crystal slot of equipment worn at pos
    public static int GetSpecialSlotResearchIdByPos(int pos, int category)
    {
        return EquipData.GetSlotResearchId(category, pos);
    }

    // a quality's name (doc_equipment_quality)
    public static string GetEquipmentQualityName(int level)
    {
        return DocmData.GetEquipmentQualityName(level);
    }

    // opens one more grid of the pack (with the item, else with gems)
    public static MdNetParam RequestAddRquipGrid()
    {
        MdNetParam mdnp = new MdNetParam(Const.s_server_url, "add_equip_grid");
        return mdnp;
    }

    // resolves a piece of equipment; is_normal: not a soul equipment
    public static MdNetParam RequestDestoryEquip(long svr_equip_id, bool is_normal)
    {
        MdNetParam mdnp = new MdNetParam(Const.s_server_url, "destroy_equip");
        mdnp.AddParam("key0", svr_equip_id);
        mdnp.AddParam("key1", is_normal ? 1 : 0);
        return mdnp;
    }

    // composes four of a matter into one of the next level; all: every four the player has
    public static MdNetParam RequestComposeMatter(int matter_type, int matter_id, bool is_all)
    {
        MdNetParam mdnp = new MdNetParam(Const.s_server_url, "compose_matter");
        mdnp.AddParam("key0", matter_type);
        mdnp.AddParam("key1", matter_id);
        mdnp.AddParam("key2", is_all ? 1 : 0);
        return mdnp;
    }

    // composes a material type's lower levels up into num of this level
    public static MdNetParam ComposeMaterialToLv(int type, int level, int num)
    {
        MdNetParam mdnp = new MdNetParam(Const.s_server_url, "compose_material_to_level");
        mdnp.AddParam("key0", type);
        mdnp.AddParam("key1", level);
        mdnp.AddParam("key2", num);
        return mdnp;
    }

    // the slots of the dragon: the last (the second widget) opens at the dragon level of the basic
    // factor EQUIPMENT_UNLOCK_LEVEL_WIDGET2; pos_idx counts from 0
    private const int WIDGET2_POS_IDX = 6;

    public static bool IsEquipPosUnlock(int pos_idx)
    {
        if (pos_idx != WIDGET2_POS_IDX)
            return true;
        return DragonModel.GetSelfDragonLevel() >= GameData.GetBasicFactor((int)GAME_BASIC_FACTOR.EQUIPMENT_UNLOCK_LEVEL_WIDGET2);
    }

    // the slot a piece of equipment takes in a combat plan (svr_dragon_plan's "equip" {pos: id});
    // plan 0 is the dragon itself: the slot of what it wears; -1: none
    private static int GetPlanEquipPos(HeroSvrEquipment svr_equip, int plan_id)
    {
        if (svr_equip.m_svr_equip_id == -1)
            return -1;
        if (plan_id == 0)
            return svr_equip.m_status == (int)GAMEEQUIPMENT_STATUS.DRAGON_WEAR ? svr_equip.m_pos : -1;
        JSONObject plan_info = UserData.GetDragonPlanJson(plan_id);
        JSONObject equip_json = JSONObject.IsValid(plan_info) ? plan_info["equip"] : null;
        if (!JSONObject.IsValid(equip_json))
            return -1;
        for (int i = 0; i < equip_json.keys.Count; i++)
        {
            int pos;
            if (equip_json[equip_json.keys[i]].l == svr_equip.m_svr_equip_id && int.TryParse(equip_json.keys[i], out pos))
                return pos;
        }
        return -1;
    }

    // a piece of the player's equipment with the slot it takes in the plan (m_plan_pos)
    public static HeroSvrEquipment GetSvrPlanEquipment(long svr_equip_id, int plan_id)
    {
        HeroSvrEquipment svr_equip = GetSvrEquipment(svr_equip_id);
        svr_equip.m_plan_pos = GetPlanEquipPos(svr_equip, plan_id);
        return svr_equip;
    }

    // the player's equipment worn at pos, each with the slot it takes in the plan
    public static List<HeroSvrEquipment> GetPlanEquipPackageList(int pos, int plan_id)
    {
        List<HeroSvrEquipment> svr_equip_list = GetEquipPackageList(pos);
        for (int i = 0; i < svr_equip_list.Count; i++)
        {
            HeroSvrEquipment svr_equip = svr_equip_list[i];
            svr_equip.m_plan_pos = GetPlanEquipPos(svr_equip, plan_id);
            svr_equip_list[i] = svr_equip;
        }
        return svr_equip_list;
    }

    // what the plan wears in the slot pos; m_id and m_svr_equip_id -1 when nothing
    public static HeroSvrEquipment GetDressPlanEquip(int pos, int plan_id)
    {
        List<HeroSvrEquipment> svr_equip_list = GetPlanEquipPackageList(pos, plan_id);
        for (int i = 0; i < svr_equip_list.Count; i++)
        {
            if (svr_equip_list[i].m_plan_pos == pos)
                return svr_equip_list[i];
        }
        HeroSvrEquipment none = ParseSvrEquipment(null, -1);
        none.m_id = -1;
        return none;
    }

    // whether there is equipment for the slot pos that the plan does not wear
    public static bool HasMorePlanEquipByType(int pos, int plan_id)
    {
        List<HeroSvrEquipment> svr_equip_list = GetPlanEquipPackageList(pos, plan_id);
        for (int i = 0; i < svr_equip_list.Count; i++)
        {
            if (svr_equip_list[i].m_plan_pos == -1)
                return true;
        }
        return false;
    }

    // the buffs an equipment gives (its own and its mystery buffs), one a buff id, each under its
    // equipment attribute's title (display category) in game_buff_info's order
    private static List<EquipBuffBrief> GetEquipBuffList(HeroSvrEquipment svr_equip)
    {
        List<EquipBuffBrief> ebb_list = new List<EquipBuffBrief>();
        List<EquipBuffBrief> all_list = new List<EquipBuffBrief>();
        if (svr_equip.m_buff_list != null)
            all_list.AddRange(svr_equip.m_buff_list);
        if (svr_equip.m_mystery_buff_list != null)
            all_list.AddRange(svr_equip.m_mystery_buff_list);
        Dictionary<int, GameBaseData.BuffInfo> info_dict = GameData.GetBuffInfoDict();
        for (int i = 0; i < all_list.Count; i++)
        {
            int idx = ebb_list.FindIndex(e => e.m_id == all_list[i].m_id);
            if (idx >= 0)
            {
                EquipBuffBrief same = ebb_list[idx];
                same.m_min_num += all_list[i].m_min_num;
                same.m_max_num += all_list[i].m_max_num;
                ebb_list[idx] = same;
                continue;
            }
            EquipBuffBrief ebb = all_list[i];
            ebb.m_display_category = ebb.m_buff_equip_attr;
            GameBaseData.BuffInfo info;
            if (info_dict.TryGetValue(ebb.m_id, out info))
                ebb.m_buff_equip_attr_order = info.order;
            ebb_list.Add(ebb);
        }
        return ebb_list;
    }

    // the buffs of select_equip compared with what the plan wears at pos, under the worn
    // equipment's id (-1: nothing worn): each of its buffs 0 the same, 1 more (or new), 2 less;
    // the worn one's buffs it lacks, 2
    public static Dictionary<int, List<EquipBuffBrief>> CompareTwoEquipBuffChange(HeroSvrEquipment select_equip, int pos, int plan_id)
    {
        HeroSvrEquipment dressed_equip = GetDressPlanEquip(pos, plan_id);
        List<EquipBuffBrief> select_list = GetEquipBuffList(select_equip);
        List<EquipBuffBrief> dressed_list = dressed_equip.m_svr_equip_id == select_equip.m_svr_equip_id ? select_list : GetEquipBuffList(dressed_equip);
        List<EquipBuffBrief> cmp_list = new List<EquipBuffBrief>();
        for (int i = 0; i < select_list.Count; i++)
        {
            EquipBuffBrief ebb = select_list[i];
            int idx = dressed_list.FindIndex(e => e.m_id == ebb.m_id);
            if (idx < 0 || ebb.m_max_num > dressed_list[idx].m_max_num)
                ebb.m_cmp_status = 1;
            else if (ebb.m_max_num < dressed_list[idx].m_max_num)
                ebb.m_cmp_status = 2;
            else
                ebb.m_cmp_status = 0;
            cmp_list.Add(ebb);
        }
        for (int i = 0; i < dressed_list.Count; i++)
        {
            EquipBuffBrief ebb = dressed_list[i];
            if (select_list.FindIndex(e => e.m_id == ebb.m_id) >= 0)
                continue;
            ebb.m_cmp_status = 2;
            cmp_list.Add(ebb);
        }
        Dictionary<int, List<EquipBuffBrief>> compare_dic = new Dictionary<int, List<EquipBuffBrief>>();
        compare_dic[dressed_equip.m_id] = cmp_list;
        return compare_dic;
    }

    // the dragon puts on a piece of equipment at pos, or takes it off
    public static MdNetParam RequestPutOnEquip(long svr_equip_id, int pos)
    {
        MdNetParam mdnp = new MdNetParam(Const.s_server_url, "put_on_equip");
        mdnp.AddParam("key0", svr_equip_id);
        mdnp.AddParam("key1", pos);
        return mdnp;
    }

    public static MdNetParam RequestPutOffEquip(long svr_equip_id, int pos)
    {
        MdNetParam mdnp = new MdNetParam(Const.s_server_url, "put_off_equip");
        mdnp.AddParam("key0", svr_equip_id);
        mdnp.AddParam("key1", pos);
        return mdnp;
    }
}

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

    /// <summary>
    /// It starts true, so the first read of need_reset_equip_pack_filter asks for a reset.
    /// </summary>
    static bool m_need_reset_equip_pack_filter = true;

    public static bool need_reset_equip_pack_filter
    {
        get { return m_need_reset_equip_pack_filter; }
        set { m_need_reset_equip_pack_filter = value; }
    }

    // a matter's id from its type and level, and back
    public static int LevelTypeToId(int type, int level)
    {
        // The level must stay in 0..99 or it runs into the type. Type 3 and level 7 give 307, and
        // IdToLevelType(307) gives back 3 and 7.
        return type * 100 + level;
    }

    public static int LevelTypeToId(LevelType level_type)
    {
        return LevelTypeToId(level_type.m_type, level_type.m_level);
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
            // The first entry is not read. A missing max takes the min, and a missing display type
            // becomes 0.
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

    // the keys of a server table ({id: ...}) that are ids, in order
    private static List<long> SortedIds(JSONObject json)
    {
        List<long> id_list = new List<long>();
        if (!JSONObject.IsValid(json) || !json.IsTable())
            return id_list;
        for (int i = 0; i < json.keys.Count; i++)
        {
            long id;
            // Keys that are not numbers are skipped. Sorting them as numbers puts 10 after 9,
            // where string order would not.
            if (long.TryParse(json.keys[i], out id))
                id_list.Add(id);
        }
        id_list.Sort();
        return id_list;
    }

    // the buffs a piece of equipment got from the server ({buff_id: value}), in id order
    private static List<EquipBuffBrief> ParseSvrEquipBuffBriefList(JSONObject json)
    {
        List<EquipBuffBrief> ebb_list = new List<EquipBuffBrief>();
        foreach (int buff_id in SortedIds(json))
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
        // The -1 is set before the lookup, so a missing id returns an empty entry that callers
        // test by m_id.
        ge.m_id = -1;
        ge.m_buff_list = new List<List<EquipBuffBrief>>();
        ge.m_basic.m_name = string.Empty;
        ge.m_basic.m_desc = string.Empty;
        ge.m_basic.m_icon_name = string.Empty;
        ge.m_basic.m_quality_icon = string.Empty;
        EquipData.Equipment data = new EquipData.Equipment();
        if (!EquipData.TryEquipmentById(id, ref data))
            return ge;
        ge.m_id = id;
        ge.m_category = data.category;
        ge.m_pos = data.pos;
        ge.m_require_level = data.require_level;
        ge.m_forge_level = data.require_level;
        ge.m_cost_gold = data.gold;
        ge.m_base_time = data.time;
        ge.m_soul_type = data.soul_type;
        ge.m_display_order = data.order;
        ge.m_require_list = new List<Requirement>();
        foreach (GameBaseData.BuffDict buff in data.buff)
            ge.m_buff_list.Add(ParseGameEquipBuffBriefList(buff.dict));
        DocmBaseData.Equipment doc_equip;
        if (DocmData.TryEquipmentById(id, out doc_equip))
        {
            ge.m_basic.m_name = doc_equip.name;
            ge.m_basic.m_desc = doc_equip.desc;
        }
        ge.m_basic.m_icon_name = DataUtil.GetIconName(ICON_TYPE.EQUIPMENT, id);
        return ge;
    }

    // a piece of the player's equipment from its server data; m_svr_equip_id -1 when json is none
    public static HeroSvrEquipment ParseSvrEquipment(JSONObject json, long svr_equip_id)
    {
        HeroSvrEquipment svr_equip = new HeroSvrEquipment();
        // This stays -1 and the lists stay empty, not null, when json is invalid. m_plan_pos is -1
        // until a plan fills it.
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
        svr_equip.m_basic = svr_equip.m_ge.m_basic;
        svr_equip.m_basic.m_quality_icon = DataUtil.GetIconName(ICON_TYPE.EQUIPMENT_QUALITY, svr_equip.m_level);
        // The quality is 1-based: quality 1 takes the first of the equipment's buff tables. A
        // quality with no table leaves the base buffs empty.
        if (svr_equip.m_level >= 1 && svr_equip.m_level <= svr_equip.m_ge.m_buff_list.Count)
            svr_equip.m_base_buff_list = svr_equip.m_ge.m_buff_list[svr_equip.m_level - 1];

        JSONObject crystal_json = json["crystal"];
        // The list always holds exactly CRYSTAL_SLOT_NUM entries, and a missing or 0 id gives an
        // empty matter (m_id -1), so slot indexes stay fixed.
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
        svr_equip.m_can_resolve = svr_equip.m_status != (int)GAMEEQUIPMENT_STATUS.DRAGON_WEAR;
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
        foreach (long svr_equip_id in SortedIds(UserData.GetEquipListJson()))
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
        // With no filter the same list is returned, not a copy. With filters but none selected,
        // nothing matches and the result is empty.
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
            // A filter id is matched against each buff's equipment attribute, not its buff id.
            // Mystery buffs are not searched.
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
        // Each piece of equipment takes one grid.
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
        // EquipData takes the category before the pos.
        return EquipData.GetSlotResearchId(category, pos);
    }

    // a quality's name (doc_equipment_quality)
    public static string GetEquipmentQualityName(int level)
    {
        return DocmData.GetEquipmentQualityName(level);
    }

    // the kinds of scrolls: all of them, those of normal equipment, those of soul equipment (the
    // equipment's category)
    public enum ScrollsType
    {
        NONE = -1,
        NORMAL = 0,
        SOUL = 1,
    }

    // the requirement kinds of a forging (Requirement.m_type)
    private const int REQUIRE_TYPE_GOLD = 3;
    private const int REQUIRE_TYPE_MATERIAL = 50;
    private const int REQUIRE_TYPE_SOUL = 56;

    // the number of scrolls the player owns
    public static int GetForgeScrollsNum()
    {
        int num = 0;
        JSONObject scroll_json = UserData.GetScrollJson();
        if (!JSONObject.IsValid(scroll_json))
            return num;
        // This counts every key whatever its name, unlike GetOwnScrollsEquipBriefList, which skips
        // keys that are not ids.
        for (int i = 0; i < scroll_json.keys.Count; i++)
            num += scroll_json[scroll_json.keys[i]].i;
        return num;
    }

    // the scrolls the player owns of a kind (ScrollsType)
    public static List<ScrollsEquipBrief> GetOwnScrollsEquipBriefList(int scroll_type)
    {
        List<ScrollsEquipBrief> seb_list = new List<ScrollsEquipBrief>();
        JSONObject scroll_json = UserData.GetScrollJson();
        if (!JSONObject.IsValid(scroll_json))
            return seb_list;
        for (int i = 0; i < scroll_json.keys.Count; i++)
        {
            int scroll_id;
            // Keys that are not ids and scrolls with no copies left are skipped.
            if (!int.TryParse(scroll_json.keys[i], out scroll_id) || scroll_json[scroll_json.keys[i]].i <= 0)
                continue;
            ScrollsEquipBrief seb = GetScrollsEquipBriefById(scroll_id, true);
            if (seb.m_ge.m_id == -1)
                continue;
            // NORMAL and SOUL equal the equipment categories, so the kind is compared with
            // m_category directly. NONE takes every kind.
            if (scroll_type == (int)ScrollsType.NONE || seb.m_ge.m_category == scroll_type)
                seb_list.Add(seb);
        }
        return seb_list;
    }

    // those that can be forged first, then by the equipment's order, then by the scroll's id
    public static int SortForgeScrollsEquipList(ScrollsEquipBrief seb1, ScrollsEquipBrief seb2)
    {
        // This is for List.Sort: those that can be forged come before those that cannot.
        if (seb1.m_can_forge != seb2.m_can_forge)
            return seb1.m_can_forge ? -1 : 1;
        if (seb1.m_ge.m_display_order != seb2.m_ge.m_display_order)
            return seb1.m_ge.m_display_order.CompareTo(seb2.m_ge.m_display_order);
        return seb1.m_sb.m_id.CompareTo(seb2.m_sb.m_id);
    }

    // a scroll with its equipment as it would be forged now: a normal equipment with the player's
    // materials in its four slots (is_best_mats: the highest levels he owns, else the lowest), a
    // soul equipment with his best core of its soul type; m_ge.m_id -1 when there is no such scroll
    public static ScrollsEquipBrief GetScrollsEquipBriefById(int id, bool is_best_mats)
    {
        ScrollsEquipBrief seb = new ScrollsEquipBrief();
        seb.m_mat_list = new List<Matter>();
        // A zeroed chance list and index 1 stand until a scroll is found, so an early return still
        // gives usable values.
        seb.m_forge_chance_list = GetEquipForgeChance(seb.m_mat_list);
        seb.m_max_chance_index = 1;
        EquipData.Scroll scroll = new EquipData.Scroll();
        EquipData.Equipment data = new EquipData.Equipment();
        seb.m_ge = GetGameEquipment(EquipData.TryScrollById(id, ref scroll) ? scroll.equip : -1);
        // The scroll's equipment is read a second time for its material types, which GameEquipment
        // does not keep.
        if (seb.m_ge.m_id == -1 || !EquipData.TryEquipmentById(seb.m_ge.m_id, ref data))
            return seb;

        GameEquipment ge = seb.m_ge;
        ge.m_scroll_id = id;
        seb.m_sb.m_id = id;
        seb.m_sb.m_name = ge.m_basic.m_name;
        seb.m_sb.m_icon_name = DataUtil.GetIconName(ICON_TYPE.SCROLL, id);
        JSONObject scroll_json = UserData.GetScrollJson();
        // This is 0 when the player has no entry for this scroll.
        seb.m_sb.m_own_num = JSONObject.IsValid(scroll_json) && scroll_json.HasField(id.ToString()) ? scroll_json[id.ToString()].l : 0;
        seb.m_sb.m_cost_gem = scroll.gem;
        ge.m_is_dragon_lv_meeted = DragonModel.GetSelfDragonLevel() >= ge.m_forge_level;
        if (ge.m_category == EQUIP_CATEGORY.SOUL)
        {
            Matter core = MatterModel.GetMaxLevelMatterByType(MatterType.Soul, ge.m_soul_type);
            ge.m_is_soul_meeted = core.m_id != -1;
            // Any fragment owned meets the requirement, whatever its kind.
            ge.m_is_fragment_meeted = MatterModel.GetMatterList(MatterType.Parts).Count > 0;
            ge.m_is_meeted = ge.m_is_dragon_lv_meeted && ge.m_is_soul_meeted && ge.m_is_fragment_meeted;
            // seb.m_ge is written back before ProcessSoulRequirementByLv, which reads its category
            // and soul type and sets its require list.
            seb.m_ge = ge;
            // The best core's level becomes the likeliest quality, or 1 when the player has none.
            seb.m_max_chance_index = core.m_id != -1 ? core.m_level : 1;
            ProcessSoulRequirementByLv(ref seb, seb.m_max_chance_index);
            // This must come after ProcessSoulRequirementByLv, which fills m_mat_list with the
            // core. Before that call the list is empty, and the cost would be the equipment's own
            // alone.
            seb.m_equip_cost = GetEquipCost(seb.m_mat_list, ge.m_id);
        }
        else
        {
            seb.m_mat_list = SelectForgeMats(data.mats, is_best_mats);
            // This is true for an equipment that needs no materials, since an empty list passes.
            ge.m_is_mat_meeted = seb.m_mat_list.TrueForAll(mat => mat.m_id != -1);
            ge.m_is_meeted = ge.m_is_dragon_lv_meeted && ge.m_is_mat_meeted;
            // The chances are recomputed now that the slots hold the chosen materials.
            seb.m_forge_chance_list = GetEquipForgeChance(seb.m_mat_list);
            seb.m_max_chance_index = GetMaxChanceIndex(seb.m_forge_chance_list);
            seb.m_ge = ge;
            seb.m_equip_cost = GetEquipCost(seb.m_mat_list, ge.m_id);
            seb.m_ge.m_require_list = GetRequireList(seb.m_equip_cost, seb.m_mat_list, REQUIRE_TYPE_MATERIAL);
        }
        seb.m_can_forge = seb.m_ge.m_is_meeted;
        return seb;
    }

    // the player's materials for the slots of these types, each used no more times than he has it;
    // a type he has none left of gets an empty one (m_id -1)
    private static List<Matter> SelectForgeMats(List<int> type_list, bool is_best_mats)
    {
        List<Matter> mat_list = new List<Matter>();
        for (int i = 0; i < type_list.Count; i++)
        {
            List<Matter> own_list = MatterModel.GetMatterListByType(MatterType.Matter, type_list[i], true);
            // Reversing the list starts the search from its other end.
            if (is_best_mats)
                own_list.Reverse();
            Matter select = new Matter();
            select.m_id = -1;
            select.m_matter_type = MatterType.Matter;
            select.m_type = type_list[i];
            select.m_name = MatterModel.GetMaterialName(type_list[i]);
            select.m_icon_name = MatterModel.GetMatterIcon(MatterType.Matter, type_list[i]);
            select.m_ebb_list = new List<EquipBuffBrief>();
            foreach (Matter own in own_list)
            {
                // A matter the player owns n of fills at most n slots. With one level-3 stone and
                // two slots of its type, the first slot takes it and the second takes the next one
                // in the list, or stays empty.
                if (own.m_num > mat_list.FindAll(mat => mat.m_id == own.m_id).Count)
                {
                    select = own;
                    break;
                }
            }
            mat_list.Add(select);
        }
        return mat_list;
    }

    // what a forging that costs equip_cost needs: its gold, then each matter (REQUIRE_TYPE_MATERIAL
    // or _SOUL)
    private static List<Requirement> GetRequireList(EquipCost equip_cost, List<Matter> mat_list, int mat_require_type)
    {
        List<Requirement> require_list = new List<Requirement>();
        Requirement gold = new Requirement(false);
        gold.m_type = REQUIRE_TYPE_GOLD;
        gold.m_id = (int)ResourceType.GOLD;
        gold.m_require = (int)equip_cost.m_cost_gold;
        gold.m_own = ResourceModel.GetTotalResourceById((int)ResourceType.GOLD);
        gold.m_icon_name = DataUtil.GetIconName(ICON_TYPE.RESOURCE_MIN_ICON, (int)ResourceType.GOLD);
        gold.m_meeted = equip_cost.m_is_gold_meeted;
        require_list.Add(gold);
        foreach (Matter mat in mat_list)
        {
            Requirement require = new Requirement(false);
            require.m_type = mat_require_type;
            require.m_id = mat.m_id;
            require.m_name = mat.m_name;
            require.m_icon_name = mat.m_icon_name;
            require.m_require = 1;
            // Each slot needs one. An empty slot shows none owned and is not met.
            require.m_own = mat.m_id == -1 ? 0 : mat.m_num;
            require.m_meeted = mat.m_id != -1 && mat.m_num > 0;
            require_list.Add(require);
        }
        return require_list;
    }

    // a soul equipment forged at quality lv: the core of that level is what it needs
    public static void ProcessSoulRequirementByLv(ref ScrollsEquipBrief seb, int lv)
    {
        if (seb.m_ge.m_category != EQUIP_CATEGORY.SOUL)
            return;
        Matter core = MatterModel.GetMatterById(MatterType.Soul, LevelTypeToId(seb.m_ge.m_soul_type, lv));
        seb.m_mat_list = new List<Matter>();
        seb.m_mat_list.Add(core);
        seb.m_forge_chance_list = GetEquipForgeChance(seb.m_mat_list);
        seb.m_ge.m_require_list = GetRequireList(GetEquipCost(seb.m_mat_list, seb.m_ge.m_id), seb.m_mat_list, REQUIRE_TYPE_SOUL);
    }

    // each quality's chance (index 1..6, in percent): every matter gives its share to its level's
    public static List<float> GetEquipForgeChance(List<Matter> mat_list)
    {
        List<float> chance_list = new List<float>();
        // There is one entry for each index 0..SHEN, so a matter's level indexes it directly.
        for (int i = 0; i <= (int)ForgeQualityType.SHEN; i++)
            chance_list.Add(0f);
        // Empty slots and levels outside WU..SHEN are dropped before counting, so they neither
        // gain a share nor shrink the others'. With none left every entry stays 0.
        List<Matter> valid_list = mat_list.FindAll(mat => mat.m_id != -1 && mat.m_level >= (int)ForgeQualityType.WU && mat.m_level <= (int)ForgeQualityType.SHEN);
        foreach (Matter mat in valid_list)
            chance_list[mat.m_level] += 100f / valid_list.Count;
        for (int i = 0; i < chance_list.Count; i++)
            chance_list[i] = (float)System.Math.Round(chance_list[i], 1);
        return chance_list;
    }

    // the likeliest quality, the higher on a tie; the lowest when nothing is chosen
    private static int GetMaxChanceIndex(List<float> chance_list)
    {
        int max_index = (int)ForgeQualityType.WU;
        for (int i = (int)ForgeQualityType.WU; i < chance_list.Count; i++)
        {
            // The ">=" moves to the higher index on a tie, so 50 at 2 and 50 at 4 give 4. The ">
            // 0" keeps a zero entry from winning over WU.
            if (chance_list[i] > 0 && chance_list[i] >= chance_list[max_index])
                max_index = i;
        }
        return max_index;
    }

    // what forging the equipment with these matters costs: its gold and time and the matters',
    // the gems that finish that time, and whether the player has the gold
    public static EquipCost GetEquipCost(List<Matter> mat_list, int equip_id)
    {
        GameEquipment ge = GetGameEquipment(equip_id);
        EquipCost equip_cost = new EquipCost();
        equip_cost.m_cost_gold = ge.m_cost_gold;
        equip_cost.m_cost_time = ge.m_base_time;
        foreach (Matter mat in mat_list)
        {
            // Empty slots add neither gold nor time.
            if (mat.m_id == -1)
                continue;
            equip_cost.m_cost_gold += mat.m_cost_gold;
            equip_cost.m_cost_time += mat.m_cost_time;
        }
        // The time is truncated to int before the conversion.
        equip_cost.m_cost_gem = DataUtil.TimeToGem((int)equip_cost.m_cost_time);
        equip_cost.m_is_gold_meeted = ResourceModel.GetTotalResourceById((int)ResourceType.GOLD) >= equip_cost.m_cost_gold;
        return equip_cost;
    }

    // the widths of the six quality buttons (index 1..6) in total_width: each 90 and 3 apart,
    // what is left shared by their chances
    public static List<int> GetQualityBgSize(List<float> chance_list, int total_width)
    {
        const int min_width = 90;
        const int space = 3;
        int quality_num = (int)ForgeQualityType.SHEN;
        // For example, a total_width of 600 leaves 600 - 6*90 - 5*3 = 45 to share, so a chance of
        // 66.7 gives 90 + 30 = 120. A total below the minimum makes this negative and the buttons
        // narrower than 90.
        int extra_width = total_width - quality_num * min_width - (quality_num - 1) * space;
        List<int> size_list = new List<int>();
        // Index 0 is a placeholder, so the list is indexed by quality like the chance list.
        size_list.Add(0);
        for (int i = 1; i <= quality_num; i++)
        {
            float chance = chance_list != null && i < chance_list.Count ? chance_list[i] : 0f;
            // The cast truncates, so the widths can add up to a little less than total_width.
            size_list.Add(min_width + (int)(extra_width * chance / 100f));
        }
        return size_list;
    }

    // an equipment is being forged: the player has a forging action
    public static bool HasSmeltingEquip()
    {
        return ActionModel.GetActionDetailList(Const.ACTION_ENUM.EQUIP_FORGE, 0).Count > 0;
    }

    // a soul equipment can be forged at quality lv once the research of that level is done
    public static bool CanSoulEquipForgeByLv(int lv)
    {
        int research_id = GetSoulEquipForgeLvResearchId(lv);
        // A research id of 0 means the level needs no research.
        return research_id == 0 || ResearchModel.GetLevel(research_id) > 0;
    }

    public static int GetSoulEquipForgeLvResearchId(int lv)
    {
        return EquipData.GetSoulForgeResearchId("lv", lv);
    }

    // the fragment slots of a soul forging that are open: those in order whose research is done
    public static int GetFragmentSlotNum()
    {
        const int max_slot_num = 6;
        int slot_num = 0;
        while (slot_num < max_slot_num)
        {
            // A research id of 0 means the slot needs none. Counting stops at the first slot whose
            // research is not done, even if later ones are.
            int research_id = EquipData.GetSoulForgeResearchId("slot", slot_num);
            if (research_id != 0 && ResearchModel.GetLevel(research_id) <= 0)
                break;
            slot_num++;
        }
        return slot_num;
    }

    // the buffs of the same id added up into one, in the order they first come
    public static List<EquipBuffBrief> CombineSameTypeBuffList(List<EquipBuffBrief> ebb_list)
    {
        List<EquipBuffBrief> combine_list = new List<EquipBuffBrief>();
        foreach (EquipBuffBrief ebb in ebb_list)
        {
            int index = combine_list.FindIndex(item => item.m_id == ebb.m_id);
            if (index < 0)
            {
                combine_list.Add(ebb);
                continue;
            }
            EquipBuffBrief combine = combine_list[index];
            combine.m_min_num += ebb.m_min_num;
            combine.m_max_num += ebb.m_max_num;
            // The sum is stored back at the index of the first buff of that id.
            combine_list[index] = combine;
        }
        return combine_list;
    }

    private static string MatterIdList(List<Matter> mat_list)
    {
        List<string> id_list = new List<string>();
        foreach (Matter mat in mat_list)
            id_list.Add(mat.m_id.ToString());
        // Empty slots are sent as -1, in slot order, e.g. "12,-1,7".
        return string.Join(",", id_list.ToArray());
    }

    // forges a normal equipment from its scroll with these materials; is_instant: at once, for gems
    public static MdNetParam RequestComposeEquip(GameEquipment ge, List<Matter> mat_list, EquipCost equip_cost, bool is_instant)
    {
        MdNetParam mdnp = new MdNetParam(Const.s_server_url, "compose_equip");
        mdnp.AddParam("key0", ge.m_scroll_id);
        mdnp.AddParam("key1", MatterIdList(mat_list));
        // The gems are only sent for an instant forging; otherwise 0 is sent.
        mdnp.AddParam("key2", is_instant ? 1 : 0);
        mdnp.AddParam("key3", is_instant ? equip_cost.m_cost_gem : 0);
        return mdnp;
    }

    // forges a soul equipment from its scroll with the core soul_id and these fragments
    public static MdNetParam RequestComposeSoulEquip(GameEquipment ge, List<Matter> fragment_list, EquipCost equip_cost, int soul_id, bool is_instant)
    {
        MdNetParam mdnp = new MdNetParam(Const.s_server_url, "compose_soul_equip");
        mdnp.AddParam("key0", ge.m_scroll_id);
        mdnp.AddParam("key1", soul_id);
        mdnp.AddParam("key2", MatterIdList(fragment_list));
        mdnp.AddParam("key3", is_instant ? 1 : 0);
        mdnp.AddParam("key4", is_instant ? equip_cost.m_cost_gem : 0);
        return mdnp;
    }

    // buys one more of a scroll for its gems
    public static MdNetParam RequestBuyScrolls(int scroll_id, long cost_gem)
    {
        MdNetParam mdnp = new MdNetParam(Const.s_server_url, "buy_scroll");
        mdnp.AddParam("key0", scroll_id);
        mdnp.AddParam("key1", cost_gem);
        return mdnp;
    }

    // opens one more grid of the pack (with the item, else with gems)
    public static MdNetParam RequestAddEquipGrid()
    {
        MdNetParam mdnp = new MdNetParam(Const.s_server_url, "add_equip_grid");
        return mdnp;
    }

    // resolves a piece of equipment; is_normal: not a soul equipment
    public static MdNetParam RequestDestroyEquip(long svr_equip_id, bool is_normal)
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
        // Only the slot at WIDGET2_POS_IDX is gated; every other index counts as open.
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
            // The plan maps slot to svr equipment id, so the slot is the key whose value matches.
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
            // The changed element is stored back into the list.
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
        // ParseSvrEquipment(null) leaves m_id unset, so it is set here for callers that test it.
        HeroSvrEquipment none = ParseSvrEquipment(null, -1);
        none.m_id = -1;
        return none;
    }

    // whether there is equipment for the slot pos that the dragon does not wear
    public static bool HasMoreEquipByType(int pos)
    {
        return HasMorePlanEquipByType(pos, 0);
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
        List<EquipBuffBrief> all_list = new List<EquipBuffBrief>();
        if (svr_equip.m_buff_list != null)
            all_list.AddRange(svr_equip.m_buff_list);
        if (svr_equip.m_mystery_buff_list != null)
            all_list.AddRange(svr_equip.m_mystery_buff_list);
        // Buffs of the same id in the own and mystery lists are merged first, so each id appears
        // once.
        List<EquipBuffBrief> ebb_list = CombineSameTypeBuffList(all_list);
        Dictionary<int, GameBaseData.BuffInfo> info_dict = GameData.GetBuffInfoDict();
        for (int i = 0; i < ebb_list.Count; i++)
        {
            EquipBuffBrief ebb = ebb_list[i];
            ebb.m_display_category = ebb.m_buff_equip_attr;
            GameBaseData.BuffInfo info;
            // A buff missing from game_buff_info keeps its order unset.
            if (info_dict.TryGetValue(ebb.m_id, out info))
                ebb.m_buff_equip_attr_order = info.order;
            ebb_list[i] = ebb;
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
        // Comparing the worn piece with itself reuses its list, so every buff comes out 0 and none
        // is added as lost.
        List<EquipBuffBrief> dressed_list = dressed_equip.m_svr_equip_id == select_equip.m_svr_equip_id ? select_list : GetEquipBuffList(dressed_equip);
        List<EquipBuffBrief> cmp_list = new List<EquipBuffBrief>();
        for (int i = 0; i < select_list.Count; i++)
        {
            EquipBuffBrief ebb = select_list[i];
            int idx = dressed_list.FindIndex(e => e.m_id == ebb.m_id);
            // Only m_max_num is compared, and a buff the worn piece lacks counts as more.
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
        // There is a single entry, keyed -1 when nothing is worn at pos.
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

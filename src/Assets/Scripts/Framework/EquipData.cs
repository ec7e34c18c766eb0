using System.Collections.Generic;

// The forge's static number data: the matters (game_equipment_material, _soul, _parts and
// _crystal), the equipment (game_equipment) and the research that opens an equipment's special
// crystal slot (game_equip_slot); the forging scrolls (game_scroll) and the researches soul
// forging needs (game_soul_forge).
public class EquipData
{
    // a matter: b [type, level, _, display order, upgrade id, crystal type or series, pos],
    // c [time, gold], buff {buff_id: [_, min, max, display type]}
    public struct Matter : BaseData
    {
        public List<int> b;
        public List<int> c;
        public GameBaseData.BuffDict buff;

        public bool TryParse(JSONObject json)
        {
            if (json == null || !json.IsTable())
                return false;
            b = IntList(json["b"]);
            c = IntList(json["c"]);
            buff = new GameBaseData.BuffDict();
            if (json.HasField("buff"))
                buff.TryParse(json["buff"]);
            return true;
        }
    }

    // an equipment: its category (EquipmentModel.EQUIP_CATEGORY), where it is worn, the dragon
    // level it needs and its buffs at each quality ([{buff_id: [_, min, max, display type]}, ...])
    public struct Equipment : BaseData
    {
        public int category;
        public int pos;
        public int require_level;
        public List<GameBaseData.BuffDict> buff;
        // forging it: gold, seconds, the types of the four materials of a normal equipment, the
        // soul type of a soul equipment's core, and its place in the scrolls' list
        public int gold;
        public long time;
        public List<int> mats;
        public int soul_type;
        public int order;

        public bool TryParse(JSONObject json)
        {
            if (json == null || !json.IsTable())
                return false;
            category = json["category"].AsInt();
            pos = json["pos"].AsInt();
            require_level = json["require_level"].AsInt();
            gold = json.HasField("gold") ? json["gold"].AsInt() : 0;
            time = json.HasField("time") ? json["time"].AsInt() : 0;
            mats = json.HasField("mats") ? IntList(json["mats"]) : new List<int>();
            soul_type = json.HasField("soul_type") ? json["soul_type"].AsInt() : 0;
            order = json.HasField("order") ? json["order"].AsInt() : 0;
            buff = new List<GameBaseData.BuffDict>();
            return !json.HasField("buff") || BaseDataUtil.TryParse(json["buff"], out buff);
        }
    }

    // a forging scroll: the equipment it forges and the gems another one costs
    public struct Scroll : BaseData
    {
        public int equip;
        public int gem;

        public bool TryParse(JSONObject json)
        {
            if (json == null || !json.IsTable())
                return false;
            equip = json["equip"].AsInt();
            gem = json["gem"].AsInt();
            return true;
        }
    }

    private static List<int> IntList(JSONObject json)
    {
        if (json == null || json.type != JSONObject.Type.ARRAY)
            return null;
        List<int> list = new List<int>();
        for (int i = 0; i < json.list_count; i++)
            list.Add(json[i].AsInt());
        return list;
    }

    public static Dictionary<int, Matter> GetMaterialDict()
    {
        return GameData.GetDict<Matter>("game_equipment_material");
    }

    public static Dictionary<int, Matter> GetCrystalDict()
    {
        return GameData.GetDict<Matter>("game_equipment_crystal");
    }

    public static Dictionary<int, Matter> GetSoulDict()
    {
        return GameData.GetDict<Matter>("game_equipment_soul");
    }

    public static Dictionary<int, Matter> GetPartsDict()
    {
        return GameData.GetDict<Matter>("game_equipment_parts");
    }

    public static bool TryMaterialById(int id, ref Matter data)
    {
        return GameData.TryRow("game_equipment_material", id, out data);
    }

    public static bool TryCrystalById(int id, ref Matter data)
    {
        return GameData.TryRow("game_equipment_crystal", id, out data);
    }

    public static bool TrySoulById(int id, ref Matter data)
    {
        return GameData.TryRow("game_equipment_soul", id, out data);
    }

    public static bool TryPartsById(int id, ref Matter data)
    {
        return GameData.TryRow("game_equipment_parts", id, out data);
    }

    public static bool TryEquipmentById(int id, ref Equipment data)
    {
        return GameData.TryRow("game_equipment", id, out data);
    }

    public static bool TryScrollById(int id, ref Scroll data)
    {
        return GameData.TryRow("game_scroll", id, out data);
    }

    // the research that opens a soul forging's level ("lv") or fragment slot ("slot", from 0):
    // game_soul_forge {"lv": {lv: research_id}, "slot": {idx: research_id}}; 0 when none is needed
    public static int GetSoulForgeResearchId(string kind, int idx)
    {
        return GetResearchId("game_soul_forge", kind, idx.ToString());
    }

    // the research that opens the special crystal slot of an equipment of this category worn
    // at pos: game_equip_slot {category: {pos: research_id}}; 0 when there is none
    public static int GetSlotResearchId(int category, int pos)
    {
        return GetResearchId("game_equip_slot", category.ToString(), pos.ToString());
    }

    // table_name {group: {key: research_id}}'s research id; 0 when there is none
    private static int GetResearchId(string table_name, string group, string key)
    {
        DataTable table = DataManager.GetTable(table_name);
        if (table == null || !JSONObject.IsValid(table.m_data) || !table.m_data.HasField(group))
            return 0;
        JSONObject research = table.m_data[group];
        return research.HasField(key) ? research[key].AsInt() : 0;
    }
}

using System.Collections.Generic;

// The static text data: labels and error descriptions, from the doc_ tables (DocmBaseData).
public class DocmData
{
    private static DocmBaseData s_data = new DocmBaseData();

    // a row of a doc_ table (rows() reads its dictionary once the table is parsed); the empty row
    // when the table or the key is missing
    private static bool TryRow<K, T>(string table_name, System.Func<Dictionary<K, T>> rows, K key, out T row)
    {
        row = default(T);
        return s_data.InitBaseData(table_name) && rows().TryGetValue(key, out row);
    }

    public static string GetLabel(int id)
    {
        DocmBaseData.Label label;
        return TryRow("doc_label", () => s_data.doc_label, id, out label) ? label.info : string.Empty;
    }

    // the label of an id written as text ("65057")
    public static string GetLabel(string id)
    {
        int label_id;
        return int.TryParse(id, out label_id) ? GetLabel(label_id) : string.Empty;
    }

    // the label with its escapes ({0}, {1}, ...) replaced by the values; one value may carry
    // several joined with '&' ("3&10": {0} is 3, {1} is 10)
    public static string GetEscLabel(int id, params string[] values)
    {
        string label = GetLabel(id);
        if (values.Length == 1 && values[0] != null)
            values = values[0].Split('&');
        for (int i = 0; i < values.Length; i++)
            label = label.Replace("{" + i + "}", values[i]);
        return label;
    }

    public static bool TryItemById(int id, out DocmBaseData.Item item)
    {
        return TryRow("doc_item", () => s_data.doc_item, id, out item);
    }

    public static bool TryMoreById(int id, ref DocmBaseData.More more)
    {
        return TryRow("doc_more", () => s_data.doc_more, id, out more);
    }

    public static bool TryHelpById(int id, out DocmBaseData.Help help)
    {
        return TryRow("doc_help", () => s_data.doc_help, id, out help);
    }

    public static bool TryBuildingById(int id, out DocmBaseData.Building building)
    {
        return TryRow("doc_building", () => s_data.doc_building, id, out building);
    }

    public static bool TryDragonSkillById(int id, out DocmBaseData.DragonSkill skill)
    {
        return TryRow("doc_dragon_skill", () => s_data.doc_dragon_skill, id, out skill);
    }

    public static bool TryDragonMonsterSkillById(int id, out DocmBaseData.DragonMonsterSkill skill)
    {
        return TryRow("doc_dragon_monster_skill", () => s_data.doc_dragon_monster_skill, id, out skill);
    }

    public static bool TryLordSkillById(int id, out DocmBaseData.LordSkill skill)
    {
        return TryRow("doc_lord_skill", () => s_data.doc_lord_skill, id, out skill);
    }

    // a reward's name: doc_rewards {"type_id": name}
    public static string GetRewardName(int type, int id)
    {
        string name;
        return TryRow("doc_rewards", () => s_data.doc_rewards, type + "_" + id, out name) ? name : string.Empty;
    }

    public static List<DocmBaseData.SupportMail> GetSupportMailList()
    {
        if (s_data.InitBaseData("doc_support_mail"))
            return s_data.doc_support_mail;
        return new List<DocmBaseData.SupportMail>();
    }

    // the first (lowest id) row of doc_support_mail_body
    public static bool TryFirstSupportMailBody(out DocmBaseData.SupportMailBody body)
    {
        body = new DocmBaseData.SupportMailBody();
        if (!s_data.InitBaseData("doc_support_mail_body") || s_data.doc_support_mail_body.Count == 0)
            return false;
        int first_id = int.MaxValue;
        foreach (int id in s_data.doc_support_mail_body.Keys)
            first_id = System.Math.Min(first_id, id);
        body = s_data.doc_support_mail_body[first_id];
        return true;
    }

    public static string GetErrorDesc(int err_code)
    {
        DocmBaseData.ErrInfo err_info;
        return TryRow("doc_err_info", () => s_data.doc_err_info, err_code, out err_info) ? err_info.info : err_code.ToString();
    }

    // a research's texts: doc_research [{"id", "name", "desc", "short_desc"}]
    public static bool TryResearchById(int id, out DocmBaseData.Research research)
    {
        research = new DocmBaseData.Research();
        if (!s_data.InitBaseData("doc_research"))
            return false;
        foreach (DocmBaseData.Research row in s_data.doc_research)
        {
            if (row.id == id.ToString())
            {
                research = row;
                return true;
            }
        }
        return false;
    }

    // a research category's name: doc_research_tree {category: {"name"}}
    public static bool TryResearchTreeById(int id, out DocmBaseData.ResearchTree research_tree)
    {
        return TryRow("doc_research_tree", () => s_data.doc_research_tree, id, out research_tree);
    }

    // the forge's texts by type: doc_equipment_material, _crystal, _soul and _pieces (the parts)
    public static bool TryEquipmentMaterialById(int type, ref DocmBaseData.EquipmentMaterial material)
    {
        return TryRow("doc_equipment_material", () => s_data.doc_equipment_material, type, out material);
    }

    public static bool TryEquipmentCrystalById(int type, ref DocmBaseData.EquipmentCrystal crystal)
    {
        return TryRow("doc_equipment_crystal", () => s_data.doc_equipment_crystal, type, out crystal);
    }

    public static bool TryEquipmentSoulById(int type, ref DocmBaseData.EquipmentSoul soul)
    {
        return TryRow("doc_equipment_soul", () => s_data.doc_equipment_soul, type, out soul);
    }

    public static bool TryEquipmentPartsById(int type, ref DocmBaseData.EquipmentParts parts)
    {
        return TryRow("doc_equipment_pieces", () => s_data.doc_equipment_parts, type, out parts);
    }

    // an equipment's name and description (doc_equipment)
    public static bool TryEquipmentById(int id, out DocmBaseData.Equipment equipment)
    {
        return TryRow("doc_equipment", () => s_data.doc_equipment, id, out equipment);
    }

    // a quality's name (doc_equipment_quality {level: name})
    public static string GetEquipmentQualityName(int level)
    {
        string name;
        return TryRow("doc_equipment_quality", () => s_data.doc_equipment_quality, level, out name) ? name : string.Empty;
    }

    // the equipment attributes the buff filter offers (doc_buff_equip_func), by id
    public static Dictionary<int, DocmBaseData.BuffEquipFunc> GetBuffEquipFuncDict()
    {
        if (!s_data.InitBaseData("doc_buff_equip_func"))
            return new Dictionary<int, DocmBaseData.BuffEquipFunc>();
        return s_data.doc_buff_equip_func;
    }

    // a buff's name (doc_buff_info)
    public static string GetBuffName(int buff_id)
    {
        DocmBaseData.BuffInfo info;
        return TryRow("doc_buff_info", () => s_data.doc_buff_info, buff_id, out info) ? info.name : string.Empty;
    }

    // a buff's number text, {0} its value (doc_buff_info's "num_desc")
    public static string GetBuffNumDescFormat(int buff_id)
    {
        DocmBaseData.BuffInfo info;
        return TryRow("doc_buff_info", () => s_data.doc_buff_info, buff_id, out info) ? info.num_desc : string.Empty;
    }
}

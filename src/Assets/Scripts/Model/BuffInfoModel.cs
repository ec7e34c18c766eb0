using System.Collections.Generic;

// The buffs' texts (doc_buff_info), what they belong to (game_buff_info) and the buff filter's
// equipment attributes (doc_buff_equip_func).
public class BuffInfoModel
{
    // every equipment attribute of the filter, in id order, all selected
    public static List<FilterItem> GetAllFilterItemList()
    {
        List<FilterItem> fi_list = new List<FilterItem>();
        Dictionary<int, DocmBaseData.BuffEquipFunc> func_dict = DocmData.GetBuffEquipFuncDict();
        List<int> id_list = new List<int>(func_dict.Keys);
        id_list.Sort();
        foreach (int id in id_list)
        {
            FilterItem fi = new FilterItem();
            fi.m_id = id;
            fi.m_name = func_dict[id].name;
            fi.m_selected = true;
            fi_list.Add(fi);
        }
        return fi_list;
    }

    // the equipment attribute a buff belongs to (game_buff_info's "equip_attr"); 0 when none
    public static int GetBuffEquipAttributeById(int buff_id)
    {
        GameBaseData.BuffInfo info;
        if (GameData.TryGetBuffInfoById(buff_id, out info))
            return info.equip_attr;
        return 0;
    }

    // how a buff's value is shown (game_buff_info's "display"; 1: in hundredths); 0 when none
    public static int GetBuffDisplayType(int buff_id)
    {
        GameBaseData.BuffInfo info;
        if (GameData.TryGetBuffInfoById(buff_id, out info))
            return info.display;
        return 0;
    }

    public static string GetBuffName(int buff_id)
    {
        return DocmData.GetBuffName(buff_id);
    }

    // a buff of this value with its name, display type and order (game_buff_info)
    public static BuffReward GetBuffRewardInfo(int buff_id, long value)
    {
        BuffReward reward = new BuffReward();
        reward.m_id = buff_id;
        reward.m_val = value;
        reward.m_name = GetBuffName(buff_id);
        GameBaseData.BuffInfo info;
        if (GameData.TryGetBuffInfoById(buff_id, out info))
        {
            reward.m_type = info.display;
            reward.m_display_order = info.order;
        }
        return reward;
    }

    // the title buffs of a display category are listed under: its equipment attribute's name
    // (doc_buff_equip_func)
    public static string GetBuffTitleNameByDisplayCategory(int display_category)
    {
        DocmBaseData.BuffEquipFunc func;
        if (DocmData.GetBuffEquipFuncDict().TryGetValue(display_category, out func))
            return func.name;
        return string.Empty;
    }
}

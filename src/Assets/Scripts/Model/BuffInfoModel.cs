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
        if (GameData.GetBuffInfoDict().TryGetValue(buff_id, out info))
            return info.equip_attr;
        return 0;
    }

    // how a buff's value is shown (game_buff_info's "display"; 1: in hundredths); 0 when none
    public static int GetBuffDisplayType(int buff_id)
    {
        GameBaseData.BuffInfo info;
        if (GameData.GetBuffInfoDict().TryGetValue(buff_id, out info))
            return info.display;
        return 0;
    }

    public static string GetBuffName(int buff_id)
    {
        return DocmData.GetBuffName(buff_id);
    }
}

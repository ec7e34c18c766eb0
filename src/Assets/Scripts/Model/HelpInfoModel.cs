using System.Collections.Generic;

// The help the HelpInfo window shows for a source type: a building's help (BUILDING, with the
// building's id), else the help table's entries for that type.
public class HelpInfoModel
{
    public static List<HelpItem> GetHelpItemList(int src_type, int id)
    {
        List<HelpItem> item_list = new List<HelpItem>();
        if (src_type == (int)HELP_INFO_SRC_TYPE.BUILDING)
        {
            DocmBaseData.Building building;
            if (DocmData.TryBuildingById(id, out building))
            {
                HelpItem item = new HelpItem();
                item.m_title = building.name;
                item.m_content = building.help_info;
                item_list.Add(item);
            }
            return item_list;
        }

        DocmBaseData.Help help;
        if (!DocmData.TryHelpById(src_type, out help))
            return item_list;
        List<int> keys = new List<int>(help.help_content.Keys);
        keys.Sort();
        foreach (int key in keys)
        {
            foreach (DocmBaseData.Help.HelpContent.Content content in help.help_content[key].content)
            {
                HelpItem item = new HelpItem();
                item.m_title = content.title;
                item.m_content = content.content;
                item_list.Add(item);
            }
        }
        return item_list;
    }
}

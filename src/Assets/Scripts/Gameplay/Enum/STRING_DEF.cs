// ids of the labels (doc_label) and small icons the windows name, the id in each name
public class STRING_DEF
{
    public const int _8_LV_LOWERCASE_NUM = 8;
    public const int _18041_CURRENT_BENEFIT = 18041;
    public const int _18042_NEXT_BENEFIT = 18042;
    public const int _18043_LATEST_UPDATE = 18043;
    public const int _38000_MAX_LEVEL = 38000;
    public const int _51_ICON_SMALL_TEXTURE_RESEARCH_RESEARCHED = (int)ICON_SMALL_TEXTURE_ID.RESEARCH_LEVEL_MAX;
    public const int _52_ICON_SMALL_TEXTURE_MINERAL_NORMAL = (int)ICON_SMALL_TEXTURE_ID.RESEARCH_INFO_BG;
    public const int _77_ICON_SMALL_TEXTURE_GRAY_BG = (int)ICON_SMALL_TEXTURE_ID.RESEARCH_ICON_LOCK_UNDER;
    public const int _78_ICON_SMALL_TEXTURE_LOCK = (int)ICON_SMALL_TEXTURE_ID.RESEARCH_ICON_LOCK_FRONT;
}

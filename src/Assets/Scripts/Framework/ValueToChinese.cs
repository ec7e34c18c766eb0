// Big numbers as short texts: a value from its unit level on is written in that unit.
public class ValueToChinese
{
    // the unit: ten to this power
    public enum CHINESE_UNIT_LEVEL
    {
        THOUSAND = 3,
        MILLION = 6,
        BILLION = 9,
    }

    public static string GetUnitName(CHINESE_UNIT_LEVEL level)
    {
        switch (level)
        {
            case CHINESE_UNIT_LEVEL.THOUSAND: return "K";
            case CHINESE_UNIT_LEVEL.MILLION: return "M";
            default: return "B";
        }
    }
}

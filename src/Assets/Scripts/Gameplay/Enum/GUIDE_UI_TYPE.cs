/// <summary>
/// UI level with implicit values: NORMAL 0, MIDDLE 1, ADVANCED 2.
/// </summary>
public enum GUIDE_UI_TYPE
{
    NORMAL = 0,
    MIDDLE,
    ADVANCED
}

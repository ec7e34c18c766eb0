/// <summary>
/// Gift kinds: INVALID is -1, so GIFT is 0 and POINTS is 1.
/// </summary>
public enum GIFT_TYPES
{
    INVALID = -1, //无效类型
    GIFT = 0,
    POINTS = 1
}

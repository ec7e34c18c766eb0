/// <summary>
/// NONE is 0, the two promote kinds are 1 and 2, END is 3.
/// </summary>
public enum IAP_PROMOTE_TYPE
{
    NONE = 0,
    THEME_PROMOTE,
    NORMAL_PROMOTE,
    END
}

// The Error window's "status".
public enum ERROR_WND_STATUS_TYPE
{
    /// <summary>
    /// 0 is also what an unset status holds.
    /// </summary>
    SHOW_TEXT = 0,
}

/// <summary>
/// A theme event's phase: INVAILD is -1, then PREVIEW, GOING and END are 0, 1 and 2.
/// </summary>
public enum ThemeEventStatus
{
    INVAILD = -1,
    PREVIEW,
    GOING,
    END,
}

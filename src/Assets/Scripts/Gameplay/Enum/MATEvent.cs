// The conversions reported to the ad tracker.
public enum MATEvent
{
    FINISH_FIRST_GUIDE_STAGE,
    FINISH_ACADEMY_GUIDE_STAGE,
    FINISH_MILITARY_GUIDE_STAGE,
    BUY_10_GEMS,
    BUY_50_GEMS,
    BUY_100_GEMS,
    BUY_240_GEMS,
    BUY_665_GEMS,
    BUY_1600_GEMS,
    DAILY_FIRST_OPEN,
    CASTLE_6,
    CASTLE_9,
    CASTLE_14,
    CASTLE_20,
}

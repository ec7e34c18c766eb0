// The fragment filter tabs of the soul forging page.
public enum EquipSlotBtnTabStatus
{
    ALL = 0,
    GROUND = 1,
    MOUND = 2,
    RANGE = 3,
    RECOMMEND = 4,
}

// A chest that gives forging materials.
public struct ChestDetail
{
    // where a chest is found
    public enum ChestType
    {
        CHEST_TYPE_WORLD_MAP = 2,
        CrystalChest = 3,
        CHEST_TYPE_MALL = 7,
    }
}

// The state of the player's equipment (svr_equip's "status").
public enum GAMEEQUIPMENT_STATUS
{
    /// <summary>
    /// Worn by the dragon; the number follows svr_equip's "status".
    /// </summary>
    DRAGON_WEAR = 1,
}

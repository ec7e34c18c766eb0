// Buttons that a guide's mask points at.
public enum BUTTON_TYPE
{
    NONE = 0,
    DRAGON_SHARD_BUY = 1,
}

// Where the quest guide leads the player.
public enum QUEST_GUIDE_TYPE
{
    /// <summary>
    /// An explicit id, not a position; these numbers are not contiguous.
    /// </summary>
    CAMP = 147,
}

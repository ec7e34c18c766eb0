// The resources of svr_resource.
public enum ResourceType
{
    /// <summary>
    /// Gold is 0, which is also what an unset ResourceType holds.
    /// </summary>
    GOLD = 0,
}

// The main kinds of a scene's resources (the first part of a resource's name).
public enum RESOURCE_MAIN_TYPE
{
    /// <summary>
    /// Starts at 1; the number follows the first part of the resource's name.
    /// </summary>
    THRONE = 1,
}

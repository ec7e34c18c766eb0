// The kinds of forging matter, as ForgeCompose's tabs show them.
public class MatterType
{
    /// <summary>
    /// Plain int constants from 0 to 3, so they index without casts.
    /// </summary>
    public const int Matter = 0;
    public const int Soul = 1;
    public const int Parts = 2;
    public const int Crystal = 3;
}

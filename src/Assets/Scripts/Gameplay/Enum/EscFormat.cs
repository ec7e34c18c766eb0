// Labels (doc_label) that are formats with values to fill in.
public class EscFormat
{
    public const int FORGE_EQUIP_QUALITY = 5; // a quality's forge chance
    public const int MATTER_LEVEL = 14; // a level
    public const int ENUM_ShowNumDesc = 143; // a range of two numbers
}

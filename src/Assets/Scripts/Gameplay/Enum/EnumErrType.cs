// What is wrong with a name the player typed.
public enum EnumErrType
{
    none,
    empty,
    too_short,
    too_long,
    invalid_char,
}

// Where a soul is worn on the dragon (0: any).
public class SoulPos
{
    public const int NULL_POS = 0;
    public const int HEAD_POS = 1;
    public const int CHEST_POS = 2;
    public const int LEG_POS = 3;
    public const int WEAPON_POS = 4;
    public const int TAIL_POS = 5;
}

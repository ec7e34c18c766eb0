// The kinds of crystal (game_equipment_crystal's b[5]).
public class CrystalType
{
    public const int COMMON = 0;
}

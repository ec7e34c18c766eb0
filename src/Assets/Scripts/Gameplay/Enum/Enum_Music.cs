// the game's sounds: each is the clip Sound/<name>
public enum Enum_Music
{
    Unlock_Skill,
    herojiadian,
    dragon_equip_dakai,
    heroshengji,
    ronghe,
    Start_to_Forge,
}

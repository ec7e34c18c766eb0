// a reward's type is the icon type of its icon
public enum TYPE_REWARD
{
    EQUIP = (int)ICON_TYPE.EQUIPMENT,
}

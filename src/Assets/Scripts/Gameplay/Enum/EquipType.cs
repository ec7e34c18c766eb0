// What a piece of equipment is (GameEquipment.m_category): a normal equipment or a soul sword.
public enum EquipType
{
    EQUIP = 0,
    SWORD = 1,
    // the kind a crystal's icon is drawn for
    Accessories = 2,
}

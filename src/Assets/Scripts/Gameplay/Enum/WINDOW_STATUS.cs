// the pages of the Hero window (its "status")
public enum WINDOW_STATUS
{
    /// <summary>
    /// Pages numbered from 0 in order, as the Hero window's "status" holds them.
    /// </summary>
    hero_page = 0,
    hero_select_equipment_page = 1,
    hero_buy_experience_page = 2,
    hero_skill_tree_page = 3,
}

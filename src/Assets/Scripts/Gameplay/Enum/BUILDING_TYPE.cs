// the categories of buildings (game_building's "category")
public enum BUILDING_TYPE
{
    DRAGON = 1,
    SOECIAL = 2,
    ECONOMIC = 3,
    CIVIL = 4,
}

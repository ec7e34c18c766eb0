// What a skill point needs (a need's "type" in a skill's "require"): points in another skill of the plan.
public enum REQUIRE_TYPE
{
    /// <summary>
    /// The numbers are the "type" values in a skill's "require".
    /// </summary>
    DRAGON_SKILL = 46,  // 龙技能点数
    MONSTER_SKILL = 47, // 怪物技能点数
}

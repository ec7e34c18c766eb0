// a dragon skill's state in a tree (HeroSkillBrief.m_status, as CombatModeModel sets it)
public enum DRAGON_SKILL_STATUS
{
    AVAILABLE = 0,
    FULL_LEVEL = 2,
}

// whether a research can be upgraded now, and what stops it
public enum RESEARCH_STATUS
{
    RESEARCH_CAN_UPGRADE = 0,
    RESEARCH_CANNOT_UPGRADE = 1,
    RESEARCH_2_HIGH_LEVEL_TECH_NEED = 2, // 需要更高等级的科技
    RESEARCH_MORE_HIGH_LEVEL_NEED = 3, // 需要更高等级的建筑
    RESEARCH_RESEARCHING_OTEHR_TECH = 4,
    RESEARCH_NO_NOT_ENOUGH_RESOURCE_AND_GEM = 5, // 研究其他科技且资源不足
    RESEARCH_LACK_OF_RESOURCES = 6,
    RESEARCH_UPGRADING = 7,
}

/*
 * Groups a skill brief, its requirement check and buff rewards.
 */
using System.Collections.Generic;

public struct HeroSkillDetail
{
	public HeroSkillBrief m_brief;
	public CheckRequirement m_requirement;
    public List<BuffReward> m_buff_list;
}

using Xunit;

namespace Game.Tests
{
    [Collection("game")]
    public class BuildingsTests
    {
        private readonly GameFixture m_game;

        public BuildingsTests(GameFixture game) { m_game = game; }

        [Fact]
        public void ResearchStatusTakesTheFirstRuleThatHolds()
        {
            Assert.Equal(1, ResearchModel.GetLevel(101));
            Assert.Equal(0, ResearchModel.GetLevel(999));
            Assert.Equal((int)RESEARCH_STATUS.RESEARCH_UPGRADING, ResearchModel.GetResearchBrief(102).m_research_status);
            Assert.Equal((int)RESEARCH_STATUS.RESEARCH_CANNOT_UPGRADE, ResearchModel.GetResearchBrief(103).m_research_status);
            Assert.Equal((int)RESEARCH_STATUS.RESEARCH_2_HIGH_LEVEL_TECH_NEED, ResearchModel.GetResearchBrief(201).m_research_status);
            Assert.Equal((int)RESEARCH_STATUS.RESEARCH_MORE_HIGH_LEVEL_NEED, ResearchModel.GetResearchBrief(202).m_research_status);
            Assert.Equal((int)RESEARCH_STATUS.RESEARCH_NO_NOT_ENOUGH_RESOURCE_AND_GEM, ResearchModel.GetResearchBrief(203).m_research_status);
            Assert.Equal((int)RESEARCH_STATUS.RESEARCH_RESEARCHING_OTEHR_TECH, ResearchModel.GetResearchBrief(101).m_research_status);
            Assert.Equal((int)RESEARCH_NODE_STATUS.RESEARCH_NODE_STATUS_NORMAL, ResearchModel.GetResearchBrief(101).m_node_status);
            Assert.Equal((int)RESEARCH_NODE_STATUS.RESEARCH_NODE_STATUS_INVALID, ResearchModel.GetResearchBrief(999).m_node_status);
        }
    }
}

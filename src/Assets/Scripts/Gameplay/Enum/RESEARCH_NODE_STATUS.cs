// a research's node in its tree (game_research's "node")
public enum RESEARCH_NODE_STATUS
{
    /// <summary>
    /// 0, a normal node, is also what an unset status reads as.
    /// </summary>
    RESEARCH_NODE_STATUS_NORMAL = 0,
    RESEARCH_NODE_STATUS_INVALID = 1, // 不存在
    RESEARCH_NODE_STATUS_FACADE = 2, // 只显示外观
}

// a research action's parameters ("param": {"id"})
public struct ActionParamResearch
{
    public int m_id; // 科技id
}

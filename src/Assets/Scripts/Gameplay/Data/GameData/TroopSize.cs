/// <summary>
/// How many troops of one kind; ActionParamMarch lists these.
/// </summary>
public struct TroopSize
{
    public int m_id; // 兵种id
    public long m_num;
}

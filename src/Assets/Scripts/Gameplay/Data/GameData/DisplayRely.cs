// The range of levels an item is shown for.
public struct DisplayRely
{
    public int m_min_num;
    public int m_max_num;
}

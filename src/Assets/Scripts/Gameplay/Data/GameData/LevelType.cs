// A matter's type and level, read from its id (id = type * 100 + level).
public struct LevelType
{
    public int m_type;
    public int m_level;
}

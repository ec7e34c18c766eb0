/// <summary>
/// A dragon in short: only its level and name.
/// </summary>
public struct DragonBrief
{
    public int m_level;
    public string m_name;
}

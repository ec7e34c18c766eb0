// How a theme event scores: what the player does and the points it gives.
public struct ThemeEventScoreRule
{
    public string m_doc;
    public float m_points;
}

public struct TipDetail
{
    public string m_content; // the tip's text
    /// <summary>
    /// A float, so parts of a second count.
    /// </summary>
    public float m_stay_time; // seconds it stays up
}

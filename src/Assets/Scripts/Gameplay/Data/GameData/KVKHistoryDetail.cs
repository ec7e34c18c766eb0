using System.Collections.Generic;

// A past kvk event: its brief and the kingdoms' results.
public struct KVKHistoryDetail
{
    public ThemeBasicEventBrief m_history_brief;
    /// <summary>
    /// One KindomResult per kingdom, each with its rank and score.
    /// </summary>
    public List<KindomResult> m_result;
}

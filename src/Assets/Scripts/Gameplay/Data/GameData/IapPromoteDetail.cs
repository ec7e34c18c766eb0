using System.Collections.Generic;

// The running promotions of one type (IAP_PROMOTE_TYPE).
public struct IapPromoteDetail
{
    public bool m_is_available; // any running
    /// <summary>
    /// The promotions themselves; m_is_available tells whether any of them runs.
    /// </summary>
    public List<IapPromoteBrief> m_ipb_list;
}

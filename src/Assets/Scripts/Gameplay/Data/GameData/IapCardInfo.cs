using System.Collections.Generic;

public struct IapCardInfo
{
    public int m_type; // IAP_CARD_TYPE: 周卡 1, 月卡 2
    public long m_end_time; // 到期时间
    public bool m_can_collect; // 今天的奖励可领取
    public List<Reward> m_reward_list;
}

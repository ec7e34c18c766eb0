/*
 * Rewards and the screen positions they fly from, as EffectModel.GetSimpleCollectParam builds
 * them.
 */
using System.Collections.Generic;
using UnityEngine;

public struct CollectEffectParam
{
    public List<Vector3> m_pos_list; // 奖励飞出的屏幕位置
    public List<Reward> m_reward_list;
}

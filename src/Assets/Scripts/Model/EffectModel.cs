using System.Collections.Generic;
using UnityEngine;

// The effects shown when rewards are collected.
public class EffectModel
{
    // whether a collect effect is flying now
    public static bool m_is_playing_tween = false;

    // rewards flying from one screen position
    public static CollectEffectParam GetSimpleCollectParam(Vector3 pos, List<Reward> reward_list)
    {
        List<Vector3> pos_list = new List<Vector3>();
        pos_list.Add(pos);
        return GetSimpleCollectParam(pos_list, reward_list);
    }

    // rewards flying from these screen positions
    public static CollectEffectParam GetSimpleCollectParam(List<Vector3> pos_list, List<Reward> reward_list)
    {
        CollectEffectParam param = new CollectEffectParam();
        param.m_pos_list = pos_list;
        param.m_reward_list = reward_list;
        return param;
    }
}

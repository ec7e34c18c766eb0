/*
 * Value struct holding two float rates for march and reinforce speed.
 */
using UnityEngine;

public struct HotelBrief
{
    public float m_march_speed_rate ;
    public float m_reinforce_speed_rate ;
}

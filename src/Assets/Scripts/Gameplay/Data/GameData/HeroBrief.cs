/*
 * Plain value struct grouping a hero's id, name, level and icon fields.
 */
using UnityEngine;

public struct HeroBrief
{
    public int m_id;
    public string m_name;
    public int m_level;
    public int m_icon_id;
    public string m_icon_name;
    public string m_icon_big;
}

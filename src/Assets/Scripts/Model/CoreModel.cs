/*
 * Declares plain data types shared by the models: a single requirement, a map coordinate, a
 * requirement check result with its list, base identity data with custom equality, and store
 * product text.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Security.Cryptography;


public struct Requirement
{
    public int m_type;
    public string m_name;
    public int m_id;
    public int m_require;
    public long m_throne_research_resource_require;
    public long m_own;

    public string m_desc;
    public string m_icon_name;
    public bool m_meeted;
    public bool m_is_the_limit;
    public float m_reduce_resource;

    /// <summary>
    /// Sets -1 as the unset marker for ids, counts and the resource requirement. For a struct, new
    /// Requirement() with no arguments skips this constructor and gives zero fields and null
    /// strings, so pass an argument to get these defaults.
    /// </summary>
    public Requirement(bool is_limit = false)
    {
        m_type = -1;
        m_name = string.Empty;
        m_id = -1;
        m_require = -1;
        m_own = -1;
        m_icon_name = string.Empty;
        m_meeted = false;
        m_is_the_limit = is_limit;
        m_desc = string.Empty;
        m_throne_research_resource_require = -1;
        m_reduce_resource = 0;
    }
}

public struct Coord
{
    public int m_x;
    public int m_y;

    public Coord(int x = 0, int y = 0)
    {
        m_x = x;
        m_y = y;
    }

    public Coord(Coord cur_coord)
    {
        m_x = cur_coord.m_x;
        m_y = cur_coord.m_y;
    }
}

public struct CheckRequirement
{
    public int m_check_result;
    public List<Requirement> m_require_list;
    /// <summary>
    /// 需求完成大类标记，查询bit位
    /// </summary>
    public ulong m_lack_classify;
    public int m_time;
    public int m_max_gem_cost;

    /// <summary>
    /// As with Requirement, new CheckRequirement() without arguments leaves m_require_list null;
    /// only a call with an argument creates the list.
    /// </summary>
    public CheckRequirement(int result = 0)
    {
        m_lack_classify = 0;
        m_check_result = result;
        m_require_list = new List<Requirement>();
        m_time = 0;
        m_max_gem_cost = 0;
    }
}

public struct BaseBasic
{
    public int m_id;
    public int m_coord_id;
    public Coord m_coord;
    public string m_name;
    public int m_unlock_block;

    /// <summary>
    /// Equality compares only m_id, m_coord_id and m_name, so m_coord and m_unlock_block do not
    /// affect it.
    /// </summary>
    public static bool operator != (BaseBasic a, BaseBasic b)
    {
        if (a.m_id == b.m_id && a.m_coord_id == b.m_coord_id && a.m_name == b.m_name)
        {
            return false;
        }
        return true;
    }

    public static bool operator == (BaseBasic a, BaseBasic b)
    {
        if (a.m_id == b.m_id && a.m_coord_id == b.m_coord_id && a.m_name == b.m_name)
        {
            return true;
        }
        return false;
    }
}

public class ProductInfo
{
    public string formattedPrice;
    public string currencyCode;
    public string productIdentifier;
}

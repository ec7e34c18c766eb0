using UnityEngine;
using System.Collections.Generic ;

/// <summary>
/// This is a value type, so a copy still shares the same List objects as the original. In a default
/// instance every list is null, not empty. m_cost_gold is counted in millions, so 3 means
/// 3,000,000.
/// </summary>
public struct GameEquipment
{
	public int m_id;                       //物品id
	public EquipmentBasic m_basic;			//装备详细静态数据
	public int m_category;               //以物品的分类
	public int m_pos;                        //物品所在的格子位置
	public int m_level; //等级
	// 材料类型
	public int m_type;
	//套装id
	public int m_suit_id;
	//需求等级
	public int m_require_level;
	//属于装备系列
	public int m_series_id;
	//所需资源,单位：millions
	public int m_cost_gold;
	//装备用的时间,单位: 秒
	public long m_base_time; 
	//显示排序编号
	public int m_display_order;
	//是否面板上显示可以打造
	public bool m_is_meeted;
	//材料是否足够
	public bool m_is_mat_meeted;
	//魂是否足够
	public bool m_is_soul_meeted;
	//碎片是否足够
	public bool m_is_fragment_meeted;
	//龙等级是否满足
	public bool m_is_dragon_lv_meeted;
	//需求装备
	public System.Collections.Generic.List< Requirement > m_require_list;

	//装备需求的锻造等级
	public int m_forge_level;
	//打造所需时间
	public long m_effect_time;
	//m_equip_param_list[0]是否可以锻造，角标从0开始
	public object m_param;

	//等于m_like_list的个数，还考虑到有珍品的可能
	public List<List<EquipBuffBrief>> m_buff_list;
	//看下该魂属于什么类型的
	public int m_soul_type;

	//卷轴使用类型（）
	public List< int > m_scroll_type;
	//主题ID
	public int m_theme_id;
	public int m_scroll_id;	
	public List< int > m_buff_attr_dic;
}

/// <summary>
/// Summary of one hero skill: current and top points, buff values for current and next point,
/// remaining points and display information.
/// </summary>
public struct HeroSkillBrief
{
	public int m_id;
	public int m_cur_point;
	public int m_top_point;
    public string m_name;
    public string m_desc;
	public int m_status;
	public string m_icon_name;
	public float m_cur_point_buff_value;
	public float m_next_point_buff_value;
	public int m_next_point;
	public int m_remain_point;
	public int m_buff_id;
	public string m_buff_name;
	public int m_display_type;
	public int m_show_id;
}

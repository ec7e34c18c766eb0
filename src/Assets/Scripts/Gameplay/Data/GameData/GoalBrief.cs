/*
 * Plain value structs for goal display data, with no logic of their own. GoalBrief gathers
 * identity and text, star and stage progress values, target fields, per-stage lists, rewards and
 * display fields. GoalStarBrief pairs an id with a count. Any conversion between stage index, star
 * and progress is done by the code that fills these fields.
 */
using System.Collections.Generic ;



public struct GoalBrief
{
    public int          m_id;
    public string       m_name;
    public string       m_desc;
    public string       m_icon_name;
	//实际目标的最后显示等级，注意显示时的数字转换
	public int       m_cur_star;
	//当前等级
	public int       m_total_star;
	//实际目标中已经完成的阶段值
	public int       m_cur_value;
	//该等级下的起始值
	public int       m_start_value;
    //此目标的大目标值
    public int       m_total_value;
	//当前目标阶段值 - 主界面显示进度
	public int       m_cur_progress;
	//当前目标阶段总值 - 主界面显示进度
	public int       m_cur_total_progress;
	//当前服务器端索引值，代表着某目标进度>>跳转到第几级目标
	public int       m_cur_stage_idx;
	//表示某目标在次之前都已完成
	public int       m_cur_finish_stage;
	//代表此目标是否获得
	public bool      m_finish;
    public int 		 m_target_type;
    public int 		 m_target_id;
    public int       m_target_value;
    /// <summary>
    /// Copying a GoalBrief copies this list reference, so every copy shares the same list.
    /// </summary>
    public System.Collections.Generic.List< int > m_star_list ;
    public System.Collections.Generic.List< int > m_stage_num_list;
	public int       m_goal_type;
    public System.Collections.Generic.List< System.Collections.Generic.List < Reward > > m_reward_list;

	public int       m_display_order;
    //新增数据，需要界面显示时，在界面显示函数中赋值
	public int   m_finish_stage_idx;
	public int   m_finish_stage_star;
	public string m_finish_stage_desc;
}



public struct GoalStarBrief
{
	public int m_id;
	public int m_num;
}

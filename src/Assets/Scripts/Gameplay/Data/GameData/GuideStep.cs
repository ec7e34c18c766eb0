/// <summary>
/// Data for one guide step, held as public fields with no logic: which object and sub-object to
/// click, layer, caption, arrow and mask settings, an optional camera, an action code with a string
/// parameter, encouragement animation names with a time, task and quest completion values, and JSON
/// objects for the hidden and displayed transforms. Being a struct, assignment copies every field,
/// but the two JSONObject references are shared between copies, not cloned.
/// </summary>
public struct GuideStep
{
    public string m_click_object;

    public int m_black_layer;

    public int m_caption_status;

    public int m_show_arrow;

	public bool m_show_caption_button;

	public string  m_icon_name;

    public int m_label_id;

    public string m_target;

    public bool m_force_check;

    public string m_camera;

    public int m_action;

    public string m_param;

    public string m_sub_click_object;

    //记录一下是否有点击期待的消息，例如点击屏幕的开始界面等
    public string m_msg_receive_obj;

    // 是否闪现假按钮
    public int m_show_fake_click;
	public int m_show_mask_layer;

    //是否期待进行教学，也要加上一定的措施来防止死循环;
    //clicktype和期待教学的组合才会弹出相应的tips, normaltype的期待教学是点击阿凡达不会弹框
    public bool m_encourage_flag;
    public string m_encourage_ani;
    public float m_encourage_ani_time;
    public string m_end_encourage_ani;

    public int m_finish_task;

    //是否显示任务奖励;
    public int     m_show_task_reward;

    //隐藏到显示 将界面中放置到合适的位置
    public JSONObject hide_trans;
    public JSONObject display_trans;

    //完成任务id
    public int m_finish_quest_id;

    //new guide ....
    public int m_arrow_direction;
    public int m_target_border;
    public int m_caption_pos_y;

    //传给target object respond recev_obj的针对性消息来确认参数
    public string m_target_go_param;
	//显示｜隐藏时间确认;
	public bool m_get_action_time;
	//等待攻城略地打野教学;
	public long m_wait_next_time;
}

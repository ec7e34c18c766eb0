/// <summary>
/// One entry of the More page: its look, its order, the plugin it opens and a badge count.
/// </summary>
public struct MoreBrief
{
    public int m_id;
    public string m_desc;
    public string m_icon_name;
    public int m_display_order;
    public bool m_show;
    public string m_plugin_name; // 点击打开的插件
    public bool m_sld_close; // 打开后是否关闭More页面
    public int m_subscripts_num; // 角标数字
    public bool m_show_subscripts;
}

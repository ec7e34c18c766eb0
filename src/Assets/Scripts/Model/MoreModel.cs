using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class MoreModel {
	public MoreModel() {}

	//! 用于地图信息界面构造More页面
	public static List<MoreBrief> GetMoreBriefList(){
		List<MoreBrief> mb_list = new List<MoreBrief> ();
		Dictionary<int, GameBaseData.MoreInterface> game_data = GameData.GetMoreInterfaceDict ();
		foreach (KeyValuePair<int, GameBaseData.MoreInterface> kvp in game_data) {
			GameBaseData.MoreInterface mi = kvp.Value;
			MoreBrief mb = new MoreBrief ();
			mb.m_id = kvp.Key;
			DocmBaseData.More dmb = new DocmBaseData.More ();
			if(!DocmData.TryMoreById(mb.m_id, ref dmb)){
				dmb.name = "doc id:" + mb.m_id;
			}
			mb.m_desc = dmb.name;
			mb.m_icon_name = DataUtil.GetIconName(ICON_TYPE.ICON_MORE, kvp.Key);
			mb.m_display_order = mi.d;
			mb.m_show = mi.u == 1;
			mb.m_plugin_name = mi.p;
			mb.m_sld_close = mi.c == 1;
			if(mb.m_plugin_name == "WebPageBlog"){
				mb.m_subscripts_num = GetBlogUnReadNum();
				mb.m_show_subscripts = mb.m_subscripts_num == 0 ? false : true;
			}else{
				mb.m_subscripts_num = 0;
				mb.m_show_subscripts = false;
			}
			if(mb.m_show){
				mb_list.Add(mb);
			}
		}
		mb_list.Sort (delegate(MoreBrief x, MoreBrief y) {
			return x.m_display_order.CompareTo(y.m_display_order);
		});
		if (Const.IsReleaseOrEditor ()) {
			MoreBrief mb = new MoreBrief();
			mb.m_id = mb_list.Count;
			mb.m_icon_name = DataUtil.GetIconName(ICON_TYPE.ICON_MORE, 0);
			mb.m_display_order = mb_list.Count;
			mb.m_show = true;
			mb.m_sld_close = false;
			mb.m_plugin_name = "Debug";
			mb.m_desc = mb.m_plugin_name;
			mb.m_show_subscripts = false;
			mb.m_subscripts_num = 0;
			mb_list.Add(mb);
			mb = new MoreBrief();
			mb.m_id = mb_list.Count;
			mb.m_icon_name = DataUtil.GetIconName(ICON_TYPE.ICON_MORE, 0);
			mb.m_display_order = mb_list.Count;
			mb.m_show = true;
			mb.m_sld_close = false;
			mb.m_plugin_name = "AMeau";
			mb.m_desc = mb.m_plugin_name;
			mb.m_show_subscripts = false;
			mb.m_subscripts_num = 0;
			mb_list.Add(mb);
		}
		return mb_list;
	}

	public static bool IsNeedShow(int id){
		Dictionary<int, GameBaseData.MoreInterface> data = GameData.GetMoreInterfaceDict ();
		if (data.ContainsKey (id)) {
			return data[id].u == 1;
		}
		return false;
	}

	//! 获取博客上次阅读时间
	public static long GetBlogLastReadTime(){
		JSONObject lst_json = GetBlogLastReadTimeList ();
		if (JSONObject.IsValid (lst_json)) {
			string uid = UserData.GetUserId().ToString();
			if (lst_json.HasField (uid)) {
				return lst_json[uid].l;
			}
		}
		return 0;
	}

	//! 获取博客时间列表
	static JSONObject GetBlogLastReadTimeList(){
		JSONObject lst_json = ConfigUtil.GetField (ConfigType.BLOG_LAST_READ_TIME_LIST);
		return lst_json;
	}

	//! 更新博客阅读时间
	public static void UpdateBlogLastReadTime(){
		JSONObject lst_json = GetBlogLastReadTimeList ();
		if (!JSONObject.IsValid (lst_json)) {
			lst_json = new JSONObject(JSONObject.Type.OBJECT);
		}
		string uid = UserData.GetUserId().ToString();
		long cur_time = TimerManager.GameTime ();
		lst_json.SetField (uid, new JSONObject (cur_time));
		ConfigUtil.ModifyField (ConfigType.BLOG_LAST_READ_TIME_LIST, lst_json);
	}

	//! 获取未读取博客数量
	public static int GetBlogUnReadNum(){
		long last_read_time = GetBlogLastReadTime ();
		JSONObject lst_json = UserData.GetBlogTimeJson ();
		if (JSONObject.IsValid (lst_json) && lst_json.HasField ("timestamp")) {
			int un_read_num = 0;
			for(int i = 0; i < lst_json["timestamp"].list_count; i++){
				if(lst_json["timestamp"][i].l > last_read_time){
					un_read_num ++;
				}
			}
			return un_read_num;
		}
		return 0;
	}

	//! 获取博客最后发布时间
	public static long GetLastBlogTime(){
		long last_time = 0;
		JSONObject lst_json = UserData.GetBlogTimeJson ();
		if (JSONObject.IsValid (lst_json) && lst_json.HasField ("timestamp")) {
			for(int i = 0; i < lst_json["timestamp"].list_count; i++){
				if(lst_json["timestamp"][i].l > last_time){
					last_time = lst_json["timestamp"][i].l;
				}
			}
		}
		return last_time;
	}
}

/// <summary>
/// 序列结构体
/// </summary>
public struct SeqType
{
	/// <summary>
	/// 窗口名称，注意唯一性，是面板的gameobject的名称，由面板数据处进行传入
	/// </summary>
	public string m_window_name;
	
	/// <summary>
	/// 按钮类型，是由mask控件传来的值，针对与new类型的面板
	/// </summary>
	public BUTTON_TYPE m_type;
	
	/// <summary>
	/// 按钮名称，注意唯一性，是按钮的gameobject的名称，由mask进行传入
	/// </summary>
	public Transform m_btn;
	
	/// <summary>
	/// 协议返回码
	/// </summary>
	public int m_return_code;
	
	/// <summary>
	/// 序列成功回调函数
	/// </summary>
	public string m_suc_callback;
	
	/// <summary>
	/// 序列失败回调函数
	/// </summary>
	public string m_fail_callback;
	
	/// <summary>
	/// 序列成功回调参数
	/// </summary>
	public Hashtable m_suc_callback_param;
	
	/// <summary>
	/// 序列失败回调参数
	/// </summary>
	public Hashtable m_fail_callback_param;
	
	/// <summary>
	/// 处罚序列时间
	/// </summary>
	public long m_begin_time;
	
	/// <summary>
	/// 使用协议类型
	/// </summary>
	public NetParam m_param;
	
	/// <summary>
	/// 结构体初始化
	/// </summary>
	public void Init()
	{
		m_suc_callback = string.Empty;
		m_fail_callback = string.Empty;
		m_suc_callback_param = new Hashtable();
		m_fail_callback_param = new Hashtable();
	}
}

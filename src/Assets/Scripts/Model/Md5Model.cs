using System.Collections.Generic;
using UnityEngine;
using System.Data;

public class Md5Detail {
	public string module_name;
	public string m_md5;
	public bool m_need_reload;
}

public class Md5Model {
	public Md5Model() {}

	// module_md5_list
	private static Dictionary<string, Md5Detail> m_module_md5_list = new Dictionary<string, Md5Detail>();

	// last md5 seq
	private static long m_last_md5_seq = -1;

	//! 模块进行数据初始
	public static void Init() {
		m_module_md5_list = new Dictionary<string, Md5Detail>();
		m_last_md5_seq = -1;
	}

	//! 构造Md5List
	public static List<Md5Detail> GetMd5List() {
		List<Md5Detail> md5_list = new List<Md5Detail>();

		// get op json
		JSONObject name_to_md5_json = OpData.GetMd5Json();
		if (!JSONObject.IsValid(name_to_md5_json)) {
			Debug.LogError("the md5 json is invalid");
			return md5_list;
		}

		// parse module md5 json
		BetterList<string> key_list = name_to_md5_json.keys;
		foreach (string module_name in key_list) {
			JSONObject detail_json = name_to_md5_json[module_name];

			Md5Detail md5_detail = new Md5Detail();
			md5_detail.module_name = module_name;
			md5_detail.m_md5 = detail_json[0].str;
			md5_detail.m_need_reload = detail_json[1].l == 1 ? true : false;
			md5_list.Add(md5_detail);
		}
		return md5_list;
	}

	//! 用于打开app时对模块进行初始化和登陆后变更处理
	public static bool IsInitModuleMd5() {
		return !(m_last_md5_seq == -1);
	}

	//! 用于游戏内
	public static string GetModuleMd5(string module_name) {
		// check module exsit
		if (m_module_md5_list.ContainsKey(module_name)) {
			return m_module_md5_list[module_name].m_md5;
		}
		return string.Empty;
	}

	//! 进行模块md5值对比和替换
	public static void InitModuleMd5List() {
		DataTable md5_table = OpData.GetMd5Table();
		if (null == md5_table) {
			Debug.LogError("The Md5 table is null");
			return;
		}

		// get md5_list
		List<Md5Detail> md5_list = GetMd5List();
		for (int i = 0; i < md5_list.Count; ++i) {
			Md5Detail md5_detail = md5_list[i];
			if (m_module_md5_list.ContainsKey(md5_detail.module_name)) {
				m_module_md5_list.Remove(md5_detail.module_name);
			}
			m_module_md5_list.Add(md5_detail.module_name, md5_detail);
		}

		// update last md5 seq
		m_last_md5_seq = md5_table.m_seq_num;
	}

	public static void CheckAndUpdateMd5(ref bool need_reload, ref List<string> need_update_modules) {
		need_reload = false;
		need_update_modules = new List<string>();

		// get md5_table
		DataTable md5_table = OpData.GetMd5Table();
		if (!IsInitModuleMd5()) {
			// init list
			InitModuleMd5List();
			return;
		}

		if (m_last_md5_seq < md5_table.m_seq_num) {
			// get md5_list
			List<Md5Detail> md5_list = GetMd5List();
			for (int i = 0; i < md5_list.Count; ++i) {
				Md5Detail md5_detail = md5_list[i];
				if (m_module_md5_list.ContainsKey(md5_detail.module_name)) {
					Md5Detail cur_md5_detail = m_module_md5_list[md5_detail.module_name];
					if (md5_detail.m_md5 != cur_md5_detail.m_md5) {
						if (md5_detail.m_need_reload) {
							need_reload = true;
							// reset module md5 list
							m_last_md5_seq = -1;
							m_module_md5_list.Clear();
							need_update_modules.Clear();
							return;
						} else {
							m_module_md5_list.Remove(md5_detail.module_name);
							m_module_md5_list.Add(md5_detail.module_name, md5_detail);
							need_update_modules.Add(md5_detail.module_name);
						}
					}
				}
				else {
					if (md5_detail.m_need_reload) {
						need_reload = true;
						// reset module md5 list
						m_last_md5_seq = -1;
						m_module_md5_list.Clear();
						need_update_modules.Clear();
						return;
					} else {
						m_module_md5_list.Remove(md5_detail.module_name);
						m_module_md5_list.Add(md5_detail.module_name, md5_detail);
						need_update_modules.Add(md5_detail.module_name);
					}
				}
			}
			m_last_md5_seq = md5_table.m_seq_num;	
		}
	}

	public static MdNetParam RequestGetData(
		string module_name, 
		string lake_name = "") 
	{
		MdNetParam mnp = new MdNetParam(Const.s_static_url, "getdata", 16, false, false, false, false, false);
		mnp.AddParam("key0", module_name);
		if (module_name == "new_maintain" ) {
			mnp.AddParam("key1", AccountUtil.AccountMail);
		}
		return mnp;
	}
}

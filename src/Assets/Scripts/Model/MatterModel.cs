using UnityEngine;
using System.Collections.Generic;

public class MatterModel
{
	public MatterModel ()
	{
	}
	static bool m_need_reset_crystal_pack_filter = true;
	static bool m_need_reset_crystal_inlay_filter = true;
	////! 根据类型和Id 取得 关卡道具数据【与用户无关】
	public static Matter GetMatterById(int matter_type, int id){
		Matter mw = new Matter ();
		mw.m_id = -1;

		EquipData.Matter sm = new EquipData.Matter();
		if (GetMatterGameJson (matter_type, id, ref sm)) {
			mw = ParseMatter(sm, id, matter_type);
		}
		return mw;
	}

	public  static List<Matter> GetMatterListByType(int matter_type, int type, bool filter_owner = true){
		List<Matter> mw_list = new List<Matter> ();
		Dictionary<int, EquipData.Matter> dict = null;
		switch (matter_type) {
		case MatterType.Matter:
			dict = EquipData.GetMaterialDict();
			break;
		case MatterType.Crystal:
			dict = EquipData.GetCrystalDict();
			break;
		case MatterType.Soul:
			dict = EquipData.GetSoulDict();
			break;
		case MatterType.Parts:
			dict = EquipData.GetPartsDict();
			break;
		}
		if (null != dict) {
			foreach (KeyValuePair<int, EquipData.Matter> kvp in dict) {		
				if (kvp.Value.b[0] == type) {
					Matter mw = ParseMatter(kvp.Value, kvp.Key, matter_type);
					if(mw.m_num > 0 || !filter_owner){
						mw_list.Add(mw);
					}
				}
			}
		}
		mw_list.Sort (SortMatter);
		return mw_list;
	}

	public static List<Matter> FilterMatterList(List<Matter> matter_list, List<FilterItem> fi_list){
		if (null == fi_list || fi_list.Count == 0) {
			return matter_list;
		}
		List<int> buff_id_list = new List<int> ();
		for (int i = 0; i < fi_list.Count; i++) {
			FilterItem fi = fi_list[i];
			if(fi.m_selected){
				buff_id_list.Add(fi_list[i].m_id);
			}
		}
		List<Matter> cmw_list = new List<Matter>();
		for (int i = 0; i < matter_list.Count; i++) {
			List<EquipBuffBrief> ebb_list = matter_list[i].m_ebb_list;
			for (int j = 0; j < ebb_list.Count; j++) {
				if(buff_id_list.Contains(ebb_list[j].m_buff_equip_attr)){
					cmw_list.Add(matter_list[i]);
					break;
				}
			}
		}
		return cmw_list;
	}
	
	public static List<Matter> FilterMatterList(int matter_type, List<int> fi_list){
		List<Matter> matter_list = GetMatterList (matter_type);
		List<Matter> cmw_list = new List<Matter>();
		if (fi_list.Contains (0)) {
			cmw_list = matter_list;
		} else {
			for (int i = 0; i < matter_list.Count; i++) {
				List<EquipBuffBrief> ebb_list = matter_list [i].m_ebb_list;
				for (int j = 0; j < ebb_list.Count; j++) {
					if (fi_list.Contains (ebb_list [j].m_buff_equip_attr)) {
						cmw_list.Add (matter_list [i]);
						break;
					}
				}
			}
		}
		return cmw_list;
	}

	public static List<Matter> GetMatterList(int matter_type){
		List<Matter> mw_list = new List<Matter>();
		JSONObject mw_json = GetMatterUserJson (matter_type);
		if (JSONObject.IsValid (mw_json)) {
			BetterList<string> key_list = mw_json.keys;
			for (int i = 0; i < mw_json.keys_count; i++) {
				string id_str = key_list[i];
				Matter mw = GetMatterById(matter_type, int.Parse(id_str));
				if(mw.m_id != -1){
					mw_list.Add(mw);
				}
			}
		}
		mw_list.Sort (SortMatter);
		return mw_list;
	}

	public static List<Matter> GetCrystalListByType(int crystal_type){
		List<Matter> mw_list = new List<Matter> ();
		List<Matter> sl_list = GetMatterList (MatterType.Crystal);
		for (int i = 0; i < sl_list.Count; i++) {
			if(sl_list[i].m_crystal_type == crystal_type){
				mw_list.Add(sl_list[i]);
			}
		}
		return mw_list;
	}
	
	public static List<Matter> GetMatterList(int matter_type, int series_id){
		List<Matter> mw_list = new List<Matter>();
		JSONObject mw_json = GetMatterUserJson (matter_type);
		if (JSONObject.IsValid (mw_json)) {
			BetterList<string> key_list = mw_json.keys;
			for (int i = 0; i < mw_json.keys_count; i++) {
				string id_str = key_list[i];
				Matter mw = GetMatterById(matter_type, int.Parse(id_str));
				if(mw.m_id != -1 && mw.m_series_id == series_id){
					mw_list.Add(mw);
				}
			}
		}
		mw_list.Sort (SortMatter);
		return mw_list;
	}

	public static List<Matter> GetSoulMatterListByPos(int pos){
		List<Matter> mw_list = new List<Matter>();
		JSONObject mw_json = GetMatterUserJson (MatterType.Soul);
		if (JSONObject.IsValid (mw_json)) {
			BetterList<string> key_list = mw_json.keys;
			for (int i = 0; i < mw_json.keys_count; i++) {
				string id_str = key_list[i];
				int soul_id;
				int.TryParse(id_str, out soul_id);
				Matter mw = GetMatterById(MatterType.Soul, soul_id);
				if(mw.m_pos == pos || pos == 0){
					if(mw.m_id != -1){
						mw_list.Add(mw);
					}
				}
			}
		}
		mw_list.Sort (SortMatter);
		return mw_list;
	}

	public static List<Matter> GetSoulMatterListByPos(int pos, int series_id){
		List<Matter> mw_list = new List<Matter>();
		return mw_list;
	}

	public static List<Matter> GetMatterListBySeries(int matter_type, int series_id){
		List<Matter> mw_list = new List<Matter>();
		JSONObject mw_json = GetMatterUserJson (matter_type);
		if (JSONObject.IsValid (mw_json)) {
			BetterList<string> key_list = mw_json.keys;
			for (int i = 0; i < mw_json.keys_count; i++) {
				string id_str = key_list[i];
				int sd_id;
				int.TryParse(id_str, out sd_id);
				Matter mw = GetMatterById(matter_type, sd_id);
				if(mw.m_id != -1 && mw.m_series_id == series_id){
					mw_list.Add(mw);
				}
			}
		}
		mw_list.Sort (SortMatter);
		return mw_list;
	}

	//! 根据碎片道具的InfoBuffId 获取同系列碎片道具列表
	public static List<Matter> GetPartsMatterListByBuff(int buff_equip_id){
		List<Matter> mw_list = new List<Matter>();
		JSONObject pts_user_json = GetMatterUserJson (MatterType.Parts);
		Dictionary<int, EquipData.Matter>  pts_game_dict = EquipData.GetPartsDict ();
		if (JSONObject.IsValid (pts_user_json) && pts_game_dict.Count > 0) {
			BetterList<string> key_list = pts_user_json.keys;
			for (int i = 0; i < pts_user_json.keys_count; i++) {
				string key_id = key_list[i];
				int parts_id = int.Parse(key_id);
				if(!pts_game_dict.ContainsKey(parts_id)){
					continue;
				}
				foreach (KeyValuePair<int, GameBaseData.Buff> kvp in pts_game_dict[parts_id].buff.dict) {
					if(BuffInfoModel.GetBuffEquipAttributeById(kvp.Key) == buff_equip_id || buff_equip_id == 0){
						Matter mw = GetMatterById(MatterType.Parts, parts_id);
						if(mw.m_id != -1){
							mw_list.Add(mw);
						}
						break;
					}
				}
			}
		}
		mw_list.Sort (SortMatter);
		return mw_list;
	}

	static int SortMatter(Matter mat1, Matter mat2){
		if (mat1.m_type != mat2.m_type) {
			return mat2.m_display_order.CompareTo(mat1.m_display_order);
		} else {
			return mat1.m_level.CompareTo(mat2.m_level);
		}
	}

	public static int GetMatterNumById(int matter_type, int id){
		int num = 0;
		JSONObject matter_json = GetMatterUserJson (matter_type);
		if (JSONObject.IsValid (matter_json) && matter_json.HasField (id.ToString ())) {
			num = (int)matter_json [id.ToString ()].l;
		}
		return num;
	}

	public static int GetMatterNumByType(int matter_type, int type){
		int num = 0;
		for (int i = 1; i <= 6; i++) {
			num += GetMatterNumById(matter_type, EquipmentModel.LevelTypeToId(type, i));
		}
		return num;
	}

	public static Dictionary<int, int> GetCanCombineMatterListByType (int matter_type, int type){
		Dictionary<int, int> cmb_dic = new Dictionary<int, int> ();
		int extra_num = 0;
		for (int i = 1; i <= 6; i++) {
			int now_num = 0;
			int mat_num = GetMatterNumById(matter_type, EquipmentModel.LevelTypeToId(type, i));
			now_num = (mat_num + extra_num) / 4;
			if(extra_num > 0){
				cmb_dic.Add(i, extra_num);
			}
			extra_num = now_num;
		}
		return cmb_dic;
	}

	public static int GetMatterMaxLevelByType(int matter_type, int type){
		int max_level = 0;
		for (int i = 1; i <= 6; i++) {
			int mat_num = GetMatterNumById(matter_type, EquipmentModel.LevelTypeToId (type, i));
			if(mat_num > 0){
				max_level = i;
			}
		}
		return max_level;
	}

	public static Matter GetMaxLevelMatterByType(int matter_type, int type){
		int max_level_id = -1;
		for (int i = 1; i <= 6; i++) {
			int mat_id = EquipmentModel.LevelTypeToId(type, i);
			int mat_num = GetMatterNumById(matter_type, mat_id);
			if (mat_num > 0) {
				max_level_id = mat_id;
			}
		}
		Matter mw = new Matter();
		mw.m_id = -1;
		if (max_level_id != -1) {
			mw = GetMatterById(matter_type, max_level_id);
		}
		return mw;
	}

	//! 根据matter类型和id 获取关卡道具数据（与玩家无关）
	static bool GetMatterGameJson(int matter_type, int id, ref EquipData.Matter data){
		bool ret = false;
		switch (matter_type) {
		case MatterType.Matter:{
			EquipData.Matter sm = new EquipData.Matter();
				if(EquipData.TryMaterialById(id, ref sm)){
					data = sm;
					ret = true;
				}
			}
			break;
		case MatterType.Crystal:{
				EquipData.Matter sm = new EquipData.Matter();
				if(EquipData.TryCrystalById(id, ref sm)){
					data = sm;
					ret = true;
				}
			}
			break;
		case MatterType.Soul:{
				EquipData.Matter sm = new EquipData.Matter();
				if(EquipData.TrySoulById(id, ref sm)){
					data = sm;
					ret = true;
				}
			}				
			break;
		case MatterType.Parts:{
				EquipData.Matter sm = new EquipData.Matter();
				if(EquipData.TryPartsById(id, ref sm)){
					data = sm;
					ret = true;
				}
			}				
			break;
		}

		return ret;
	}

	//! 根据matter_type 获取玩家数据
	static JSONObject GetMatterUserJson(int matter_type){
		JSONObject mu_json;
		switch (matter_type) {
		case MatterType.Matter:
			mu_json = UserData.GetMaterialJson ();
			break;
		case MatterType.Crystal:
			mu_json = UserData.GetCrystalJson ();
			break;
		case MatterType.Soul:
			mu_json = UserData.GetSoulJson ();
			break;
		case MatterType.Parts:
			mu_json = UserData.GetFragmentJson ();
			break;
		default:
			mu_json = null;
			break;
		}
		return mu_json;
	}

	//! 构造Matter
	static Matter ParseMatter(EquipData.Matter data, int id, int matter_type){
		Matter equip = new Matter ();
		equip.m_id = id;
		equip.m_matter_type = matter_type;
		equip.m_name = GetMatterName(matter_type, EquipmentModel.IdToLevelType(id).m_type);
		equip.m_desc = GetMatterDesc(matter_type, EquipmentModel.IdToLevelType(id).m_type);
		equip.m_ebb_list = new List<EquipBuffBrief>();

		equip.m_num = 0;
		JSONObject user_json = GetMatterUserJson (matter_type);
		if (JSONObject.IsValid (user_json) && user_json.HasField (id.ToString ())) {
			equip.m_num = (int)user_json[id.ToString()].l;
		}

		if (null != data.b) {
			equip.m_type = data.b [0];
			equip.m_level = data.b [1];
			equip.m_display_order = data.b[3];
			equip.m_upgrade_id = data.b [4];
			equip.m_crystal_type = 0;
			if (equip.m_matter_type == MatterType.Crystal && data.b.Count > 5) {
				equip.m_crystal_type = data.b [5];
			}
			if(equip.m_matter_type == MatterType.Soul || equip.m_matter_type == MatterType.Parts){
				if(data.b.Count > 5){
					equip.m_series_id = data.b[5];
				}
			}
			if(equip.m_matter_type == MatterType.Soul && data.b.Count > 6){
				equip.m_pos = data.b[6];
			}
		}

		if (null != data.c) {
			equip.m_cost_time = data.c[0];
			equip.m_cost_gold = data.c[1];
		}

		if (null != data.buff.dict) {
			equip.m_ebb_list = EquipmentModel.ParseGameEquipBuffBriefList(data.buff.dict);
		}
		if (!Const.IS_RELEASE) {
			equip.m_name = equip.m_id + "-" + equip.m_name + "-" + equip.m_display_order;
		}

		equip.m_can_combine = CanCombine (equip);
		equip.m_icon_name = GetMatterIcon(matter_type, equip.m_type, equip.m_level);
		equip.m_quality_icon = DataUtil.GetIconName (ICON_TYPE.EQUIPMENT_QUALITY, equip.m_level);
		return equip;
	}

	static bool CanCombine(Matter mat){
		return (mat.m_upgrade_id != -1) && (mat.m_num >= 4);
	}

	public static string GetMatterName(int mat_type, int type){
		string name_str = string.Empty;
		switch (mat_type) {
		case MatterType.Matter:
			name_str = GetMaterialName(type);
			break;
		case MatterType.Crystal:
			name_str = GetCrystalName(type);
			break;
		case MatterType.Parts:
			name_str = GetFragmentName(type);
			break;
		case MatterType.Soul:
			name_str = GetSoulName(type);
			break;
		default:
			name_str = string.Empty;
			break;
		}
		return name_str;
	}

	public static string GetMatterDesc(int mat_type, int type){
		string desc_str = string.Empty;
		switch (mat_type) {
		case MatterType.Matter:
			desc_str = GetMaterialDesc(type);
			break;
		case MatterType.Crystal:
			desc_str = GetCrystalDesc(type);
			break;
		case MatterType.Parts:
			desc_str = GetFragmentDesc(type);
			break;
		case MatterType.Soul:
			desc_str = GetSoulDesc(type);
			break;
		default:
			desc_str = string.Empty;
			break;
		}
		return desc_str;
	}

	public static string GetMaterialName(int type){
		string name = "Material name : " + type + " not exist";
		DocmBaseData.EquipmentMaterial md = new DocmBaseData.EquipmentMaterial ();
		if (DocmData.TryEquipmentMaterialById (type, ref md)) {
			name = md.name;
		}
		return name;
	}

	public static string GetMaterialDesc(int type){
		string desc = "Material desc : " + type + " not exist";
		DocmBaseData.EquipmentMaterial md = new DocmBaseData.EquipmentMaterial ();
		if (DocmData.TryEquipmentMaterialById (type, ref md)) {
			desc = md.desc;
		}
		return desc;
	}

	public static string GetCrystalName(int type){
		string name = "Crystal name : " + type + " not exist";
		DocmBaseData.EquipmentCrystal cd = new DocmBaseData.EquipmentCrystal ();
		if (DocmData.TryEquipmentCrystalById (type, ref cd)) {
			name = cd.name;
		}
		return name;
	}

	public static string GetCrystalDesc(int type){
		string desc = "Crystal desc : " + type + " not exist";
		DocmBaseData.EquipmentCrystal cd = new DocmBaseData.EquipmentCrystal ();
		if (DocmData.TryEquipmentCrystalById (type, ref cd)) {
			desc = cd.desc;
		}
		return desc;
	}

	public static string GetFragmentName(int type){
		string name = "Fragment name : " + type + " not exist";
		DocmBaseData.EquipmentParts ep = new DocmBaseData.EquipmentParts ();
		if (DocmData.TryEquipmentPartsById (type, ref ep)) {
			name = ep.name;
		}
		return name;
	}

	public static string GetFragmentDesc(int type){
		string desc = "Fragment desc : " + type + " not exist";
		DocmBaseData.EquipmentParts ep = new DocmBaseData.EquipmentParts ();
		if (DocmData.TryEquipmentPartsById (type, ref ep)) {
			desc = ep.desc;
		}
		return desc;
	}

	public static string GetSoulName(int type){
		string name = "Soul name : " + type + " not exist";
		DocmBaseData.EquipmentSoul ed = new DocmBaseData.EquipmentSoul ();
		if (DocmData.TryEquipmentSoulById (type, ref ed)) {
			name = ed.name;
		}
		return name;
	}
	
	public static string GetSoulDesc(int type){
		string desc = "Soul desc : " + type + " not exist";
		DocmBaseData.EquipmentSoul ed = new DocmBaseData.EquipmentSoul ();
		if (DocmData.TryEquipmentSoulById (type, ref ed)) {
			desc = ed.desc;
		}
		return desc;
	}

	public static string GetMatterIcon(int mat_type, int type, int level = 0){
		string icon_name;
		switch (mat_type) {
		case MatterType.Matter:
			icon_name = DataUtil.GetIconName(ICON_TYPE.EQUIPMENT_MATERIAL, type);
			break;
		case MatterType.Crystal:
			icon_name = DataUtil.GetCrystalIconName((int)EquipType.Accessories, type, level);
			break;
		case MatterType.Soul:
			icon_name = DataUtil.GetIconName(ICON_TYPE.EQUIPMENT_SOUL, type);
			break;
		case MatterType.Parts:
			icon_name = DataUtil.GetIconName(ICON_TYPE.EQUIPMENT_PARTS, type);
			break;
		default:
			icon_name = string.Empty;
			break;
		}
		return icon_name;
	}

	//! 获取所有可以拆卸前SOUL和符文的道具列表
	public static List<Item> GetRemoveCrystalItem(int level){
		List<Item> item_list = ItemModel.GetItemsByFunction (10033, true, false);
		for (int i = item_list.Count - 1; i >= 0; i--) {
			Item it = item_list[i];
			if(it.m_display_rely_list.Count == 0){
				continue;
			}
			DisplayRely dyr = it.m_display_rely_list[0];
			if(dyr.m_max_num < level || it.m_display_rely_list[0].m_min_num > level){
				item_list.RemoveAt(i);
			}
		}
		return item_list;
	}

	public static bool need_reset_crystal_pack_filter {
		get { return m_need_reset_crystal_pack_filter; }
		set { m_need_reset_crystal_pack_filter = value; }
	}

	public static bool need_reset_crystal_inlay_filter {
		get { return m_need_reset_crystal_inlay_filter; }
		set { m_need_reset_crystal_inlay_filter = value; }
	}
}

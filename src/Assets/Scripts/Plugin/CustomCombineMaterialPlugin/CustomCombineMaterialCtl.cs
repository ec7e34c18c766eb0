/*
 * Feeds the material-combine window and sends the chosen combine to the server. action_open
 * derives the material type from the id and passes that type's matter list and per-level
 * composable counts to the view. On a click, the level is read back from the row name and sent
 * through a synchronous request. On success, ForgeCompose is told the target level and this window
 * closes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CustomCombineMaterialCtl : WindowBaseCtl
{
	/// <summary>
	/// Static, so the last opened id is shared across instances and is the one that
	/// action_combine_btn uses.
	/// </summary>
	private static int m_material_id;

	Dictionary<int, int> m_can_compose_num_dic = new Dictionary<int, int>();

	private IEnumerator action_init(Hashtable hash_param)
	{
		yield return StartCoroutine(base.action_init(hash_param));
		yield break ;
	}

	public override IEnumerator action_open(Hashtable hash_param)
	{
		yield return StartCoroutine(base.action_open(hash_param));
		

		if (hash_param.ContainsKey("material_id") == false)
		{
			yield break ;
		}

		m_material_id = (int)hash_param["material_id"];
		int material_type = EquipmentModel.IdToLevelType(m_material_id).m_type;
		List<Matter> matter_list = MatterModel.GetMatterListByType(MatterType.Matter, material_type, false);
		// The first matter entry is dropped before display; an empty list throws here.
		matter_list.RemoveAt(0);
		m_can_compose_num_dic = MatterModel.GetCanCombineMatterListByType(MatterType.Matter, material_type);
		AddParam(hash_param, "can_compose_num_dic", m_can_compose_num_dic);
		AddParam(hash_param, "matter_list", matter_list);
		RenderView(hash_param);
		yield break ;
	}

	public override IEnumerator action_close(Hashtable hash_param)
	{
		yield return StartCoroutine(base.action_close(hash_param));

		RenderView(hash_param);
		yield break ;
	}

	public IEnumerator action_close_btn(Hashtable hash_param)
	{
		MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_close"), new Hashtable());
		yield break ;
	}

	public IEnumerator action_combine_btn(Hashtable hash_param)
	{
		Transform btn = (Transform)hash_param["button"];
		// The button sits two levels below the row that the view names after the matter level. The
		// dictionary lookup throws if that level has no count.
		int level = int.Parse(Util.GetParamList(btn.parent.parent.name)[0]);
		MdNetParam net_param = EquipmentModel.ComposeMaterialToLv(EquipmentModel.IdToLevelType(m_material_id).m_type, 
			level, m_can_compose_num_dic[level]);
		yield return NetProtocol.SyncRequest(net_param);
		int err_code = NetProtocol.GetErrCode(net_param, true);

		// On any non-zero code, the window stays open and ForgeCompose is not notified.
		if (err_code != 0)
		{
			yield break ;
		}

		Hashtable param = new Hashtable();
		param.Add("target_level", level);
		MsgManager.Broadcast(MsgHelper.Action("ForgeCompose", "action_custom_compose_callback"), param);
		MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_close"), new Hashtable());
		yield break ;
	}
}

/*
 * Controller for the forge scrolls detail window. On open it reads the brief under the key
 * "srolls_brief", recomputes soul requirements for the best chance index, writes the brief back
 * under the same key and renders. The quality button repeats this for an index parsed from the
 * button name. On close it broadcasts any stored callback once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ForgeScrollsDetailCtl : WindowBaseCtl
{
	/// <summary>
	/// Broadcast on close only when non-empty, then cleared, so it fires at most once per close.
	/// </summary>
	private string m_callback = string.Empty;
	private ScrollsEquipBrief m_scrolls_brief;

	private IEnumerator action_init(Hashtable hash_param)
	{
		yield return this.StartCoroutine(base.action_init(hash_param));
	}

	public override IEnumerator action_open(Hashtable hash_param)
	{
		yield return this.StartCoroutine(base.action_open(hash_param));
		// The same key is read and written, so the view receives the processed brief.
		m_scrolls_brief = (ScrollsEquipBrief)hash_param["srolls_brief"];
		EquipmentModel.ProcessSoulRequirementByLv(ref m_scrolls_brief, m_scrolls_brief.m_max_chance_index);
		this.AddParam(hash_param, "srolls_brief", m_scrolls_brief);
		this.RenderView(hash_param);
	}

	public override IEnumerator action_close(Hashtable hash_param)
	{
		yield return this.StartCoroutine(base.action_close(hash_param));
		if (string.IsNullOrEmpty(m_callback) == false)
		{
			MsgManager.Broadcast(m_callback, new Hashtable());
		}
		m_callback = string.Empty;
		this.RenderView(hash_param);
	}

	public IEnumerator action_close_btn(Hashtable hash_param)
	{
		MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_close"), new Hashtable());
		this.RenderView(hash_param);
		yield break;
	}

	public IEnumerator action__d_equip_item_quality_btn(Hashtable hash_param)
	{
		Transform tran = (Transform)hash_param["button"];
		// The first parameter in the button name must parse as an int; otherwise an error is
		// logged and nothing is rendered.
		List<string> param_list = Util.GetParamList(tran.name);
		int select_quality_index = 0;
		if (int.TryParse(param_list[0], out select_quality_index) == false)
		{
			Debug.LogError("param error");
			yield break;
		}
		EquipmentModel.ProcessSoulRequirementByLv(ref m_scrolls_brief, select_quality_index);
		this.AddParam(hash_param, "srolls_brief", m_scrolls_brief);
		this.AddParam(hash_param, "select_quality_index", select_quality_index);
		this.RenderView(hash_param);
	}

	public IEnumerator action_guide_btn(Hashtable hash_param)
	{
		this.RenderView(hash_param);
		yield break;
	}
}

/*
 * Controls the forge filter popup. It keeps its own copy of the filter item list, toggles single
 * items or all of them, and sends the list to the view to draw. When the player confirms, it
 * broadcasts the list to the callback action named by the opener. A select-all flag tracks whether
 * every item is on and is kept in step by the view's has_select_all message.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ForgeFilterCtl : WindowBaseCtl
{
	private int m_buff_func_attr;
	private List<FilterItem> m_fc_list = new List<FilterItem>();
	/// <summary>
	/// Action name supplied by the opener in call_back_action, used by action_filter_btn to deliver
	/// the result.
	/// </summary>
	private string m_callback_func = string.Empty;
	private bool m_is_select_all = true;

	private IEnumerator action_init(Hashtable hash_param)
	{
		yield return base.StartCoroutine(base.action_init(hash_param));
		yield break;
	}

	/// <summary>
	/// Copies fi_list so later toggles change this list rather than the caller's list object, and
	/// swaps the copy into hash_param for rendering.
	/// </summary>
	public override IEnumerator action_open(Hashtable hash_param)
	{
		yield return base.StartCoroutine(base.action_open(hash_param));
		this.m_fc_list.Clear();
		this.m_fc_list.AddRange((List<FilterItem>)hash_param["fi_list"]);
		this.AddParam(hash_param, "fi_list", this.m_fc_list);
		this.m_callback_func = (string)hash_param["call_back_action"];
		this.m_is_select_all = true;
		// Select-all starts true and turns false on the first unselected item. An empty list
		// leaves it true.
		for (int i = 0; i < this.m_fc_list.Count; i++)
		{
			if (!this.m_fc_list[i].m_selected)
			{
				this.m_is_select_all = false;
				break;
			}
		}
		this.RenderView(hash_param);
		yield break;
	}

	public override IEnumerator action_close(Hashtable hash_param)
	{
		yield return base.StartCoroutine(base.action_close(hash_param));
		this.RenderView(hash_param);
		yield break;
	}

	public IEnumerator action_close_btn(Hashtable hash_param)
	{
		MsgManager.Broadcast(MsgHelper.Action(this.m_cur_plugin, "action_close"), new Hashtable());
		yield break;
	}

	public IEnumerator action_filter_page(Hashtable hash_param)
	{
		this.AddParam(hash_param, "fi_list", this.m_fc_list);
		bool re_pos = !hash_param.ContainsKey("re_pos") || (bool)hash_param["re_pos"];
		this.AddParam(hash_param, "re_pos", re_pos);
		this.RenderView(hash_param);
		yield break;
	}

	/// <summary>
	/// The item's index is the first parameter encoded in the button name that ForgeFilterView
	/// gives each row. A name that does not parse logs an error and changes nothing.
	/// </summary>
	public IEnumerator action__d_filter_list_item(Hashtable hash_param)
	{
		Transform tran = (Transform)hash_param["button"];
		List<string> param_list = Util.GetParamList(tran.name);
		int index = 0;
		if (!int.TryParse(param_list[0], out index))
		{
			Debug.LogError("param error");
			yield break;
		}
		FilterItem fi = this.m_fc_list[index];
		// Reads the item, flips it and writes it back, so the change sticks even if FilterItem is
		// a value type. Scrolling is kept with re_pos false.
		fi.m_selected = !fi.m_selected;
		this.m_fc_list[index] = fi;
		this.AddParam(hash_param, "fi_list", this.m_fc_list);
		this.AddParam(hash_param, "re_pos", false);
		this.RenderView(hash_param);
		yield break;
	}

	/// <summary>
	/// Flips the flag and sets every item to it. re_pos is replaced with false so the list does not
	/// jump when the page redraws.
	/// </summary>
	public IEnumerator action_select_all_btn(Hashtable hash_param)
	{
		this.m_is_select_all = !this.m_is_select_all;
		for (int i = 0; i < this.m_fc_list.Count; i++)
		{
			FilterItem fi = this.m_fc_list[i];
			fi.m_selected = this.m_is_select_all;
			this.m_fc_list[i] = fi;
		}
		if (hash_param.ContainsKey("re_pos"))
		{
			hash_param.Remove("re_pos");
		}
		hash_param.Add("re_pos", false);
		MsgManager.Broadcast(MsgHelper.Action(this.m_cur_plugin, "action_filter_page"), hash_param);
		yield break;
	}

	/// <summary>
	/// Sends the current list to the opener's callback action with a title and is_filter set, then
	/// closes the popup.
	/// </summary>
	public IEnumerator action_filter_btn(Hashtable hash_param)
	{
		Hashtable param = new Hashtable();
		param.Add("fi_list", this.m_fc_list);
		param.Add("title_desc", DocmData.GetLabel(49365));
		param.Add("is_filter", true);
		TipModel.AddTips(null);
		MsgManager.Broadcast(this.m_callback_func, param);
		MsgManager.Broadcast(MsgHelper.Action(this.m_cur_plugin, "action_close"), new Hashtable());
		this.RenderView(hash_param);
		yield break;
	}

	/// <summary>
	/// Syncs the flag with what the view last counted, so the next select-all press flips from the
	/// state on screen.
	/// </summary>
	public IEnumerator action_has_select_all(Hashtable hash_param)
	{
		bool has_select_all = (bool)hash_param["has_select_all"];
		this.m_is_select_all = has_select_all;
		yield break;
	}
}

/*
 * Shows a scrolling list of items the player can buy or already owns, with the owned currency
 * amount at the top. view_open reads the item list, the owned amount and an optional re_pos flag,
 * then tells the list how many rows to build. The list calls SetDragonShardItemValue for each row.
 * A button press grays every RestoreGrayColor under the window, hides the button and puts a
 * wait-load object where it was, stored in m_load_list by the current button type. view_reset_btn
 * undoes this when a SeqType for that type arrives, and rows built while a request is pending are
 * grayed too.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DragonShardBuyView : WindowBaseView
{
    /// <summary>
    /// Widget names registered with m_ui_container in view_init; every m_ui_container lookup by
    /// these names depends on them being listed here.
    /// </summary>
    private static string[] needAddWidgetObj = new string[]
	{
		"dragonshard_buy_page",
		"dragonshard_info",
		"dragonshard_list_panel",
		"dragonshard_list_root",
	};

    private UIPlayTween m_play_tween;
    private TabGroup m_page_tab_root = new TabGroup();
    private long m_own;
    private List<Item> m_item_list;
    private InstantianObjList m_dragon_shard_item_list = new InstantianObjList();
    private BUTTON_TYPE m_cur_btn_type;
    /// <summary>
    /// Holds one wait-load object per button type. Dictionary.Add throws on a key that is already
    /// present, so the CleanLoadAnim call for the same key in SetBtnGrayRequest must run before
    /// Add.
    /// </summary>
    private Dictionary<BUTTON_TYPE, GameObject> m_load_list = new Dictionary<BUTTON_TYPE, GameObject>();

    override public void view_init(Hashtable hash_param)
    {
        base.view_init(hash_param);
        m_ui_container.Prepare(needAddWidgetObj);
        m_play_tween = m_trans.GetComponent<UIPlayTween>();
        // Pointing the tween at the window root makes Play(true) and Play(false) animate the whole
        // window on open and close.
        m_play_tween.tweenTarget = m_trans.gameObject;

        m_page_tab_root.AddTab(m_ui_container["dragonshard_buy_page"].transform);

        //initすると自動的に一回呼ばれてしまう為setして対応
        m_dragon_shard_item_list.Init(m_ui_container["dragonshard_list_panel"].transform,
                                      m_ui_container["dragonshard_list_root"].transform,
                                      null, 170.0f, 0.0f, 1, InstantianObjList.ScrollDirection.Vertical, false);
        // Registers SetDragonShardItemValue as the row-fill callback; it receives each row's
        // transform and its index into m_item_list.
        m_dragon_shard_item_list.SetDynamic(SetDragonShardItemValue);
    }
    
    override public IEnumerator view_open(Hashtable hash_param)
    {
        UiUtil.SetClickable(m_trans, true);
        m_ui_container[m_trans].active = true;
        m_play_tween.Play(true);
        // Opening resets the button type and clears leftover wait-load objects, so state from a
        // previous showing does not carry over.
        m_cur_btn_type = BUTTON_TYPE.DRAGON_SHARD_BUY;
        NetParamCtlModel.CleanLoadAnim(m_load_list, BUTTON_TYPE.NONE);
        m_page_tab_root.SetTab(m_ui_container["dragonshard_buy_page"].transform);

        // "item_list" and "own" are required keys. "own" must be boxed as a long, because unboxing
        // an int as long throws InvalidCastException; "re_pos" is optional and defaults to true.
        m_item_list = (List<Item>)hash_param["item_list"];

        bool re_pos = true;
        if(hash_param.ContainsKey("re_pos"))
        {
            re_pos = (bool)hash_param["re_pos"];
        }

        m_own = (long)hash_param["own"];

        m_ui_container["dragonshard_info"]["owner_desc"].text = DocmData.GetEscLabel(11003, Util.LongValueToCommaString(m_own));
        // The row count equals the item count, so an empty list shows no rows.
        m_dragon_shard_item_list.SetLayerMaxIdx(m_item_list.Count, re_pos , false);
        yield break;
    }

    override public IEnumerator view_close(Hashtable hash_param)
    {	
		//モーダルダイアログ用にCollider自体はOffにしない
        BoxCollider max_box_collider = UiUtil.SetClickable(transform, false);
        if (max_box_collider != null)
        {
            max_box_collider.enabled = true;
        }

        // Without a tween the window is hidden immediately instead of animating out.
        if (m_play_tween != null)
        {
            m_play_tween.Play(false);
        }
        else
        {
            m_ui_container[m_trans].active = false;
        }

        // Stops any Invoke calls still scheduled on this component so they cannot fire after
        // close.
        CancelInvoke();
        yield break;
    }
    
    public void view_use_btn(Hashtable hash_param)
    {
        SetBtnGrayRequest(hash_param);
    }

    public void view_buy_use_btn_callback(Hashtable hash_param)
    {
        SetBtnGrayRequest(hash_param);
    }

    private void SetDragonShardItemValue(Transform trans, int idx)
    {
        // Rows whose index is past the end of the item list are left untouched.
        if (idx >= m_item_list.Count)
        {
            return;
        }

        // Prepends the item id, in Util.AddParam form, to the row name so a handler can read the
        // id back from the clicked transform.
        trans.name = Util.AddParam(m_item_list[idx].m_id) + trans.name;
        m_ui_container[trans]["item_name"].text = m_item_list[idx].m_name;
        m_ui_container[trans]["item_icon"].icon = m_item_list[idx].m_icon_name;
        m_ui_container[trans]["item_desc"].text = m_item_list[idx].m_desc;
        m_ui_container[trans]["item_own_desc"].text = DocmData.GetEscLabel(26013, m_item_list[idx].m_own.ToString());

        // An owned count above zero shows the owned status. Zero or less shows the buy status,
        // with the current price from ItemModel.
        if (m_item_list[idx].m_own > 0)
        {
            m_ui_container[trans]["have_item_status"].active = true;
            m_ui_container[trans]["buy_item_status"].active = false;
        }
        else
        {
            m_ui_container[trans]["have_item_status"].active = false;
            m_ui_container[trans]["buy_item_status"].active = true;

            m_ui_container[trans]["buy_item_status"]["need_lb"].text = Util.LongValueToCommaString(ItemModel.GetItemNowPrice(m_item_list[idx].m_id));
        }

        // Matches the row's gray state to any pending request, so rows scrolled into view during a
        // request look like the rest of the window.
        RestoreGrayColor[] grays = trans.GetComponentsInChildren<RestoreGrayColor>();
        SetGrayBtn(grays);
    }

    private void SetGrayBtn(RestoreGrayColor[] grays)
    {
        if (NetParamCtlModel.IsWaitingForReq(m_cur_btn_type))
        {
            foreach (RestoreGrayColor gray in grays)
            {
                gray.SetGray();
            }
        }
        else
        {
            foreach (RestoreGrayColor gray in grays)
            {
                gray.Reset();
            }
        }
    }

    /// <summary>
    /// Restores colors and re-shows the stored button only when the finished request's type equals
    /// m_cur_btn_type. The wait-load object for that type is cleaned up in either case.
    /// </summary>
    private IEnumerator view_reset_btn(Hashtable map)
    {
        SeqType type = ((SeqType)map["type"]);
        if (m_cur_btn_type == type.m_type)
        {
            RestoreGrayColor[] grays = m_trans.GetComponentsInChildren<RestoreGrayColor>();
            foreach (RestoreGrayColor gray in grays)
            {
                gray.Reset();
            }

            if (type.m_btn != null)
            {
                m_ui_container[type.m_btn].active = true;
            }
        }

        NetParamCtlModel.CleanLoadAnim(m_load_list, type.m_type);
        yield break;
    }

    private void SetBtnGrayRequest(Hashtable map)
    {
        // "button" must be a Transform. Its bounds and local position size and place the wait-load
        // object under the button's parent.
        Transform btn = (Transform)map["button"];
        RestoreGrayColor[] grays = m_trans.GetComponentsInChildren<RestoreGrayColor>();
        foreach (RestoreGrayColor gray in grays)
        {
            gray.SetGray();
        }

        Bounds boundary = NGUIMath.CalculateRelativeWidgetBounds(btn);
        m_ui_container[btn].active = false;

        GameObject obj = UiUtil.LoadWaitLoad(m_ui_container[btn].parent, btn.localPosition, boundary);

        NetParamCtlModel.CleanLoadAnim(m_load_list, m_cur_btn_type);
        m_load_list.Add(m_cur_btn_type, obj);
    }

}

/*
 * Renders the hero rename window from the item, current name and first-open flag supplied by the
 * controller. It prefills the name input with the current name and uses a tab group to show one of
 * three button panels. cant_use_status appears while the input equals the current name.
 * use_status, with the owned count, appears when the item is owned. Otherwise buy_use_status shows
 * the current price. OnChangeCallback repeats this choice on every input change. view_init
 * registers the panels and the change handler, so it has to run before view_open.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//改变英雄名字数据展示类
public class HeroChangeNameView : WindowBaseView
{
	UIPlayTween play_tween;
	Item m_item;
    /// <summary>
    /// Set from the open parameters. While it is true, the first touch clears the input, and it is
    /// then reset so later touches keep the typed text.
    /// </summary>
    bool first_open;
    TabGroup m_btn_tab = new TabGroup();
    /// <summary>
    /// The player's existing name, compared with the input text to decide which panel is shown.
    /// </summary>
    string m_name = string.Empty;

	public HeroChangeNameView()
	{
	}
	

	/// <summary>
	/// Widget names that the container prepares in view_init and later looks up by key.
	/// </summary>
	static string[] needAddWidgetObj = new string[]
	{
        "item_info",
        "buy_use_gem",
        "gem_lb",
        "own_num",
        "buy_use_status",
        "use_status",
        "change_name_input",
    };

	public override void view_init(Hashtable map)
	{
        play_tween = m_trans.GetComponent<UIPlayTween>();
		m_ui_container.Prepare(needAddWidgetObj );
        m_btn_tab.AddTab(m_ui_container["buy_use_status"].transform);
        m_btn_tab.AddTab(m_ui_container["use_status"].transform);
        m_btn_tab.AddTab(m_ui_container["cant_use_status"].transform);
        m_ui_container["change_name_input"].inputChange = OnChangeCallback;
    }
    /// <summary>
    /// Clears the displayed text, the input value, the placeholder and the native editor together,
    /// so none of them keeps showing the old name. Only the first touch after opening does this.
    /// </summary>
    void OnTouchCallback()
    {
        if (first_open)
        {//第一次打开设置输入状态
            first_open = false;
            m_ui_container["change_name_input"].text = string.Empty;
            m_ui_container["change_name_input"].input.value = string.Empty;
            m_ui_container["change_name_input"].input.defaultText = string.Empty;
            m_ui_container["change_name_input"].nativeEdit.SetTextNative(string.Empty);
        }
    }
    /// <summary>
    /// Example: the current name is Hero and 2 items are owned. Typing Hero2 selects use_status
    /// with an owned count of 2. Typing Hero again selects cant_use_status. With 0 owned, a changed
    /// name selects buy_use_status with the price.
    /// </summary>
    void OnChangeCallback()
    {
        if (m_name == m_ui_container["change_name_input"].input.value)
        {
            m_btn_tab.SetTab(m_ui_container["cant_use_status"].transform);
        }
        else if (m_item.m_own >0)
        {
            m_btn_tab.SetTab(m_ui_container["use_status"].transform);
            m_ui_container["own_num"].text = DocmData.GetEscLabel(38, m_item.m_own.ToString());
            DataUtil.SetBtnInnerInfo(m_ui_container["item_info"].transform);
        }
        else
        {
            m_btn_tab.SetTab(m_ui_container["buy_use_status"].transform);
            m_ui_container["gem_lb"].text = ItemModel.GetItemNowPrice(m_item.m_id).ToString();
            DataUtil.SetBtnInnerInfo(m_ui_container["buy_use_gem"].transform);
        }
    }
    public override IEnumerator view_open(Hashtable map)
    {
        Util.SetActive(m_trans, true);
        play_tween.Play(true);
        m_item = (Item)map["item"];
        string name = (string)map["name"];
        m_name = name;
        // These are direct casts, so the open parameters must contain item, name and first_open.
        first_open = (bool)map["first_open"];
        m_ui_container["change_name_input"].text = name;
        m_ui_container["change_name_input"].input.value = name;
        m_ui_container["change_name_input"].input.defaultText = name;

        // Repeats OnChangeCallback's choice for the freshly prefilled text, which equals m_name at
        // this point.
        if (m_name == m_ui_container["change_name_input"].input.value)
        {
            m_btn_tab.SetTab(m_ui_container["cant_use_status"].transform);
        }
        else if (m_item.m_own > 0)
        {
            m_btn_tab.SetTab(m_ui_container["use_status"].transform);
            m_ui_container["own_num"].text = DocmData.GetEscLabel(38, m_item.m_own.ToString());
            DataUtil.SetBtnInnerInfo(m_ui_container["item_info"].transform);
        }
        else
        {
            m_btn_tab.SetTab(m_ui_container["buy_use_status"].transform);
            m_ui_container["gem_lb"].text = ItemModel.GetItemNowPrice(m_item.m_id).ToString();
            DataUtil.SetBtnInnerInfo(m_ui_container["buy_use_gem"].transform);
        }
        // Triggers the input's click handling as the window opens.
        m_ui_container["change_name_input"].input.OnClick();
        yield break;
    }
    public override IEnumerator view_close(Hashtable hash_param)
    {
        // Cleared on close so a pending first-touch clear does not carry over.
        first_open = false;
        if (play_tween != null)
        {
            play_tween.Play(false);
        }
        else
        {
            // Without a tween the window root is hidden directly.
            m_ui_container[m_trans].active = false;
        }
        yield break;
    }
}

/*
 * Shows a vertically scrolling list of potion items whose rows are filled on demand. view_init
 * prepares the widgets, sets up the list and registers SetPotionItemValue as the fill callback.
 * view_open stores the item list and sets the row count from it. Each row shows either the owned
 * status with a use button, or the buy status with a buy-and-use button and the price. Closing
 * plays the tween backward, or hides the window outright when there is no tween.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// The potions a captured dragon can take: each item with its name, icon and text, a use button
// when owned, else a buy-and-use button with the price.
public class DragonSuicidePotionListView : WindowBaseView
{
    /// <summary>
    /// The container must prepare these widget names before view_init can look them up.
    /// </summary>
    private static string[] needAddWidgetObj = new string[]
    {
        "potion_list_panel",
        "potion_list_root",
    };

    private UIPlayTween m_play_tween;
    /// <summary>
    /// view_open replaces this list, and the fill callback reads it by row index.
    /// </summary>
    private List<Item> m_item_list = new List<Item>();
    private InstantianObjList m_potion_list = new InstantianObjList();

    public override void view_init(Hashtable hash_param)
    {
        m_ui_container.Prepare(needAddWidgetObj);
        m_play_tween = m_trans.GetComponent<UIPlayTween>();

        // Rows are 170 units apart, one per line, and the list scrolls vertically.
        m_potion_list.Init(m_ui_container["potion_list_panel"].transform,
                           m_ui_container["potion_list_root"].transform,
                           null, 170.0f, 0.0f, 1, InstantianObjList.ScrollDirection.Vertical, false);
        m_potion_list.SetDynamic(SetPotionItemValue);
    }

    public override IEnumerator view_open(Hashtable hash_param)
    {
        m_ui_container[m_trans].active = true;
        if (m_play_tween != null)
        {
            m_play_tween.Play(true);
        }

        m_item_list = (List<Item>)hash_param["item_list"];
        // The row count follows the item count. Each row's content is then set through
        // SetPotionItemValue by its index.
        m_potion_list.SetLayerMaxIdx(m_item_list.Count);
        yield break;
    }

    public override IEnumerator view_close(Hashtable hash_param)
    {
        if (m_play_tween != null)
        {
            m_play_tween.Play(false);
        }
        else
        {
            m_ui_container[m_trans].active = false;
        }
        yield break;
    }

    // the item's id is in its name, three levels above its buttons (status/btn_root/button)
    private void SetPotionItemValue(Transform trans, int idx)
    {
        // An index at or past the current item count leaves the row untouched.
        if (idx >= m_item_list.Count)
        {
            return;
        }

        Item item = m_item_list[idx];
        // Any old id prefix is stripped first, so a reused row carries only its current item's id.
        // For item id 12 the name becomes "[12]" followed by the base name.
        trans.name = Util.AddParam(item.m_id) + Util.GetNameWithoutParam(trans.name);
        m_ui_container[trans]["item_name"].text = item.m_name;
        m_ui_container[trans]["item_icon"].icon = item.m_icon_name;
        m_ui_container[trans]["item_desc"].text = item.m_desc;

        // Exactly one of the two status blocks is shown. Owned items get the use button; the
        // others get the buy-and-use button with the item's price.
        if (item.m_own > 0)
        {
            m_ui_container[trans]["have_item_status"].active = true;
            m_ui_container[trans]["buy_item_status"].active = false;
            m_ui_container[trans]["have_item_status"]["btn_root"]["use_item_btn"].active = true;
        }
        else
        {
            m_ui_container[trans]["have_item_status"].active = false;
            m_ui_container[trans]["buy_item_status"].active = true;
            m_ui_container[trans]["buy_item_status"]["btn_root"]["buy_use_item_btn"].active = true;
            m_ui_container[trans]["buy_item_status"]["btn_root"]["need_lb"].text = Util.LongValueToCommaString(item.m_price);
        }
    }
}

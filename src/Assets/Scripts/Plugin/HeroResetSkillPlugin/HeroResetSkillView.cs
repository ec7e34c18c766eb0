/*
 * Shows the skill reset window with one of two panels. If the passed item is owned, the panel
 * shows the owned count. Otherwise the gem button shows the item's current price. view_init
 * registers both panels in a tab group so that SetTab switches between them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//重置英雄职业数据展示类
public class HeroResetSkillView : WindowBaseView
{
    UIPlayTween play_tween;
    Item m_item;
    TabGroup m_btn_tab = new TabGroup();

	public HeroResetSkillView()
	{
	}
	

	static string[] needAddWidgetObj = new string[]
	{
        "gem_root",
        "gem_lb",
        "item_info",
        "own_num",
        "HeroResetSkill_have_item",
        "HeroResetSkill_no_item",
    };

	public override void view_init(Hashtable map)
	{
        play_tween = m_trans.GetComponent<UIPlayTween>();
		m_ui_container.Prepare(needAddWidgetObj );
        m_btn_tab.AddTab(m_ui_container["HeroResetSkill_have_item"].transform);
        m_btn_tab.AddTab(m_ui_container["HeroResetSkill_no_item"].transform);
    }
	
	public override IEnumerator view_open(Hashtable map)
	{
        Util.SetActive(m_trans, true);
        play_tween.Play(true);
        m_item = (Item)map["item"];
        if(m_item.m_own > 0)
        {
            m_btn_tab.SetTab(m_ui_container["HeroResetSkill_have_item"].transform);
            // The n0 format adds thousands separators and drops decimals, so 1234 shows as 1,234.
            m_ui_container["own_num"].text = DocmData.GetEscLabel(38, m_item.m_own.ToString("n0"));
            DataUtil.SetBtnInnerInfo(m_ui_container["item_info"].transform);
        }
        else
        {
            m_btn_tab.SetTab(m_ui_container["HeroResetSkill_no_item"].transform);
            m_ui_container["gem_lb"].text = ItemModel.GetItemNowPrice(m_item.m_id).ToString("n0");
            DataUtil.SetBtnInnerInfo(m_ui_container["gem_root"].transform);
        }
        yield break;
    }


    public override IEnumerator view_close(Hashtable hash_param)
    {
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

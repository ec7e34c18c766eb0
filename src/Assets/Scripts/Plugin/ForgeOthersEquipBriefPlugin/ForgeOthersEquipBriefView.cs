/*
 * Renders the equipment brief window as one tab page. view_init registers the page in a tab group.
 * view_open plays the open tween and, when the page state matches, fills the title, description,
 * icon and quality icon from the "dragon_svr_equip" entry. view_close plays the tween backwards
 * and cancels every pending Invoke on this component.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ForgeOthersEquipBriefView : WindowBaseView
{
    private UIPlayTween m_play_tween;

    //他人装备详情页
    TabGroup m_forge_others_equip_brief_tab_group = new TabGroup();

    static string[] needAddWidgetObj = new string[] { "others_equip_brief_page", "equip_info_root" };

    public override void view_init(Hashtable hash_param)
    {
        base.view_init(hash_param);
        m_ui_container.Prepare(needAddWidgetObj);

        m_play_tween = m_trans.GetComponent<UIPlayTween>();
        m_play_tween.tweenTarget = m_trans.gameObject;

        //the other equip brief page
        m_forge_others_equip_brief_tab_group.AddTab(m_ui_container["others_equip_brief_page"].transform);
    }

    public override IEnumerator view_open(Hashtable hash_param)
    {
        UiUtil.SetClickable(m_trans, true);
        m_ui_container[m_trans].active = true;
        m_play_tween.Play(true);

        // The page state is a fixed local and is not read from the table.
        int page_state = 0;
        switch (page_state)
        {
            case PageState.OTHERS_EQUIP_BRIEF_PAGE:
                SetOthersEquipBriefPage(hash_param);
                break;
        }

        yield break;
    }

    public override IEnumerator view_close(Hashtable hash_param)
    {
        BoxCollider max_box_collider = UiUtil.SetClickable(transform, false);
        if (max_box_collider != null)
        {
            max_box_collider.enabled = true;
        }

        if (m_play_tween != null)
        {
            m_play_tween.Play(false);
        }
        else
        {
            m_ui_container[m_trans].active = false;
        }

        // With no argument, CancelInvoke stops every Invoke and InvokeRepeating on this behaviour,
        // including the page update repeat.
        CancelInvoke();
        yield break;
    }

    //设置他人装备详情页
    void SetOthersEquipBriefPage(Hashtable hash_param)
    {
        CancelInvoke("UpdateOthersEquipBriefPage");
        m_forge_others_equip_brief_tab_group.SetTab("others_equip_brief_page");

        SetBaseInfoRoot(hash_param);

    }

    void UpdateOthersEquipBriefPage()
    {
        // The repeat cancels itself once the brief page is inactive; it does nothing else.
        if (m_ui_container["others_equip_brief_page"].active == false)
        {
            CancelInvoke("UpdateOthersEquipBriefPage");
            return;
        }

    }

    public void view_close_btn(Hashtable hash_param)
    {

    }

    void SetBaseInfoRoot(Hashtable hash_param)
    {
        // The name and description come from the equipment's basic data, while the quality icon
        // uses the level on hse itself.
        HeroSvrEquipment hse = (HeroSvrEquipment)hash_param["dragon_svr_equip"];
        m_ui_container["others_equip_brief_page"]["equip_title_desc"].text = hse.m_ge.m_basic.m_name;
        m_ui_container["base_info_root"]["desc"].text = hse.m_ge.m_basic.m_desc;

        SetEquipInfoRoot(hse);
    }

    void SetEquipInfoRoot(HeroSvrEquipment hse)
    {
        m_ui_container["equip_info_root"]["icon"].icon = hse.m_ge.m_basic.m_icon_name;
        m_ui_container["equip_info_root"]["quality_icon"].icon = DataUtil.GetIconName(ICON_TYPE.EQUIPMENT_QUALITY, hse.m_level);
    }
}

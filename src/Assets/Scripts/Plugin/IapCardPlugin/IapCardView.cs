/*
 * Shows the collectable card window. view_open makes the root visible and tweens it in, then
 * SetCombinePage reads the IapCardInfo from hash_param["card_info"]. From that it fills the title,
 * the remaining-day text and a reward layout picked by how many rewards the card has. The reward
 * at index 0 goes into a shared centre slot and the rest go into numbered slots inside the chosen
 * status tab. PlayCollectEffect later reads those same slots in the same order. view_collect_btn
 * sends the collect request and, only on success, plays the effect and broadcasts the close
 * action.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class IapCardView : WindowBaseView
{
    private UIPlayTween m_play_tween;
    private TabGroup m_iap_card_window_tab_group = new TabGroup();
    private TabGroup m_reward_status_tab_group = new TabGroup();
    private IapCardInfo m_card_info = default(IapCardInfo);
    /// <summary>
    /// Widget names that Prepare registers before lookup. There is one status tab per supported
    /// reward count, and SetRewardStatusRoot selects among them.
    /// </summary>
    private static string[] needAddWidgetObj = new string[]{
        "combine_page",
        "reward_status_tab_group",
        "[5]rewards_tab_status",
        "[6]rewards_tab_status",
        "[7]rewards_tab_status",
        "[8]rewards_tab_status",
        "[9]rewards_tab_status",
        "[10]rewards_tab_status",
    };

    public override void view_init(Hashtable hash_param)
    {
        base.view_init(hash_param);
        // The extra names must be registered before any of them is looked up below.
        m_ui_container.Prepare(needAddWidgetObj);

        m_play_tween = m_trans.GetComponent<UIPlayTween>();
        // The same tween opens the window with Play(true) and closes it with Play(false).
        m_play_tween.tweenTarget = m_trans.gameObject;


        m_iap_card_window_tab_group.AddTab(m_ui_container["combine_page"].transform);

        // Six tabs are added here, and SetTab later decides which reward layout is visible.
        m_reward_status_tab_group.AddTab(m_ui_container["reward_status_tab_group"]["[5]rewards_tab_status"].transform);
        m_reward_status_tab_group.AddTab(m_ui_container["reward_status_tab_group"]["[6]rewards_tab_status"].transform);
        m_reward_status_tab_group.AddTab(m_ui_container["reward_status_tab_group"]["[7]rewards_tab_status"].transform);
        m_reward_status_tab_group.AddTab(m_ui_container["reward_status_tab_group"]["[8]rewards_tab_status"].transform);
        m_reward_status_tab_group.AddTab(m_ui_container["reward_status_tab_group"]["[9]rewards_tab_status"].transform);
        m_reward_status_tab_group.AddTab(m_ui_container["reward_status_tab_group"]["[10]rewards_tab_status"].transform);
    }

    public override IEnumerator view_open(Hashtable hash_param)
    {
        UiUtil.SetClickable(m_trans, true);
        m_ui_container[m_trans].active = true;
        m_play_tween.Play(true);

        // page_state is fixed at 0, so the combine page is the page set up on open.
        int page_state = 0;
        switch (page_state)
        {
            case 0:
                {
                    SetCombinePage(hash_param);
                    break;
                }
        }

        yield break;
    }

    public override IEnumerator view_close(Hashtable hash_param)
    {
        // Makes the window unclickable while it closes, then re-enables the collider that
        // SetClickable returns.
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
            // Without a tween, the root is hidden directly.
            m_ui_container[m_trans].active = false;
        }

        // Stops the repeating UpdateCombinePage along with any other pending Invoke on this view.
        CancelInvoke();
        yield break;
    }

    private void SetCombinePage(Hashtable hash_param)
    {
        // Cancelling first keeps a reopen from stacking a second repeating tick.
        CancelInvoke("UpdateCombinePage");
        m_iap_card_window_tab_group.SetTab("combine_page");
        // m_card_info must be set here, before the title and reward helpers run, because both read
        // it.
        m_card_info = (IapCardInfo)hash_param["card_info"];

        SetTitleInfoRoot(hash_param);
        SetRewardStatusRoot(hash_param);
        m_ui_container["info_root"]["reward_icon"].icon = DataUtil.GetIconName(ICON_TYPE.ICON_BG, (int)ICON_BG_ID.IAP_CARD_WINDOW_BG);
        // Label 37032 receives the whole days that SecToDayTime returns for the seconds until
        // m_end_time, plus one.
        m_ui_container["bottom_root"]["remain_day_desc"].text = DocmData.GetEscLabel(37032,
                                                                            (Util.SecToDayTime(m_card_info.m_end_time - TimerManager.GameTime()) + 1).ToString());
        // Ticks once a second, starting after one second, until the combine page is hidden.
        InvokeRepeating("UpdateCombinePage", 1f, 1f);
    }

    private void UpdateCombinePage()
    {
        // Stops the repeating tick once the combine page is no longer active.
        if (!m_ui_container["combine_page"].active)
        {
            CancelInvoke("UpdateCombinePage");
            return;
        }
    }

    private void SetTitleInfoRoot(Hashtable hash_param)
    {
        // Card type 1 fills label 37031 with 7, and any other type fills it with 30.
        m_ui_container["title_info_root"]["info_desc"].text = DocmData.GetEscLabel(37031,
            m_card_info.m_type == 1 ? 7.ToString() : 30.ToString());
        m_ui_container["title_info_root"]["line_icon"].icon = DataUtil.GetIconName(ICON_TYPE.ICON_BG, (int)ICON_BG_ID.IAP_CARD_RIBBON);
    }

    private void SetRewardStatusRoot(Hashtable hash_param)
    {
        int reward_num = m_card_info.m_reward_list.Count;
        // Only 6 to 11 rewards have a matching status tab. Any other count broadcasts close
        // instead of rendering.
        if (reward_num < 6 || reward_num > 11)
        {
            MsgManager.Broadcast(MsgHelper.Action("IapCard", "action_close"), hash_param);
            return;
        }

        // The tab is picked from reward_num - 1. For example, 6 rewards select the tab named with
        // 5, the first one registered in view_init.
        Transform reward_status_transform = m_ui_container[Util.AddParam(reward_num - 1) + "rewards_tab_status"].transform;
        m_reward_status_tab_group.SetTab(reward_status_transform);

        for (int i = 0; i < reward_num; i++)
        {
            Transform rewards_item_transform = null;

            // Index 0 uses the centre slot and shows a bare number. Indexes 1 and up use the child
            // named "<i>_item" in the chosen tab, which is loaded from the item prefab and
            // formatted with label 107. For example, 8 rewards fill the centre slot plus 1_item
            // through 7_item.
            if (i != 0)
            {
                rewards_item_transform = m_ui_container[reward_status_transform][string.Empty + i + "_item"].transform;
                UiUtil.LoadIapCardItemPrefab(rewards_item_transform);
                m_ui_container[rewards_item_transform]["reward_num"].text = DocmData.GetEscLabel(107, m_card_info.m_reward_list[i].m_num.ToString());
            }
            else
            {
                rewards_item_transform = m_ui_container["center_reward_item"].transform;
                m_ui_container[rewards_item_transform]["reward_num"].text = m_card_info.m_reward_list[i].m_num.ToString();

            }
            // On both paths the reward data goes to the slot's "reward_img" widget.
            m_ui_container[rewards_item_transform]["reward_img"].reward = m_card_info.m_reward_list[i];
        }
    }

    public void view_close_btn(Hashtable hash_param)
    {

    }

    public IEnumerator view_collect_btn(Hashtable hash_param)
    {
        // Waits for the request to finish. With any error code other than ErrSucceed, the window
        // stays open and no effect plays.
        MdNetParam mdnp = PlayerModel.RequestCollectIapCard();
        yield return StartCoroutine(NetProtocol.SyncRequest(mdnp));
        int err_code = NetProtocol.GetErrCode(mdnp, true);
        if (err_code == (int)enErrorCode.ErrSucceed)
        {
            PlayCollectEffect();
            // The effect reads slot positions before the close is broadcast.
            MsgManager.Broadcast(MsgHelper.Action("IapCard", "action_close"), null);
        }
        yield break;
    }

    private void PlayCollectEffect()
    {
        // Uses the same tab selection as SetRewardStatusRoot, so the positions line up with the
        // rendered slots.
        Transform reward_status_transform = m_ui_container[Util.AddParam(m_card_info.m_reward_list.Count - 1) + "rewards_tab_status"].transform;
        List<Vector3> reward_list_position = new List<Vector3>();

        Transform center_reward_item = m_ui_container["center_reward_item"].transform;
        // Positions are converted to screen space through the UI camera. Index 0 is the centre
        // slot, matching m_reward_list[0].
        Vector3 center_reward_item_screen_position = UICameraManeger.GetInstance().GetUICamera().WorldToScreenPoint(center_reward_item.position);
        reward_list_position.Add(center_reward_item_screen_position);

        for (int i = 1; i < m_card_info.m_reward_list.Count; i++)
        {
            Transform reward_item = m_ui_container[reward_status_transform][string.Empty + i + "_item"].transform;
            Vector3 reward_item_screen_position = UICameraManeger.GetInstance().GetUICamera().WorldToScreenPoint(reward_item.position);
            reward_list_position.Add(reward_item_screen_position);
        }

        // The screen positions and m_reward_list go in together, matched index for index. The
        // resulting parameters are broadcast under the key "collect_effect_parma".
        CollectEffectParam collect_effect_param = EffectModel.GetSimpleCollectParam(reward_list_position, m_card_info.m_reward_list);
        Hashtable ht = new Hashtable();
        ht.Add("collect_effect_parma", collect_effect_param);
        MsgManager.Broadcast(MsgHelper.Action("Effect", "action_collect_reward_list_effect"), ht);
    }
}

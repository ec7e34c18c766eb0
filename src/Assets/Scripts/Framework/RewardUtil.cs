using UnityEngine;

// Shows a reward on a window's object.
public class RewardUtil
{
    // the reward's icon (an equipment shows its equipment icon); show: the object is shown;
    // is_async: the texture may come later
    public static void SetReward(Transform trans, Reward reward, bool is_async = true, bool is_equip = false, bool show = true)
    {
        string icon_name = is_equip ? DataUtil.GetIconName(ICON_TYPE.EQUIPMENT, reward.m_id) : reward.m_icon_name;
        IconCtrl.LoadIcon(trans, icon_name, is_async);
        if (show)
            trans.gameObject.SetActive(true);
    }
}

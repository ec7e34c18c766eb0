using System.Collections.Generic;
using UnityEngine;

// Helpers that turn the game's data into what the windows show.
public class DataUtil
{
    // rewards: [{"type": t, "id": id, "num": n}, ...], named from doc_rewards ("type_id")
    public static List<Reward> ParseRewardList(JSONObject json)
    {
        List<Reward> reward_list = new List<Reward>();
        if (!JSONObject.IsValid(json))
            return reward_list;
        for (int i = 0; i < json.list_count; i++)
        {
            JSONObject item = json[i];
            Reward reward = new Reward();
            reward.m_type = item["type"].i;
            reward.m_id = item["id"].i;
            reward.m_num = item["num"].l;
            reward.m_name = DocmData.GetRewardName(reward.m_type, reward.m_id);
            reward.m_icon_name = GetIconName(ICON_TYPE.REWARD, reward.m_id);
            reward_list.Add(reward);
        }
        return reward_list;
    }

    // an icon's sprite name: its kind and id ("icon_more_3")
    public static string GetIconName(int type, int id)
    {
        string kind = System.Enum.IsDefined(typeof(ICON_TYPE), type) ? ((ICON_TYPE)type).ToString().ToLower() : "icon" + type;
        return kind + "_" + id;
    }

    public static string GetIconName(ICON_TYPE type, int id)
    {
        return GetIconName((int)type, id);
    }

    // lays a button's inner info (icon, label, ...) out in a row centred on the button,
    // each part as wide as its widget
    public static void SetBtnInnerInfo(Transform info)
    {
        float total = 0f;
        for (int i = 0; i < info.childCount; i++)
        {
            if (info.GetChild(i).gameObject.activeSelf)
                total += Width(info.GetChild(i));
        }
        float x = -total / 2f;
        for (int i = 0; i < info.childCount; i++)
        {
            Transform part = info.GetChild(i);
            if (!part.gameObject.activeSelf)
                continue;
            float width = Width(part);
            part.localPosition = new Vector3(x + width / 2f, part.localPosition.y, part.localPosition.z);
            x += width;
        }
    }

    private static float Width(Transform trans)
    {
        UIWidget widget = trans.gameObject.GetComponents<UIWidget>().Length > 0 ? trans.gameObject.GetComponents<UIWidget>()[0] : null;
        return widget == null ? 0f : widget.width;
    }

    // an action whose time left is within this many seconds is finished for free
    public static int GetFreeInstantTime()
    {
        return GameData.GetBasicFactor((int)GAME_BASIC_FACTOR.FREE_INSTANT_TIME);
    }

    // a spending of at least this many gems is confirmed by the player first
    public static int GetConsumeRemind()
    {
        return GameData.GetBasicFactor((int)GAME_BASIC_FACTOR.CONSUME_GEM_REMIND);
    }

    // the gems that finish a time at once: one gem a started MAX_INSTANT_GEM seconds
    public static int TimeToGem(int time)
    {
        int sec_per_gem = GameData.GetBasicFactor((int)GAME_BASIC_FACTOR.MAX_INSTANT_GEM);
        if (time <= 0 || sec_per_gem <= 0)
            return 0;
        return (time + sec_per_gem - 1) / sec_per_gem;
    }
}

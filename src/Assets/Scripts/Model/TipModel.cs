using System.Collections;
using System.Collections.Generic;

// The short tips shown at the top of the screen (the Tip window).
public class TipModel
{
    // how long a tip stays up, in seconds
    private const float TIP_STAY_TIME = 3f;

    // the content types whose tips are held back, and the tips held: {type: [content, ...]}
    private static List<int> s_delay_type_list = new List<int>();
    private static Dictionary<int, List<string>> s_delay_tips_dic = new Dictionary<int, List<string>>();

    // shows a tip of a content type, or holds it while that type is held
    public static void AddTips(string content, int content_type)
    {
        if (string.IsNullOrEmpty(content))
            return;
        if (!s_delay_type_list.Contains(content_type))
        {
            AddTips(content);
            return;
        }
        if (!s_delay_tips_dic.ContainsKey(content_type))
            s_delay_tips_dic.Add(content_type, new List<string>());
        s_delay_tips_dic[content_type].Add(content);
    }

    // holds the tips of this content type (while an animation plays) until it is deleted
    public static void AddDelayTipsContentType(int content_type)
    {
        if (!s_delay_type_list.Contains(content_type))
            s_delay_type_list.Add(content_type);
    }

    // stops holding the tips of this content type, and shows those held
    public static void DeleteDelayTipsContentType(int content_type)
    {
        s_delay_type_list.Remove(content_type);
        List<string> tips_list;
        if (!s_delay_tips_dic.TryGetValue(content_type, out tips_list))
            return;
        s_delay_tips_dic.Remove(content_type);
        foreach (string content in tips_list)
            AddTips(content);
    }

    // shows a tip with this text; no text, no tip
    public static void AddTips(string content)
    {
        if (string.IsNullOrEmpty(content))
            return;
        TipDetail tip_detail = new TipDetail();
        tip_detail.m_content = content;
        tip_detail.m_stay_time = TIP_STAY_TIME;
        Hashtable param = new Hashtable();
        param.Add("tip_detail", tip_detail);
        MsgManager.Broadcast(MsgHelper.Action("Tip", "action_open"), param);
    }
}

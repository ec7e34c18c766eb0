using System.Collections;

// The short tips shown at the top of the screen (the Tip window).
public class TipModel
{
    // how long a tip stays up, in seconds
    private const float TIP_STAY_TIME = 3f;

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

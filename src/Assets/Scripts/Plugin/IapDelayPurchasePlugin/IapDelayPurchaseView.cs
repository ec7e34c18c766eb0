using System.Collections;

// Tells the player the gems of a purchase that the store delivers later.
public class IapDelayPurchaseView : WindowBaseView
{
    public override IEnumerator view_open(Hashtable hash_param)
    {
        m_trans.gameObject.SetActive(true);
        // Without "gem" the label keeps whatever it showed before.
        if (hash_param.ContainsKey("gem"))
            m_ui_container["gem_lb"].text = hash_param["gem"].ToString();
        yield break;
    }
}

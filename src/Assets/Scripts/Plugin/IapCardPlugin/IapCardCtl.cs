/*
 * Controller for the card reward window. Opening renders the view only when the player's card info
 * has m_can_collect set, and it passes that info on under "card_info". The close button
 * rebroadcasts the IapCard close action. Close and collect hand their parameters to RenderView.
 */
using System.Collections;

public class IapCardCtl : WindowBaseCtl
{
    private IEnumerator action_init(Hashtable hash_param)
    {
        yield return StartCoroutine(base.action_init(hash_param));
        
        yield break;
    }

    public override IEnumerator action_open(Hashtable hash_param)
    {
        yield return StartCoroutine(base.action_open(hash_param));
        IapCardInfo card_info = PlayerModel.GetIapCardInfo();

        if (card_info.m_can_collect)
        {
            AddParam(hash_param, "card_info", card_info);
            RenderView(hash_param);
        }
        yield break;
    }

    public override IEnumerator action_close(Hashtable hash_param)
    {
        yield return StartCoroutine(base.action_close(hash_param));
        RenderView(hash_param);
        yield break;
    }

    public IEnumerator action_close_btn(Hashtable hash_param)
    {
        MsgManager.Broadcast(MsgHelper.Action("IapCard", "action_close"), hash_param);
        yield break;
    }

    public IEnumerator action_collect_btn(Hashtable hash_param)
    {
        RenderView(hash_param);
        yield break;
    }
}

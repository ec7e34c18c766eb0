using System.Collections;
using System.Collections.Generic;

// The forge building's main page: the equipment being forged (the player's EQUIP_FORGE action)
// and the number of scrolls the player owns.
public class ForgeCtl : BuildingBaseCtl
{
    public override IEnumerator action_open(Hashtable hash_param)
    {
        yield return StartCoroutine(base.action_open(hash_param));
        AddForgeMainPageParam(hash_param);
        RenderView(hash_param);
    }

    public override IEnumerator action_close(Hashtable hash_param)
    {
        yield return StartCoroutine(base.action_close(hash_param));
        RenderView(hash_param);
    }

    // also sent by the forge's other windows when what the page shows has changed
    public IEnumerator action_forge_main_page(Hashtable hash_param)
    {
        AddForgeMainPageParam(hash_param);
        RenderView(hash_param);
        yield break;
    }

    public IEnumerator action_back_btn(Hashtable hash_param)
    {
        MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_close"), new Hashtable());
        RenderView(hash_param);
        yield break;
    }

    private void AddForgeMainPageParam(Hashtable hash_param)
    {
        List<ActionDetail> forging_list = ActionModel.GetActionDetailList((int)Const.ACTION_ENUM.EQUIP_FORGE, 0);
        AddParam(hash_param, "is_forging", forging_list.Count > 0);
        AddParam(hash_param, "forging_action", forging_list.Count > 0 ? forging_list[0] : new ActionDetail());
        AddParam(hash_param, "scrolls_num", EquipmentModel.GetForgeSrollsNum());
    }
}

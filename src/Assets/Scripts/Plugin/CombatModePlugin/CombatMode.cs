/*
 * Two small combat-mode windows: one renames a plan and one lists buffs. Each controller registers
 * in Init so that every player update from the server reruns action_check_need_close, which closes
 * the window once DragonModel.CanOperateDragon is false. On open, a controller reads its
 * parameters, adds them to the hash with AddParam and calls RenderView. The matching view's
 * view_open then fills the widgets. Closing plays the view's tween backwards, or deactivates the
 * view when it has no tween.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// CombatModeChangeName.
/// </summary>

public class CombatModeChangeNameCtl : WindowBaseCtl
{
    /// <summary>
    /// Links the data layer's player-update message to this window's action_check_need_close, so
    /// every server player update rechecks whether the window may stay open.
    /// </summary>
    public static void Init()
    {
        MsgManager.AddListener(MsgHelper.Action("data", "action_svr_player_update"), MsgHelper.Action("CombatModeChangeName", "action_check_need_close"), false);
    }

    /// <summary>
    /// Expects an int "plan_id" and a string "plan_name"; the casts throw if either is missing or
    /// of another type. The optional "callback" and "callback_param" entries are stored and
    /// broadcast when the window closes.
    /// </summary>
    public override IEnumerator action_open(Hashtable hash_param)
    {
        yield return StartCoroutine(base.action_open(hash_param));
        if (gameObject.activeSelf == false)
        {
            gameObject.SetActive(true);
        }
        // Both static fields are reset before reading, so a callback left from an earlier opening
        // is not fired when this opening passes none.
        action_name = string.Empty;
        action_hash = null;
        if (hash_param.Contains("callback"))
        {
            action_name = (string)hash_param["callback"];
        }
        if (hash_param.Contains("callback_param"))
        {
            action_hash = (Hashtable)hash_param["callback_param"];
        }

		m_plan_id = (int)hash_param["plan_id"];
        string plan_name = (string)hash_param["plan_name"];
        m_plan_name = plan_name;
        // The current plan name reaches the view as "name", where it prefills the input field.
        AddParam(hash_param, "name", plan_name);

        RenderView(hash_param);
        yield break;
    }

    public override IEnumerator action_close(Hashtable hash_param)
    {
        // The callback fires only when one was given and the dragon can still be operated; a
        // missing "callback_param" is replaced by an empty Hashtable rather than null.
        if (action_name != string.Empty && DragonModel.CanOperateDragon())
        {
            if (action_hash != null)
            {
                MsgManager.Broadcast(action_name, action_hash);
            }
            else
            {
                MsgManager.Broadcast(action_name, new Hashtable());
            }

        }
        RenderView(hash_param);
        yield break;
    }

    IEnumerator action_topright_button(Hashtable hash_param)
    {
		MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_close"), null);
        
        yield break;
    }

    /// <summary>
    /// "label" carries the entered text. It must pass the name rule check, be non-empty and differ
    /// from the current name; each failure opens an error window and sends no request. For example,
    /// resubmitting the unchanged plan name shows error 10032.
    /// </summary>
    IEnumerator action_change_name_btn(Hashtable hash_param)
    {

        string new_name = (string)hash_param["label"];



        if (Util.CheckInputName(new_name, 3) != EnumErrType.none)
        {
            SetErrorWindow(DocmData.GetErrorDesc(10123), 0);
            yield break;
        }

        if (string.IsNullOrEmpty(new_name))
        {
            SetErrorWindow(DocmData.GetErrorDesc(10123), 0);
            yield break;
        }

        if (new_name.Equals(m_plan_name))
        {
            SetErrorWindow(DocmData.GetErrorDesc(10032), 0);
            yield break;
        }

        MdNetParam mdnp = CombatModeModel.RequestSetDragonPlanName(m_plan_id, new_name);

        // Waits for the server reply; the window closes only on error code 0, and the same
        // hash_param is passed on to action_close.
        yield return StartCoroutine(NetProtocol.SyncRequest(mdnp));

        int error_code = NetProtocol.GetErrCode(mdnp, true);
        if (error_code == 0)
        {
            MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_close"), hash_param);
        }

    }

    /// <summary>
    /// Opens the shared Error window with the given text and status.
    /// </summary>
    private void SetErrorWindow(string content, int status = 0)
    {
        Hashtable param = new Hashtable();
        param.Add("status", status);
        param.Add("content", content);
        MsgManager.Broadcast(MsgHelper.Action("Error", "action_open"), param);
    }

    IEnumerator action_check_need_close(Hashtable hash_param)
    {
      
        if (DragonModel.CanOperateDragon() ==false)
        {
            MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_close"), null);
        }

        yield break;
    }

    /// <summary>
    /// These fields are static, so their values survive between openings; action_open resets them
    /// each time.
    /// </summary>
    static string action_name = string.Empty;
    static Hashtable action_hash = null;
	private int m_plan_id;
	private string m_plan_name;

}

public class CombatModeChangeNameView : WindowBaseView
{

    UIPlayTween play_tween = null;
	private string      m_name = string.Empty;

    /// <summary>
    /// Widget names handed to m_ui_container.Prepare in view_init, before view_open looks them up
    /// by name.
    /// </summary>
    private static string[] needAddWidgetObj = new string[]
    {
        "item_info",
        "buy_use_gem",
        "gem_lb",
        "own_num",
        "change_name_input",

    };

    override public void view_init(Hashtable map)
    {
        play_tween = m_trans.GetComponent<UIPlayTween>();
        m_ui_container.Prepare(needAddWidgetObj);
    }

    override public IEnumerator view_open(Hashtable map)
    {
        Util.SetActive(m_trans, true);

        play_tween.Play(true);

        string name = (string)map["name"];
        m_name = name;

        // The label, the input value and the default text all start as the current name, so an
        // untouched field submits the same name and is rejected by the controller.
        m_ui_container["change_name_input"].text = name;
        m_ui_container["change_name_input"].input.value = name;
        m_ui_container["change_name_input"].input.defaultText = name;
        m_ui_container["change_name_input"].input.OnClick();

        yield break;

    }

    /// <summary>
    /// Plays the open tween in reverse when one exists; otherwise the view's object is deactivated
    /// directly.
    /// </summary>
    override public IEnumerator view_close(Hashtable hash_param)
    {
        if (play_tween != null)
        {
            play_tween.Play(false);
        }
        else
        {
            m_ui_container[m_trans].active = false;
        }
        yield break;
    }

}

/// <summary>
/// CombatModeTotalBuff.
/// </summary>
public class CombatModeTotalBuffCtl : WindowBaseCtl
{
    public static void Init()
    {
        MsgManager.AddListener(MsgHelper.Action("data", "action_svr_player_update"), MsgHelper.Action("CombatModeTotalBuff", "action_check_need_close"), false);
    }

    public override IEnumerator action_open(Hashtable hash_param)
    {
        yield return StartCoroutine(base.action_open(hash_param));
        if (gameObject.activeSelf == false)
        {
            gameObject.SetActive(true);
        }
       
        // The buff list is forwarded unchanged; the view casts it to List<BuffReward>.
        AddParam(hash_param, "buff_list",hash_param["buff_list"]);
        RenderView(hash_param);
        yield break;
    }

    public override IEnumerator action_close(Hashtable hash_param)
    {
        RenderView(hash_param);
        yield break;
    }

    IEnumerator action_topright_button(Hashtable hash_param)
    {
        MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_close"), null);
        yield break;
    }

    IEnumerator action_check_need_close(Hashtable hash_param)
    {

        if (DragonModel.CanOperateDragon() == false)
        {
            MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_close"), null);
        }

        yield break;
    }

    static string action_name = string.Empty;
    static Hashtable action_hash = null;
    private int m_plan_id;

}

public class CombatModeTotalBuffView : WindowBaseView
{

    UIPlayTween play_tween = null;

   
    private string m_name = string.Empty;
    private InstantianObjList m_mode_buff_listobj = new InstantianObjList();
    private List<BuffReward> m_mode_buff_list = new List<BuffReward>();
    
    override public void view_init(Hashtable map)
    {
        play_tween = m_trans.GetComponent<UIPlayTween>();

        m_mode_buff_listobj.Init(m_ui_container["buff_page"]["buff_list_panel"].transform,
                              m_ui_container["buff_page"]["buff_list_root"].transform,
                              null,
                              60, 0, 1,
                              InstantianObjList.ScrollDirection.Vertical, false);
        // Registers SetModeBuffItemValue as the callback that fills each list row by its index.
        m_mode_buff_listobj.SetDynamic(SetModeBuffItemValue);

    }

    override public IEnumerator view_open(Hashtable map)
    {
        Util.SetActive(m_trans, true);

        play_tween.Play(true);

        // The list is stored before the row count is set, because SetModeBuffItemValue reads rows
        // from m_mode_buff_list.
        m_mode_buff_list = (List<BuffReward>)map["buff_list"];
    
        m_mode_buff_listobj.SetLayerMaxIdx(m_mode_buff_list.Count, true, false);

        yield break;

    }

    override public IEnumerator view_close(Hashtable hash_param)
    {
        if (play_tween != null)
        {
            play_tween.Play(false);
        }
        else
        {
            m_ui_container[m_trans].active = false;
        }
        yield break;
    }

    /// <summary>
    /// Fills one row: the buff name, plus a description built from its id, type and value, with the
    /// value cast to int.
    /// </summary>
    private void SetModeBuffItemValue(Transform trans, int idx)
    {
        
        m_ui_container[trans]["name_desc"].text = m_mode_buff_list[idx].m_name;
        m_ui_container[trans]["sel_desc"].text = DataUtil.GetBuffNumDesc(m_mode_buff_list[idx].m_id, m_mode_buff_list[idx].m_type, (int)m_mode_buff_list[idx].m_val);
        
    }

}

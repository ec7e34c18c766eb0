using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// Rules the windows share.
public class MdUtil
{
    // the store's promotion may pop up once the player is in the game and not in the guide
    public static bool CanPopIapWindow()
    {
        // both must hold: login finished and no guide step running
        return DataManager.LoginOver && !GuideModel.IsGuiding();
    }

    // asks the player to confirm a spending: the dialog's right button broadcasts callback with
    // callback_param
    public static void ConsumeRemind(string callback, string content, Hashtable callback_param, string title, string left_btn_lb, string right_btn_lb)
    {
        Hashtable param = new Hashtable();
        param.Add("title", title);
        param.Add("content", content);
        param.Add("button_num", 2);
        // an empty or null label falls back to DocmData's labels 17 (left) and 1 (right)
        param.Add("left_btn_lb", string.IsNullOrEmpty(left_btn_lb) ? DocmData.GetLabel(17) : left_btn_lb);
        param.Add("right_btn_lb", string.IsNullOrEmpty(right_btn_lb) ? DocmData.GetLabel(1) : right_btn_lb);
        // only the right button gets a callback here
        param.Add("right_callback", callback);
        param.Add("callback_param", callback_param);
        MsgManager.Broadcast(MsgHelper.Action("PromptInfo", "action_open"), param);
    }

    // asks to confirm a spending with the dialog's own title and buttons
    public static void ConsumeRemind(string callback, string content, Hashtable callback_param)
    {
        // empty strings, so the other overload uses the default labels; the title stays empty
        ConsumeRemind(callback, content, callback_param, string.Empty, string.Empty, string.Empty);
    }

    // goes to the world map; with need_jump, at the coordinate (x, y)
    public static void SwitchToWorldMap(int x, int y, bool need_jump, bool is_kindom, bool is_force)
    {
        // the scene is set before the broadcast, so the listeners already see WorldMap as the
        // current scene
        SceneManager.SetCurScene("WorldMap");
        if (need_jump)
        {
            // without need_jump, CoordJumpModel keeps the coordinate it last had
            CoordJumpModel.m_kindom_x = x;
            CoordJumpModel.m_kindom_y = y;
        }
        Hashtable param = new Hashtable();
        param.Add("is_kindom", is_kindom);
        param.Add("is_force", is_force);
        MsgManager.Broadcast(MsgHelper.Action("system", "action_switch_to_world_map"), param);
    }

    // goes to the world map of the server sid, at the coordinate (x, y)
    public static void SwitchToWorldMap(int sid, int x, int y, bool is_kindom, bool is_force)
    {
        // the server is set before the jump; this overload always jumps
        CoordJumpModel.m_server_k = sid;
        SwitchToWorldMap(x, y, true, is_kindom, is_force);
    }

    // closes every window and goes back to the city
    public static void SwitchToMainScene()
    {
        // the windows are closed before the scene changes
        CloseAllWindow();
        SceneManager.SetCurScene("FreeMap");
        MsgManager.Broadcast(MsgHelper.Action("system", "action_switch_to_main_scene"), null);
    }

    // closes every open window but keep (the window that is opening)
    public static void CloseAllWindow(string keep = "")
    {
        Transform ui_root = WindowManager.GetUIRoot().transform;
        List<string> open_list = new List<string>();
        // the names are collected before any close is broadcast, so closing does not change the
        // children while they are walked
        foreach (Transform window in ui_root)
        {
            // inactive windows are skipped; keep is compared by name
            if (window.gameObject.activeSelf && window.name != keep)
                open_list.Add(window.name);
        }
        foreach (string name in open_list)
            MsgManager.Broadcast(MsgHelper.Action(name, "action_close"), null);
    }
}

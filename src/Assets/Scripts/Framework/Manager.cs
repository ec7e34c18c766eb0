// Starts and stops the managers and models that keep state between logins.
public class Manager
{
    public static void ManagerInit()
    {
        CoordJumpModel.Init();
        MaskModel.Init();
        Md5Model.Init();
        ThemeEventModel.Init();
        // a plan's refused skill point redraws the skill tree as a refused point of the dragon's own does
        MsgManager.AddListener(MsgHelper.Action("data", "action_svr_dragon_plan_update_fail"), MsgHelper.Action("data", "action_svr_dragon_skill_update_fail"), false);
        MsgManager.AddListener(MsgHelper.Action("data", "action_svr_kvk_event_list_update"), ThemeEventModel.SetKvkStatus);
        MsgManager.AddListener(MsgHelper.Action("data", "action_svr_kvk_event_list_update"), ThemeEventModel.SetKvkKindomIdList);
        MsgManager.Broadcast(MsgHelper.Action("Login_uiwindow", "action_open"), null);
    }

    public static void ManagerUnInit()
    {
        WindowManager.RemoveAllWindow();
        DataManager.LoginOver = false;
    }
}

// Starts and stops the managers and models that keep state between logins.
public class Manager
{
    public static void ManagerInit()
    {
        CoordJumpModel.Init();
        MaskModel.Init();
        Md5Model.Init();
        ThemeEventModel.Init();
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

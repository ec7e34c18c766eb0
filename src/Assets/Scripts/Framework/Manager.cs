// Starts and stops the managers and models that keep state between logins.
public class Manager
{
    public static void ManagerInit()
    {
        CoordJumpModel.Init();
        MaskModel.Init();
        Md5Model.Init();
        MsgManager.Broadcast(MsgHelper.Action("Login_uiwindow", "action_open"), null);
    }

    public static void ManagerUnInit()
    {
        WindowManager.RemoveAllWindow();
        DataManager.LoginOver = false;
    }
}

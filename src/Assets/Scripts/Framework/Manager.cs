// Starts and stops the managers and models that keep state between logins.
public class Manager
{
    public static void ManagerInit()
    {
        CoordJumpModel.Init();
        MaskModel.Init();
    }

    public static void ManagerUnInit()
    {
        WindowManager.RemoveAllWindow();
        DataManager.LoginOver = false;
    }
}

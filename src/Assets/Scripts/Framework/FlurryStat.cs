using Facebook.Unity;

// Statistics: the Facebook SDK's app activation.
public class FlurryStat
{
    public static void InitFacebook()
    {
        if (FB.IsInitialized)
            FB.ActivateApp();
        else
            FB.Init(FB.ActivateApp);
    }
}

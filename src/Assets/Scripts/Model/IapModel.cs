// The store's rules.
public class IapModel
{
    // seconds in the background after which the store's promotion may pop up on return
    private static long s_background_pop_interval = 600;

    public static long GetBackgroundPopInterval()
    {
        return s_background_pop_interval;
    }
}

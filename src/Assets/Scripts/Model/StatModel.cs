// The statistics of the game's load: whether it counts, and when it began.
public class StatModel
{
    private static bool s_valid_load;
    private static float s_load_begin_time;

    public static void SetValidLoad(bool valid)
    {
        s_valid_load = valid;
    }

    public static void SetLoadBeginTime(float time)
    {
        s_load_begin_time = time;
    }
}

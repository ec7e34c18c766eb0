// The new player's guide: the step being shown, -1 when none.
public class GuideModel
{
    private static int s_cur_guide_step = -1;

    public static bool IsGuiding()
    {
        return s_cur_guide_step != -1;
    }
}

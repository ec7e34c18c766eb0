// Rules the windows share.
public class MdUtil
{
    // the store's promotion may pop up once the player is in the game and not in the guide
    public static bool CanPopIapWindow()
    {
        return DataManager.LoginOver && !GuideModel.IsGuideing();
    }
}

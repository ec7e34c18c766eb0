// The kvk event's victory reward: a wild (land) and its icon.
public struct KindomReward
{
    /// <summary>
    /// Held as ThemeEventDetail's m_kindom_reward, the kvk victory reward.
    /// </summary>
    public int m_wild_id;
    public string m_icon_name;
}

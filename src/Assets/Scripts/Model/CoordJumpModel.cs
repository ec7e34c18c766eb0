/// <summary>
/// Holds a pending kingdom target (k, x and y) and a server value as static fields, each -1 when
/// unset; Init returns all four to -1.
/// </summary>
public class CoordJumpModel {
	public const int INVALID = -1;
	public static int m_kindom_k = INVALID;
	public static int m_kindom_x = INVALID;
	public static int m_kindom_y = INVALID;
	public static int m_server_k = INVALID;

    /// <summary>
    /// 恢复默认数值
    /// </summary>
    public static void Init()
    {
        m_kindom_k = INVALID;
        m_kindom_x = INVALID;
        m_kindom_y = INVALID;
        m_server_k = INVALID;
    }
}

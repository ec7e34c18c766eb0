public class CoordJumpModel {
	public const int invaild = -1;
	public static int m_kindom_k = -1;
	public static int m_kindom_x = -1;
	public static int m_kindom_y = -1;
	public static int m_server_k = -1;

    /// <summary>
    /// 恢复默认数值
    /// </summary>
    public static void Init()
    {
        m_kindom_k = -1;
        m_kindom_x = -1;
        m_kindom_y = -1;
        m_server_k = -1;
    }
}

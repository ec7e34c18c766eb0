/// <summary>
/// m_left is stored rather than computed, so update it together with m_max and m_used.
/// </summary>
public struct HospitalSpace
{
	//医院的上限
	public int m_max;
	//已使用医院空间
	public int m_used;
	//剩余医院空间
	public int m_left;
}

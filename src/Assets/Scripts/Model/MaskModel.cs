/// <summary>
/// Keeps one static flag that Init resets to false.
/// </summary>
public static class MaskModel {
	static bool m_is_weak_mask;

	static MaskModel() {}

	public static void Init() {
		m_is_weak_mask = false;
	}
}

/// <summary>
/// A gem mine and its digging: workers, rate, times and level.
/// </summary>
public struct GemMineDetail
{
	public int m_id;
	public string m_name;
	public string m_icon_name;
	public int m_day; //挖矿的天数
	public int m_rate;//产出率
	public int m_max_workers;//最大派遣率
	public int m_min_workers;//最小派遣率
	public int m_digging_workers;//挖矿人数
	public int m_status;//状态
	public int m_total_time;//挖矿时间
	public long m_start_time;//开始挖矿的时间
	public long m_end_time;//结束挖矿的时间
	public int  m_level;//矿山等级
}

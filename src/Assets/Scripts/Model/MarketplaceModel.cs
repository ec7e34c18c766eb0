/// <summary>
/// Assembles a MarketplaceBrief from current buff totals via BuffModel.GetTotalBuff, recomputed on
/// every call without caching.
/// </summary>
public class MarketplaceModel {
	// get marketplace brief
	public static MarketplaceBrief GetMarketplaceBrief() {
		MarketplaceBrief mb = new MarketplaceBrief ();
		mb.m_transport_limit = BuffModel.GetTotalBuff ((int)BUFF_TYPE.Mul_Market_Speed, true);
		// Net rate is market tax minus other tax, over 100: totals 15 and 5 give 0.1.
		mb.m_cur_tax_rate = (BuffModel.GetTotalBuff((int)BUFF_TYPE.Add_Market_Tax, true) - BuffModel.GetTotalBuff((int)BUFF_TYPE.Add_Other_Tax, true)) / 100f;
		mb.m_request_capacity = BuffModel.GetTotalBuff ((int)BUFF_TYPE.Add_LogisticsCapacity, true);
		mb.m_transport_queue_num = BuffModel.GetTotalBuff((int)BUFF_TYPE.Mul_LogisticsQueue, true);
		mb.m_troop_load_percent = BuffModel.GetTotalBuff ((int)BUFF_TYPE.Add_TroopCapacity, true) / 100f;
		return mb;
	}
}

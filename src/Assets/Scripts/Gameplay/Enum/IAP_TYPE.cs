/// <summary>
/// Top-up kinds: NORMAL is 0, WEEK_CARD is 1, MONTH_CARD is 2.
/// </summary>
public enum IAP_TYPE
{
	NORMAL = 0,//普通的充值
	WEEK_CARD,
	MONTH_CARD,
}

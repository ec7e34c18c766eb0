/*
 * Card kinds are numbered from 1, so the default value 0 matches no member.
 */
using UnityEngine;

public enum IAP_CARD_TYPE{
	WEEK=1,
    MONTH=2,
}

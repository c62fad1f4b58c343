/*
 * None takes 0 in GW_CHIP_BASE, so CHIP_OP_REQ is 1; FragmentComposeType runs from 0 to 3.
 */
using System;

public enum GW_CHIP_BASE
{
	None,
	CHIP_OP_REQ,
	CHIP_REFRESH_ACK,
	CHIP_CONVERT_REQ,
	CHIP_CONVERT_ACK
}

public enum FragmentComposeType
{
	Check,
	Refresh,
	Convert,
	RefreshDiamonds
}

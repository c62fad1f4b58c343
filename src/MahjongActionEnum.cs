/// <summary>
/// Action codes starting with NULL_ACTION at 0; COUNT is 7, the number of actions before it.
/// </summary>
public enum MahjongActionEnum
{
	NULL_ACTION,
	CHU_ACTION,
	GUO_ACTION,
	PENG_ACTION,
	GANG_ACTION,
	HU_ACTION,
	CHI_ACTION,
	COUNT
}

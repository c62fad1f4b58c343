/// <summary>
/// Player sub-statuses; None is 0 and therefore the default value.
/// </summary>
public enum MJPlayerSubStatus
{
	None,
	Paying,
	TrusteeShip,
	Defeat
}

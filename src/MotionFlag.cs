/// <summary>
/// Motion flags numbered 0 (DanceStep) to 8 (ShengLiMotion) in declared order.
/// </summary>
public enum MotionFlag
{
	DanceStep,
	MissMotion,
	StartMotion,
	EndMotion,
	ReadyMotion,
	ZhanShiMotion1,
	ZhanShiMotion2,
	ZhanShiMotion3,
	ShengLiMotion
}

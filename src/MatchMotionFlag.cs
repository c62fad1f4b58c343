/// <summary>
/// Match motion flags numbered 0 (Choose) to 10 (DifferentSexEndMotion) in declared order.
/// </summary>
internal enum MatchMotionFlag
{
	Choose,
	Approve,
	ChooseSuccess,
	ChooseFailure,
	ApproveSuccess,
	ApproveFailure,
	MatchSuccessLeft,
	MatchSuccessRight,
	SameSexEndLeft,
	SameSexEndRight,
	DifferentSexEndMotion
}

/// <summary>
/// Club dance events on the DanceControl hub; they start at 300, clear of the other sets.
/// </summary>
internal enum ClubEvent
{
	ClubStart = 300,
	MatchStart,
	MatchChoose,
	MatchApprove,
	MatchResult,
	ChooseSwitch,
	ChooseRequest,
	ChooseResult,
	ApproveSwitch,
	ApproveRequest,
	ApproveResult,
	ApproveFailure,
	ShowStart,
	ShowMine,
}

/*
 * A dress-up entry cell that reads its data and its nickname by shower slot through the leader
 * data. It counts as committed while the team's status is dress-up.
 */
using UnityEngine;

public class SuperTeamShowShowerCell : SuperTeamDressUpEntryResCell {

	protected override SuperTeamAvatarMotionInfo GetData (int item)
	{
		return DataShortcut.M_SuperTeamShowLeaderData.GetInfoByShowerSlot (item);
	}

	protected override string GetNickname (int item)
	{
		return DataShortcut.M_SuperGroupData.GetNickname (DataShortcut.M_SuperTeamShowLeaderData.GetShowMemberidBySlot (item));
	}

	protected override bool IsCommit () {
		return DataShortcut.M_SuperGroupData.GetTeamStatus () == SuperTeamMatchStatus.DressUp;
	}
}

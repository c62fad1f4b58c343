/*
 * List cell for super team show avatars. It reads its entry from the show-leader data by index and
 * activates the selected marker when that entry is registered as a shower for the currently
 * selected member.
 */
using UnityEngine;
using System.Collections.Generic;

public class SuperTeamShowAvatarCell : SuperTeamDressUpEntryResCell
{
    [SerializeField]
    GameObject selectedBtn;
    [SerializeField]
    GameObject selectBtn;
    
    protected override SuperTeamAvatarMotionInfo GetData(int item)
    {
        return DataShortcut.M_SuperTeamShowLeaderData.GetCurPlayerInfoByIndex(item);
    }

    protected override string GetNickname(int item)
    {
        // The nickname always comes from the currently selected member, whatever the item index.
        return DataShortcut.M_SuperGroupData.GetNickname(DataShortcut.M_SuperTeamShowLeaderData.GetCurSelectMemberIndex());
    }

    protected override void RefreshItem(int item)
    {
        base.RefreshItem(item);
        SuperTeamAvatarMotionInfo info = GetData(item);
        List<int> showerList = DataShortcut.M_SuperTeamShowLeaderData.GetShowerList();
        bool isSelected = DataShortcut.M_SuperTeamShowLeaderData.FindShower(DataShortcut.M_SuperTeamShowLeaderData.GetCurSelectMemberIndex(), item);
        selectedBtn.SetActive(isSelected);
    }
}

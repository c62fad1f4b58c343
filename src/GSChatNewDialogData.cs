/*
 * GS-side chat dialog data that reads contacts and friends from the GS social data instead of the
 * local social data.
 */
using System;
using UnityEngine;
public class GSChatNewDialogData : ChatNewDialogData
{
    public GSChatNewDialogData()
        : base()
    { }

    public override void Reset()
    {
        // Only the recent-contacts data is cleared.
        m_RecentContactsData.Clear();
    }

    public override SocialInformation GetFriendSelectInfo(int index)
    {
        // The attention friend at this index becomes the selected private-chat target, and is
        // added with its GS code before being returned.
        SocialInformation info = DataShortcut.M_GSSocialData.GetAttentionFriendInfoByIndex(index);
        SetPrivateSelectNickname(info.userIndex, info.nickName);
        AddInformation(info,info.M_GSCode);
        return info;
    }

    protected override void GetSocialInfo(int userIndex, string nickname)
    {
        //好像有些地方没有SocialInformation
        GSSocialData data = DataShortcut.M_GSSocialData;
        // A missing user is first added with SocialType.All, so the lookup below always finds an
        // entry to fill in with the user index and nickname.
        if (!data.Contains(userIndex))
        {
            data.AddInfo(userIndex, SocialType.All);
        }
        SocialInformation info = data.GetInfomationByUserIndex(userIndex);
        info.userIndex = userIndex;
        info.nickName = nickname;
        m_SelectNickname = nickname;
        m_UserIndex = userIndex;
        m_GSCode = info.M_GSCode;
    }
}

/*
 * Drives the chat-detail action popup. Creating the view stores the target's type, user index,
 * nickname and GS code in the shared ChatDetailNewData. Initialising the view reads that data
 * back, picks which numbered action buttons to show, and passes the result to the view's
 * RefreshView. Creation must therefore run before initialisation, because initialisation reads
 * only what creation stored.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ChatDetailNewControl : BaseViewControl<ChatDetailNewView>
{
    protected override void OnInit()
    {
    }

    protected override void AddEvent()
    {
        // The view raises the OPEN event from its Awake with itself as the argument, and raises
        // CLOSE from OnDestroy, so these registrations tie the view's lifetime to this control.
        AddCreateViewEvent(GameEvent.CHATDETAILNEW_VIEW_CREATE);
        AddOpenViewEvent(GameEvent.CHATDETAILNEW_VIEW_OPEN);
        AddCloseViewEvent(GameEvent.CHATDETAILNEW_VIEW_CLOSE);
    }

    /// <summary>
    /// objs must hold the type as a boxed int, then the user index and the nickname. A fourth entry
    /// is an optional GS code. Casting a wrong boxed type throws.
    /// </summary>
    protected override void OnCreateView(params object[] objs)
    {
        ChatDetailType type = (ChatDetailType)(int)objs[0];
        int userIndex = (int)objs[1];
        string nickname = (string)objs[2];
        // With only three arguments, the target is taken to be on the GS of the server currently
        // in Msg.serverID.
        int gsCode = objs.Length > 3 ? (int)objs[3] : Singleton<ServerManager>.instance.ReadServerInfoByID(Msg.serverID).GSCode;
        ChatDetailNewData data = DataShortcut.M_ChatDetailNewData;
        data.SetInfo(type, userIndex, nickname,gsCode);
    }

    protected override void OnInitView(params object[] objs)
    {
        // acn is the view instance that RefreshView is called on. Without it, only an error is
        // logged and no buttons are set up.
        if (acn != null)
        {
            // 不同的类型，显示不同的操作
            ChatDetailNewData data = DataShortcut.M_ChatDetailNewData;
            string[] array = new string[] { };
            int userIndex = data.M_UserIndex;
            int gsCode = data.M_GSCode;
            bool isMyGS = gsCode == Singleton<ServerManager>.instance.M_MyGSCode;
            // A target on another GS is shown with the GS button set unless it was opened as
            // Normal_GS. For example, a Friend detail for a user on a foreign GS shows the GS set.
            ChatDetailType type = (isMyGS || data.M_ChatDetailType == ChatDetailType.Normal_GS) ? data.M_ChatDetailType : ChatDetailType.GS;
            bool isFriendsBlog = type != ChatDetailType.Msg;
            switch (type)
            {
                case ChatDetailType.Msg:
                    array = Singleton<GlobalManager>.instance.M_ChatDetailTypeMsg.Split(';');
                    break;
                case ChatDetailType.Friend:
                    array = Singleton<GlobalManager>.instance.M_ChatDetailTypeFriend.Split(';');
                    break;
                case ChatDetailType.Normal:
                    array = Singleton<GlobalManager>.instance.M_ChatDetailTypeNormal.Split(';');
                    break;
                case ChatDetailType.GS:
                case ChatDetailType.Normal_GS:
                    array = Singleton<GlobalManager>.instance.M_ChatDetailTypeGS.Split(';');
                    break;
            }
            // 处理需要的item
            List<int> showIndex = new List<int>();
            // An empty config string splits into a single empty entry, and that case leaves
            // showIndex empty so no buttons are shown.
            if (!string.IsNullOrEmpty(array[0]))
            {
                for (int i = 0; i < array.Length; i++)
                {
                    // Each semicolon-separated config entry must be an integer because int.Parse
                    // is used. Each value is the index of a child in the view's button list.
                    showIndex.Add(int.Parse(array[i]));
                }
            }
            // only for gs
            if (data.M_ChatDetailType == default(ChatDetailType))
            {
                // Button 11 is forced into slot 2 and button 8 into slot 3. For example, [0,1,4,5]
                // becomes [0,1,11,4,5] and then [0,1,11,8,4,5], because the view lays buttons out
                // in list order.
                if (type == ChatDetailType.GS || type == ChatDetailType.Normal_GS)
                {
                    // 赞的位置
                    int showValue = 11;
                    if (showIndex.Contains(showValue) && showIndex[2] != showValue)
                    {
                        showIndex.Remove(showValue);
                    }
                    showIndex.Insert(2, showValue);
                    // 送花的位置
                    showValue = 8;
                    if (showIndex.Contains(showValue) && showIndex[3] != showValue)
                    {
                        showIndex.Remove(showValue);
                    }
                    showIndex.Insert(3, showValue);
                }
            }
            // Profile lookups use the local social data for the player's own GS and the GS social
            // data otherwise. Friendship is checked in both.
            SocialData socialData = isMyGS ? DataShortcut.M_SocialData : DataShortcut.M_GSSocialData;
            SocialInformation socialInformation = socialData.GetInfomationByUserIndex(userIndex);
            bool isAddFriend = socialData.FriendContains(userIndex) || DataShortcut.M_GSSocialData.FriendContains(userIndex);
            bool isStickTop = false;
            bool isFriendBlog = false;
            List<string> invitePathList = new List<string>(Singleton<GlobalManager>.instance.M_ChatDetailInviteBtn.Split(';'));
            // The invite button is offered only when the current scene state's name appears in the
            // semicolon-separated invite config list.
            bool isInvitePath = invitePathList.Contains(Singleton<SwitchSceneManager>.instance.GetCurStateName());
            if (socialInformation != null)
            {
                isFriendBlog = socialInformation.M_FriendsBlogId > 0;
                isStickTop = socialInformation.M_IsStickTop;
            }
            // Button 9 is shown only when the target's social information has a friends-blog id
            // above zero. Without social information it is always removed.
            if (showIndex.Contains(9) && !isFriendBlog)
            {
                showIndex.Remove(9);
            }            
            if (showIndex.Contains(10) && !isInvitePath)
            {
                showIndex.Remove(10);
            }
            // showIndex order decides the on-screen order. The two flags only pick the sprites of
            // the add-friend and stick-top buttons.
            acn.RefreshView(type, showIndex, userIndex, data.M_Nickname,gsCode, isAddFriend, isStickTop);
        }
        else
        {
            // This is reached when the view has not yet registered itself through its OPEN event.
            Singleton<LogManager>.instance.DebugLogError("ChatDetailNew View Missing!");
        }
    }

    protected override void OnUpdate()
    {
    }

    public override void Reset()
    {
    }
}

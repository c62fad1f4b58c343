/// <summary>
/// Drives the pop-up menu for a character in the community scene. OnCreateView expects a boxed uint
/// uid and a RoleGroundState, and once the view opens it fires GET_USER_DETAIL with this control as
/// owner. Either ack counts only if its second argument is this control and its list is non-empty,
/// and a missing third argument means the current server. Together shows for a non-self target
/// while the local player has no action, is off water, and is on ground or the target isn't in
/// Facilities, InteractionToy or TogetherRide. Interactive needs no local action, self or local
/// ground, and the target off water.
/// </summary>
public class InterActiveMenuControl : BaseViewControl<InterActiveMenuView>
{
    private uint m_uid;

    private RoleGroundState m_RoleGroundState;
    protected override void OnInit()
    {
    }

    protected override void AddEvent()
    {
        AddCreateViewEvent(GameEvent.INTERACTIVEMENU_VIEW_CREATE);
        AddOpenViewEvent(GameEvent.INTERACTIVEMENU_VIEW_OPEN);
        AddCloseViewEvent(GameEvent.INTERACTIVEMENU_VIEW_CLOSE);
        AddSingleViewEvent(GameEvent.GET_USER_DETAIL_ACK, OnUserDetailAck);
        AddSingleViewEvent(GameEvent.GET_GS_USER_DETAIL_ACK, OnUserDetailAck);
    }

    protected override void OnCreateView(params object[] objs)
    {
        m_uid = (uint)objs[0];
        m_RoleGroundState = (RoleGroundState)objs[1];
    }

    protected override void OnInitView(params object[] objs)
    {
        if (acn != null)
        {
            PlayerCharacterInfo playerCharacter = DataShortcut.M_InterActiveCommunityData.GetPlayerCharacterInfo(m_uid);
            int gsCode = playerCharacter.GetUserDetail().M_GSCode;
            string nickName = playerCharacter.GetUserDetail().M_NickName;

            UserDetailTaskData assignData = new UserDetailTaskData();
            assignData.SetInfo(gsCode, nickName, this, false);
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.GET_USER_DETAIL, assignData);
        }
        else
        {
            Singleton<LogManager>.instance.DebugLogError("InterActiveMenu View Missing!");
        }
    }

    private void OnUserDetailAck(params object[] objs)
    {
        var list = (System.Collections.Generic.List<string>)objs[0];

        if (objs[1] != (object)this || list.Count == 0) { return; }

        InterActiveCommunityData interActiveData = DataShortcut.M_InterActiveCommunityData;

        PlayerCharacterInfo playerCharacter = interActiveData.GetPlayerCharacterInfo(m_uid);
        PlayerActionsInfo myInfo = interActiveData.GetMyMotion();
        PlayerActionsInfo playerInfo = interActiveData.GetPlayerCharacterInfo(m_uid).GetActionInfo();
        int gsCode = playerCharacter.GetUserDetail().M_GSCode;
        string nickName = playerCharacter.GetUserDetail().M_NickName;

        bool isCurrentServer = objs.Length > 2 ? (bool)objs[2] : true;
        bool isSelf = isCurrentServer && nickName == DataShortcut.GetMyDetail().M_NickName;
        UserDetail userInfo = isCurrentServer ? DataShortcut.M_UserData.GetUserDetail(list[0]) : DataShortcut.M_GSUserData.GetUserDetail(gsCode, nickName);

        RoleGroundState myRoleGroundState = interActiveData.M_MyRoleActionBase.m_RoleGroundState;
        bool isMyOnGround = myRoleGroundState == RoleGroundState.Ground;
        bool isMyOnWater = myRoleGroundState == RoleGroundState.Water;
        bool isThatOnWater = m_RoleGroundState == RoleGroundState.Water;

        bool showTogether = !isSelf && interActiveData.GetMyActionType() == InteractAction.None && (isSelf || isMyOnGround || playerInfo.M_ActionType != InteractAction.Facilities && playerInfo.M_ActionType != InteractAction.InteractionToy && playerInfo.M_ActionType != InteractAction.TogetherRide) && !isMyOnWater;
        bool showInterActive = interActiveData.GetMyActionType() == InteractAction.None && (isSelf || isMyOnGround) && !isThatOnWater;

        bool isShowSelfAddFriendBtn = isSelf;
        bool isShowSelfProposeBtn = !isSelf;
        bool isShowSelfFamliyBtn = !isSelf;
        bool isShowSelfSendFlower = !isSelf;
        bool isShowSelfPrivateChat = !isSelf;

        // 注: 传入的playerCharacter.GetUserDetail().M_MemberID已不是服务器返回的正常会员值，需再到UserData中取相应会员值
        acn.RefreshInfo(userInfo.M_MemberID, nickName, gsCode, userInfo.isFriend == 1, userInfo.strHeadTime, m_uid, showTogether, showInterActive, isShowSelfAddFriendBtn, isShowSelfProposeBtn, isShowSelfFamliyBtn, isShowSelfSendFlower, isShowSelfPrivateChat);
    }
    protected override void OnUpdate()
    {
    }
    public override void Reset()
    {
    }
}

/*
 * Controls the player avatar menu in a mahjong room. The create event supplies the seat slot and
 * position, which OnInitView uses to look up the room user, decide whether that user is already a
 * friend and pass all three to the view. Every button handler looks up the same room user by the
 * stored slot, raises a social, friend or player-info event and closes the view. Users on the
 * current game server go through the local social events, others through the world friend events.
 */
using UnityEngine;

public class MahjongMenuControl : BaseViewControl<MahjongMenuView>
{
    /// <summary>
    /// Seat position and slot come from the create event and are kept for the view's initialization
    /// and for every button handler.
    /// </summary>
    private Vector3 m_Pos;
    private byte m_Slot;

    #region 继承方法
    /// <summary>
    /// 初始化
    /// </summary>
    protected override void OnInit()
    {
    }

    /// <summary>
    /// 添加事件
    /// </summary>
    protected override void AddEvent()
    {
        AddCreateViewEvent(GameEvent.MAHJONGMENU_VIEW_CREATE);
        AddOpenViewEvent(GameEvent.MAHJONGMENU_VIEW_OPEN);
        AddCloseViewEvent(GameEvent.MAHJONGMENU_VIEW_CLOSE);
        AddSingleViewEvent(GameEvent.MAHJONGROOM_ADD_FRIEND_CLICK, OnAddFriendClick);
        AddSingleViewEvent(GameEvent.MAHJONGROOM_DEL_FRIEND_CLICK, OnDelFriendClick);
        AddSingleViewEvent(GameEvent.MAHJONGROOM_WATCH_PLAYER_CLICK, OnWatchFriendClick);
        AddSingleViewEvent(GameEvent.MAHJONGROOM_PRIVATE_CHAT_CLICK, OnPrivateChatClick);
    }

    /// <summary>
    /// 创建界面
    /// </summary>
    /// <param name="objs"></param>
    protected override void OnCreateView(params object[] objs)
    {
        m_Slot = (byte)objs[0];
        m_Pos = (Vector3)objs[1];
    }

    /// <summary>
    /// 初始化界面
    /// </summary>
    /// <param name="objs"></param>
    protected override void OnInitView(params object[] objs)
    {
        if (acn != null)
        {
            var user = DataShortcut.M_MahjongRoomData.GetRoomUser(m_Slot);
            int gscode = user.M_GSCode;
            bool isFriend = false;
            // The user's server code is compared with the current server's code: a match checks
            // the local friend list by user index, otherwise the cross-server list by UID.
            if(gscode == Singleton<ServerManager>.instance.ReadServerInfoByID(Msg.serverID).GSCode)
            {
                 isFriend = DataShortcut.M_SocialData.FriendContains(user.M_UserIndex);
            }
            else
            {
                 isFriend = DataShortcut.M_GSSocialData.FriendContains((int)user.M_UID);
            }

            acn.InitData(m_Slot, m_Pos, isFriend);
        }
        else
        {
            Singleton<LogManager>.instance.DebugLogError("AvatarMenu View Missing!");
        }
    }

    /// <summary>
    /// 更新
    /// </summary>
    protected override void OnUpdate()
    {
    }

    /// <summary>
    /// 重置
    /// </summary>
    public override void Reset()
    {
    }
    #endregion

    private void OnPrivateChatClick(params object[] objs)
    {
        var user = DataShortcut.M_MahjongRoomData.GetRoomUser(m_Slot);
        // The chat view is created with the user's member id, server code and nickname before the
        // menu closes, and the private dialog opens after that.
        GameEventSingleton.instance.TriggerEvent(GameEvent.SOCIAL_VIEW_CREATE, user.M_MemberId, user.M_GSCode, user.M_UserDetail.M_NickName);
        acn.ViewClose();
        GameEventSingleton.instance.TriggerEvent(GameEvent.SOCIAL_OPEN_PRIVATE_DIALOG);
    }

    private void OnAddFriendClick(params object[] objs)
    {
        var user = DataShortcut.M_MahjongRoomData.GetRoomUser(m_Slot);
        int gscode = user.M_GSCode;
        uint uid = user.M_UID;
        string nick = user.M_UserDetail.M_NickName;
        // A user on the current server is added by nickname only; a user on another server also
        // needs the server code and UID.
        if (gscode == Singleton<ServerManager>.instance.ReadServerInfoByID(Msg.serverID).GSCode)
        {
            GameEventSingleton.instance.TriggerEvent(GameEvent.SOCIAL_ONCLICK_ADDFRIEND, nick);
        }
        else
        {
            GameEventSingleton.instance.TriggerEvent(GameEvent.WORLD_FRIEND_ADD_CLICK, gscode, uid, nick);
        }
        acn.ViewClose();
    }

    private void OnDelFriendClick(params object[] objs)
    {
        var user = DataShortcut.M_MahjongRoomData.GetRoomUser(m_Slot);
        int gscode = user.M_GSCode;
        uint uid = user.M_UID;
        string nick = user.M_UserDetail.M_NickName;
        if (gscode == Singleton<ServerManager>.instance.ReadServerInfoByID(Msg.serverID).GSCode)
        {
            GameEventSingleton.instance.TriggerEvent(GameEvent.SOCIAL_ONCLICK_DELETEFRIEND, nick);
        }
        else
        {
            // Deleting a user on another server sends the UID and nickname but not the server
            // code.
            GameEventSingleton.instance.TriggerEvent(GameEvent.WORLD_FRIEND_DEL_CLICK, (uint)uid, nick);
        }
        acn.ViewClose();
    }

    private void OnWatchFriendClick(params object[] objs)
    {
        var user = DataShortcut.M_MahjongRoomData.GetRoomUser(m_Slot);
        // Creates the player info view by nickname and server code, closes the menu, then opens
        // the popup.
        GameEventSingleton.instance.TriggerEvent(GameEvent.PLAYERINFO_VIEW_CREATE, user.M_UserDetail.M_NickName, user.M_GSCode);
        acn.ViewClose();
        GameEventSingleton.instance.TriggerEvent(GameEvent.PLAYERINFO_POPUP_OPEN);
    }
}

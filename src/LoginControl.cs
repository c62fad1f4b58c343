/*
 * Runs the login sequence for the login view. Opening the view resets state, clears cached
 * messages, loads local data, logs device info and connects the socket to Msg's address. Server
 * events then move m_CurState from Inactive through Prepare, Loading, RequestChannel and
 * RequestVersionShiled to Finish. The five step handlers act only when m_CurState matches the
 * state they expect, so late or repeated acks are ignored. m_PlayerState becomes 0 on the
 * new-player event: the character-info request is then skipped, and the value is submitted at the
 * end.
 */
using System.Collections.Generic;
using UnityEngine;

public class LoginControl : BaseViewControl<LoginView>
{
    /// <summary>
    /// 当前加载步骤.
    /// </summary>
    private LoginState m_CurState;

    /// <summary>
    /// m_PlayerState
    /// 0-新手玩家 1-正常玩家.
    /// </summary>
    private int m_PlayerState = 1;

    protected override void OnInit()
    {
    }
	
    /// <summary>
    /// The open and close events bind this control to the view's lifetime; the customer events feed
    /// the login state machine and the server-list reconnect.
    /// </summary>
    protected override void AddEvent()
    {
        //本地化Event.
        AddOpenViewEvent(GameEvent.LOGIN_VIEW_OPEN);
        AddCloseViewEvent(GameEvent.LOGIN_VIEW_CLOSE);

        //全局Event.
        AddCustomerEvent(GameEvent.NEWPLAYERNEW_VIEW_CREATE, OnCreateNewPlayer);
        AddCustomerEvent(GameEvent.LOGIN_FINISH, LoginFinish);
        AddCustomerEvent(GameEvent.MSG_CHARINFO_ACK, OnCharInfoOK);
        AddCustomerEvent(GameEvent.MSG_PLANETLIST_ACK, OnPlanetListAck);
        AddCustomerEvent(GameEvent.CHANNEL_LIST_ACK, OnChannelAck);
        AddCustomerEvent(GameEvent.SERVERLIST_VIEW_CLOSE, OnServerListClose);
        AddCustomerEvent(GameEvent.GET_VERSION_SHIELD_ACK, OnVersionShiledAck);
    }

    protected override void OnInitView(params object[] objs)
    {
        // Without acn nothing is reset or connected; the error goes to DebugLogError, whose body
        // is empty, so the failure is silent.
        if (acn != null)
        {
            // Going back to Inactive lets LoginFinish start the sequence again each time the view
            // opens. Resetting to 1 keeps an earlier new-player flag from carrying over.
            m_CurState = LoginState.Inactive;
            m_PlayerState = 1;

            //清除之前缓存的Msg
            SingletonBehaviour<GameMainControl>.instance.ClearMsgs();

            AvatarUtil.InitDefaultAvatarData();
            Singleton<ServerManager>.instance.LoadData();
            Singleton<LoginLog>.instance.AddDeviceInfo();
            acn.InitVersionWidgets(SingletonBehaviour<AssetUpdate>.instance.versionCode);

            acn.RefreshWebLabel(Msg.name);
            // The connection uses whatever Msg holds now; OnServerListClose repeats these two
            // steps after a server change.
            Singleton<ClientSocket>.instance.Connect(Msg.address, Msg.port);
        }
        else
        {
            Singleton<LogManager>.instance.DebugLogError("Login View Missing!");
        }
    }

    protected override void OnUpdate()
    {
    }

    public override void Reset()
    {
    }

    /// <summary>
    /// 创建新人.
    /// </summary>
    /// <param name="args"></param>
    private void OnCreateNewPlayer(params object[] args)
    {
        // This control also triggers this event itself when the character-info ack reports code 1,
        // so a missing character ends up submitted as 0 in LoginEnd.
        m_PlayerState = 0;
    }

    private void LoginFinish(params object[] args)
    {
        Singleton<LogManager>.instance.DebugLogError("LoginFinish 0");
        // The check on Inactive makes a duplicate LOGIN_FINISH do nothing once the sequence has
        // started.
        if (m_CurState == LoginState.Inactive)
        {
            Singleton<LogManager>.instance.DebugLogError("LoginFinish 1");

            // The state moves to Prepare even when no request is sent for a new player, so a later
            // character-info ack can still be handled.
            m_CurState = LoginState.Prepare;
            //有角色就发charinfo
            if (m_PlayerState != 0)
            {
                UserMessage.XG_CHARINFO_REQ();
            }
        }
    }

    private void OnCharInfoOK(params object[] args)
    {
        Singleton<LogManager>.instance.DebugLogError("CharInfo is OK ...");
        if (m_CurState == LoginState.Prepare)
        {
            // args[0] must be a boxed byte; unboxing any other type throws InvalidCastException.
            // Codes 1 and 2 leave the state at Prepare, while 0 or any other value moves on to
            // Loading.
            byte logic_code = (byte)args[0];

            // 0:查询成功 1:玩家不存在，需要创建 2:玩家账户异常，不让进入
            if (logic_code == 1)
            {
                //发送GameEvent.NEWPLAYERNEW_VIEW_CREATE的Event.
                Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.NEWPLAYERNEW_VIEW_CREATE, true);
            }
            else if (logic_code != 2)
            {
                // 请求星球列表
                m_CurState = LoginState.Loading;
                // Code 2 never reaches this branch, so an account with status 2 does not proceed
                // to the planet list request.
                ChannelMessage.OnGWPlanetListReq();

                Singleton<LogManager>.instance.DebugLogError("Waiting for Planet List ..... ");
            }
        }
    }

    private void OnPlanetListAck(params object[] objs)
    {
        Singleton<LogManager>.instance.DebugLogError(" Planet List is OK..... ");
        // 请求频道列表
        if (m_CurState == LoginState.Loading)
        {
            // The ack handlers share one pattern: check the expected state, send the next request,
            // then advance the state.
            ChannelMessage.OnGWChannelListReq();
            m_CurState = LoginState.RequestChannel;

            Singleton<LogManager>.instance.DebugLogError("Waiting for Channel List ..... ");
        }
    }

    private void OnChannelAck(params object[] objs)
    {
        Singleton<LogManager>.instance.DebugLogError(" Channel List is OK..... ");
        // 请求屏蔽开关信息
        if (m_CurState == LoginState.RequestChannel)
        {
            GameCommonMessage.OnRequestVersionShiled();
            m_CurState = LoginState.RequestVersionShiled;

            Singleton<LogManager>.instance.DebugLogError("Waiting for VersionShiled..... ");
        }
    }

    private void OnVersionShiledAck(params object[] objs)
    {
        Singleton<LogManager>.instance.DebugLogError(" VersionShiled is OK..... ");
        //进入小屋界面
        if (m_CurState == LoginState.RequestVersionShiled)
        {
            //铭文玩法控制初始化
            SingletonBehaviour<GameMainControl>.instance.InitGameControl();

            // Finish is set before LoginEnd runs, so a repeated version-shield ack cannot run
            // LoginEnd twice.
            m_CurState = LoginState.Finish;
            LoginEnd();

            Singleton<LogManager>.instance.DebugLogError("Go 3D CommunityHall.... ");
        }
    }

    /// <summary>
    /// Sends the closing socket messages, submits m_PlayerState (0 for a new player, 1 otherwise),
    /// resets music and backpack data through events, reads the social text and then raises
    /// ROOM_GOTO into the interactive community state.
    /// </summary>
    private void LoginEnd()
    {
        //发送选门
        Singleton<ClientSocket>.instance.SendMessage(5000, 64, 0);
        Singleton<LogManager>.instance.DebugLogError(DataShortcut.GetMyDatail().M_NickName + "  " + DataShortcut.GetMyDatail().M_VIPLevel);

        //向服务器发送个人信息,发送NewbyI
        DataShortcut.GetMyDatail().submitExtendData(m_PlayerState);

        // 请求兑换次数
        Singleton<ClientSocket>.instance.SendMessage(5000, 84);

        //发送GameEvent.MUSICPLAY_PLAY_CLICK的Event.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MUSICPLAY_PLAY_CLICK, 0);
        //发送GameEvent.BACKPACK_RESET_AVATAR_DATA的Event.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.BACKPACK_RESET_AVATAR_DATA);
        //发送GameEvent.BACKPACK_RESET_PROP_DATA的Event.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.BACKPACK_RESET_PROP_DATA);

        DataShortcut.M_MsgSocialData.ReadText();

        SceneEnterParams setp = new SceneEnterParams();
        setp.EnterRoom(0, string.Empty);
        //发送GameEvent.ROOM_GOTO的Event.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ROOM_GOTO, State.StateInterActiveCommunity, setp);
    }

    /// <summary>
    /// 服务器变更列表.
    /// </summary>
    /// <param name="objs"></param>
    private void OnServerListClose(params object[] objs)
    {
        // Reconnects with Msg's current values without resetting m_CurState or m_PlayerState.
        acn.RefreshWebLabel(Msg.name);
        Singleton<ClientSocket>.instance.Connect(Msg.address, Msg.port);
    }
}

/*
 * Routes scene changes through a leave step and then an enter step, all driven by game events. A
 * ROOM_GOTO or back event records the target state and, when given, how to enter it. LeaveScene
 * then either asks the server to quit the current room or calls GoToNextScene directly, and the
 * server's leave reply (ROOM_OUTOF_ACK) also lands in GoToNextScene. GoToNextScene sends the
 * create, enter or fast-join request that the target room kind needs; targets that are not rooms
 * finish at once through GoToSceneAck, which switches scenes via SwitchSceneManager. m_NextState
 * and m_SceneEnterParams are shared by all these handlers, so a new ROOM_GOTO before an ack
 * arrives changes what that ack switches to.
 */
using UnityEngine;


public class SceneEnterControl : BaseViewControl<SceneEnterView>
{
    /// <summary>
    /// Target of the pending change. It stays set after a switch, so a later ack or leave reply
    /// that carries no state still acts on it.
    /// </summary>
    State m_NextState = State.StateInterActiveCommunity;
    /// <summary>
    /// Makes the view persist across scene loads on the first init only; later inits skip the call.
    /// </summary>
    bool m_IsFirst = true;
    /// <summary>
    /// Entry data for the pending room target. Only GoToScene replaces it, and only when it is
    /// given a second argument.
    /// </summary>
    SceneEnterParams m_SceneEnterParams = new SceneEnterParams();

    protected override void OnInit()
    {

    }

    protected override void AddEvent()
    {
        AddCreateViewEvent(GameEvent.SCENEENTER_VIEW_CREATE);
        AddOpenViewEvent(GameEvent.SCENEENTER_VIEW_OPEN);
        AddCloseViewEvent(GameEvent.SCENEENTER_VIEW_CLOSE);
        AddCustomerEvent(GameEvent.SCENE_BACK_TO_LAST_MAIN, BackToLastMain);
        AddCustomerEvent(GameEvent.SCENE_BACK_TO_PREVIOUS, BackToPrevious);
        AddCustomerEvent(GameEvent.SCENE_BACK_TO_LAST_SCENE, BackToLastScene);
        // The server's leave-room reply reuses GoToNextScene, so its first argument must be a
        // boxed int result, where 0 means go on entering.
        AddCustomerEvent(GameEvent.ROOM_OUTOF_ACK, GoToNextScene);
        AddCustomerEvent(GameEvent.ROOM_GOTO, GoToScene);
        AddCustomerEvent(GameEvent.ROOM_GOTO_ACK, GoToSceneAck);
        AddCustomerEvent(GameEvent.WORLD_INIT_REQ, OnWordlInitReq);
        AddCustomerEvent(GameEvent.ROOM_CLEAR_DATA, ClearRoomData);
        AddCustomerEvent(GameEvent.BASEROOMPWD_SHOW_PANEL, ShowBaseRoomPwd);
        AddCustomerEvent(GameEvent.ENTER_ROOM_PWD_OPEN, OnEnterMJRoomPwdOpen);
        AddCustomerEvent(GameEvent.SCENEENTER_SELECT_CHANNEL, SelectChannel);
    }

    protected override void OnCreateView(params object[] objs)
    {
    }

    protected override void OnInitView(params object[] objs)
    {
        if (acn != null)
        {
            if (m_IsFirst)
            {
                m_IsFirst = false;
                // Keeps the view, and with it the two password popups, alive across scene loads,
                // so they can still open after a switch.
                acn.ViewDontDestroyOnLoad();
            }
        }
        else
        {
            Singleton<LogManager>.instance.DebugLogError("SceneEnter View Missing!");
        }
    }

    protected override void OnUpdate()
    {
    }

    public override void Reset()
    {
    }

    void BackToLastMain(params object[] objs)
    {
        State state = Singleton<SwitchSceneManager>.instance.GetLastMainState();
        Singleton<LogManager>.instance.DebugLogError("BackToLastMain Scene :" + state);
        BackToScene(state);
    }

    void BackToPrevious(params object[] objs)
    {
        State state = Singleton<SwitchSceneManager>.instance.GetPreviousScene();
        Singleton<LogManager>.instance.DebugLogError("BackToPrevious Scene :" + state);
        BackToScene(state);
    }

    void BackToLastScene(params object[] objs)
    {
        State state = Singleton<SwitchSceneManager>.instance.GetLastState();
        Singleton<LogManager>.instance.DebugLogError("BackToLastScene Scene :" + state);
        BackToScene(state);
    }

    /// <summary>
    /// The community is always entered fresh, with room id 0 and an empty password. Every other
    /// state reuses whatever m_SceneEnterParams already holds.
    /// </summary>
    void BackToScene(State scene)
    {
        if (scene == State.StateInterActiveCommunity)
        {
            SceneEnterParams param = new SceneEnterParams();
            param.EnterRoom(0, string.Empty);
            GoToScene(scene, param);
        }
        else
        {
            GoToScene(scene);
        }
    }

    /// <summary>
    /// States that need a server leave or enter request: basic room, wedding, community, mahjong
    /// and world room.
    /// </summary>
    bool IsInRoom(State state)
    {
        return state == State.StateRoom || state == State.StateWedding || state == State.StateInterActiveCommunity || state == State.StateMahjong || state == State.StateWorldRoom;
    }
    /// <summary>
    /// True when the pending target is one of the game states; LeaveScene then skips the leave
    /// request even when the player is in a room.
    /// </summary>
    bool NextSceneDance()
    {
        return m_NextState == State.StateGame || m_NextState == State.StateBattleGame || m_NextState == State.StateClubGame || m_NextState == State.StateGuideGame || m_NextState == State.StateLadderGame || m_NextState == State.StateRiftGame || m_NextState == State.StateScoreGame;
    }

    
    /// <summary>
    /// Handler for ROOM_GOTO. objs[0] must be a State, and the optional objs[1] must be a
    /// SceneEnterParams.
    /// </summary>
    void GoToScene(params object[] objs)
    {
        m_NextState = (State)objs[0];
        // With no params the last ones stay, so going back to a room enters it as it was entered.
        if (objs.Length > 1)
        {
            m_SceneEnterParams = (SceneEnterParams)objs[1];
        }
        LeaveScene();
    }

    /// <summary>
    /// objs[0] is the int result, and an optional objs[1] replaces the target. Result 0 switches to
    /// m_NextState unless it is StateInvalid; any other result shows its error text.
    /// </summary>
    void GoToSceneAck(params object[] objs)
    {
        int result = (int)objs[0];
        if (objs.Length > 1)
        {
            m_NextState = (State)objs[1];
        }

        if (result == 0)
        {
            if (m_NextState != State.StateInvalid)
            {
                Singleton<SwitchSceneManager>.instance.GotoNextScene(m_NextState);
            }
        }
        else if(result == 100012244)
        {
            PromptDlg.getInstance.initSimple(MessageErrorHandler.GetErrorString(result), -250f);
            // For this one result code the player is also sent to login, unless the current state
            // already is login, so a repeated ack does not reload the login scene.
            if (Singleton<SwitchSceneManager>.instance.GetCurState() == State.StateLogin)
                return;
            Singleton<SwitchSceneManager>.instance.GotoNextScene(State.StateLogin);
        }
        else
        {
            PromptDlg.getInstance.initSimple(MessageErrorHandler.GetErrorString(result), -250f);
        }
    }

    #region Leave Scene

    /// <summary>
    /// A leave request goes out only when the current state is a room, the target is not, and the
    /// target is not a game state. Example: StateMahjong to StateLobby sends OnLeaveRoomReq and
    /// stops here, while StateRoom to StateWedding calls GoToNextScene(0) at once.
    /// </summary>
    void LeaveScene()
    {
        State curState = Singleton<SwitchSceneManager>.instance.GetCurState();
        bool isCurInRoom = IsInRoom(curState);
        bool isNextInRoom = IsInRoom(m_NextState);
        if (isNextInRoom || !isCurInRoom || NextSceneDance())
        {
            GoToNextScene(0);
            return;
        }

        switch (curState)
        {
            case State.StateRoom:
            case State.StateWedding:
                RoomMessage.RM_OUTOF_REQ();
                break;
            case State.StateMahjong:
                MahjongRoomMsg.OnLeaveRoomReq();
                break;
            case State.StateInterActiveCommunity:
                InterActiveCommunityMsg.OnNewSceneQuitReq();
                break;
            case State.StateWorldRoom:
                WorldRoomMsg.LeaveWorldRoomReq();
                break;
            default:
                {
                    GoToNextScene(0);
                }
                break;

        }
    }

    #endregion

    #region Enter Scene

    /// <summary>
    /// objs[0] is a result code: 0 sends the entry request for m_NextState, 1 shows a fixed prompt,
    /// and any other value shows its error text.
    /// </summary>
    void GoToNextScene(params object[] objs)
    {
        int result = (int)objs[0];
        if (result == 0)
        {
            {
                // While the mahjong lobby data is not initialised, players at or above the
                // member-ID level get a world init request instead, and this call enters nothing.
                if (!DataShortcut.M_MahjongLobbyData.M_Init && DataShortcut.GetMyDetail().M_Level >= Singleton<GlobalManager>.instance.M_RegistMemberIDLevel)
                {
                    OnWordlInitReq(m_NextState);
                    return;
                }

                switch (m_NextState)
                {
                    case State.StateInterActiveCommunity:
                        {
                            // The community is entered with the stored room id and the community
                            // type that SwitchSceneManager reports.
                            int communityType = Singleton<SwitchSceneManager>.instance.GetEnterInterActiveCommunityType();
                            InterActiveCommunityMsg.OnNewSceneEnterReq(NEW_SCENE_ENUM.INTER_ACTIVE_COMMUNITY, m_SceneEnterParams.M_RoomId, communityType);
                            break;
                        }
                    case State.StateMahjong:
                        {
                            // The entry mode comes from whichever SceneEnterParams setter ran
                            // last. A params object whose setters never ran keeps the enum's
                            // default value, and if that matches no case, nothing is sent.
                            switch (m_SceneEnterParams.M_RoomEnterType)
                            {
                                case RoomEnterType.Create:
                                    {
                                        short createType = 1;
                                        MahjongRoomMsg.OnCreateRoomReq(createType, m_SceneEnterParams.M_ChannelId, m_SceneEnterParams.M_Pwd);
                                    }
                                    break;
                                case RoomEnterType.Enter:
                                    MahjongRoomMsg.OnEnterRoomReq(m_SceneEnterParams.M_RoomId, m_SceneEnterParams.M_Pwd);
                                    break;
                                case RoomEnterType.Fast:
                                    MahjongRoomMsg.OnFastEnterRoomReq(m_SceneEnterParams.M_ChannelId);
                                    break;
                            }
                        }
                        break;
                    case State.StateRoom:
                    case State.StateWedding:
                        {
                            switch (m_SceneEnterParams.M_RoomEnterType)
                            {
                                case RoomEnterType.Create:
                                    // Base and wedding rooms have no fast mode, so a Fast entry
                                    // sends nothing for them.
                                    RoomMessage.XG_ROOMCREATE_REQ(m_SceneEnterParams.M_RoomName, m_SceneEnterParams.M_Pwd, m_SceneEnterParams.M_RoomType);
                                    break;
                                case RoomEnterType.Enter:
                                    RoomMessage.RM_INTO_REQ(m_SceneEnterParams.M_RoomId, m_SceneEnterParams.M_Pwd);
                                    break;
                            }
                        }
                        break;
                    case State.StateWorldRoom:
                        {
                            switch (m_SceneEnterParams.M_RoomEnterType)
                            {
                                case RoomEnterType.Create:
                                    // When CreateWorldRoom or FastWorldRoom filled the params,
                                    // M_ChannelId holds their mode byte, so this cast gives it
                                    // back unchanged.
                                    WorldRoomMsg.SendCreateReq((byte)m_SceneEnterParams.M_ChannelId, m_SceneEnterParams.M_Pwd);
                                    break;
                                case RoomEnterType.Enter:
                                    WorldRoomMsg.OnAddRoomReq(m_SceneEnterParams.M_RoomId, m_SceneEnterParams.M_Pwd);
                                    break;
                                case RoomEnterType.Fast:
                                    WorldRoomMsg.SendQuickAddWorldRoomReq((byte)m_SceneEnterParams.M_ChannelId);
                                    break;
                            }
                        }
                        break;
                    default:
                        // Targets that are not rooms need no server entry request, so they finish
                        // at once as a successful ack.
                        GoToSceneAck(0);
                        break;
                }

            }
        }
        else if (result == 1)
        {
            PromptDlg.getInstance.initSimple(LanguageKey.LANGUUAGE_KEY_226, -250f);
        }
        else
        {
            PromptDlg.getInstance.initSimple(MessageErrorHandler.GetErrorString(result), -250f);
        }
    }

    /// <summary>
    /// Records objs[0] as the target and sends the world init request, under the same lobby-init
    /// and level check as GoToNextScene; when the check fails, the event does nothing.
    /// </summary>
    void OnWordlInitReq(params object[] objs)
    {
        if (!DataShortcut.M_MahjongLobbyData.M_Init && DataShortcut.GetMyDetail().M_Level >= Singleton<GlobalManager>.instance.M_RegistMemberIDLevel)
        {
            m_NextState = (State)objs[0];
            SocialMessage.OnWorldInitReq();
        }
    }
    #endregion

    /// <summary>
    /// Resets the cached data of the room kind given in objs[0]. World, base and wedding rooms
    /// share one room data store, and any other state clears nothing.
    /// </summary>
    void ClearRoomData(params object[] objs)
    {
        State state = (State)objs[0];
        switch (state)
        {
            case State.StateWorldRoom:
            case State.StateRoom:
            case State.StateWedding:
                DataShortcut.M_RoomData.Reset();
                break;
            case State.StateInterActiveCommunity:
                DataShortcut.M_InterActiveTaskData.Reset();
                DataShortcut.M_InterActiveCommunityData.Reset();
                break;
            case State.StateMahjong:
                DataShortcut.M_MahjongRoomData.Reset();
                DataShortcut.M_MahjongUserDetailData.Reset();
                break;
        }
    }

    /// <summary>
    /// objs[0] must be a boxed int index; it is forwarded to the password view's create event
    /// before the popup opens.
    /// </summary>
    void ShowBaseRoomPwd(params object[] objs)
    {
        int index = (int)objs[0];
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.BASEROOMPWD_VIEW_CREATE, index);
        acn.ShowBaseRoomPwd();
    }

    void OnEnterMJRoomPwdOpen(params object[] objs)
    {
        acn.ShowMahjongRoomId();
    }

    #region Select Channel

    /// <summary>
    /// objs[0] and objs[1] must be boxed ushort values, because unboxing to a different integer
    /// type throws. The current channel is left before the new one is selected.
    /// </summary>
    void SelectChannel(params object[] objs)
    {
        ushort ownerId = (ushort)objs[0];
        ushort GSCode = (ushort)objs[1];
        ChannelMessage.XG_CHANNELOUT_REQ();            // 清理之前请求到的数据Model
        ChannelMessage.GW_CHANNELSEL_REQ(ownerId, GSCode);       // 选择当前调共频道

    }

    #endregion


}
/// <summary>
/// Each setter sets the entry type plus its own fields only. Fields written by earlier calls keep
/// their values.
/// </summary>
public class SceneEnterParams
{
    int m_RoomId;
    string m_RoomName;
    string m_Pwd;
    int m_ChannelId;
    RoomEnterType m_RoomEnterType;

    ROOM_TYPE m_RoomType;

    public int M_RoomId { get { return m_RoomId; } }
    public string M_RoomName { get { return m_RoomName; } }
    public string M_Pwd { get { return m_Pwd; } }
    public int M_ChannelId { get { return m_ChannelId; } }
    public RoomEnterType M_RoomEnterType { get { return m_RoomEnterType; } }

    public ROOM_TYPE M_RoomType { get { return m_RoomType; } }

    public void CreateBaseRoom(string roomName, string pwd,ROOM_TYPE roomType)
    {
        m_RoomEnterType = RoomEnterType.Create;
        m_RoomName = roomName;
        m_Pwd = pwd;
        m_RoomType = roomType;
    }

    public void EnterRoom(int roomId, string pwd)
    {
        m_RoomEnterType = RoomEnterType.Enter;
        m_RoomId = roomId;
        m_Pwd = pwd;
    }

    public void CreateMahjongRoom(int channelId, string pwd)
    {
        m_RoomEnterType = RoomEnterType.Create;
        m_ChannelId = channelId;
        m_Pwd = pwd;
    }

    public void FastMahjongRoom(int channelId)
    {
        m_RoomEnterType = RoomEnterType.Fast;
        m_ChannelId = channelId;
    }

    /// <summary>
    /// The world room mode is stored in the channel id field, and GoToNextScene reads it back from
    /// there.
    /// </summary>
    public void CreateWorldRoom(byte mode, string pwd)
    {
        m_RoomEnterType = RoomEnterType.Create;
        m_ChannelId = mode;
        m_Pwd = pwd;
    }

    public void FastWorldRoom(byte mode)
    {
        m_RoomEnterType = RoomEnterType.Fast;
        m_ChannelId = mode;
    }
}
/// <summary>
/// Raises the open event from Awake with itself as the argument and the close event from OnDestroy,
/// so the control learns of the view through events alone.
/// </summary>
public class SceneEnterView : BaseView
{
    [SerializeField]
    Popup m_MahjongRoomId;
    [SerializeField]
    Popup m_BaseRoomPwd;

    void Awake()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SCENEENTER_VIEW_OPEN, this);
    }

    void OnDestroy()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SCENEENTER_VIEW_CLOSE);
    }

    public void ViewDontDestroyOnLoad()
    {
        DontDestroyOnLoad(this);
    }

    public void ShowBaseRoomPwd()
    {
        m_BaseRoomPwd.Open();
    }

    public void ShowMahjongRoomId()
    {
        m_MahjongRoomId.Open();
    }
}

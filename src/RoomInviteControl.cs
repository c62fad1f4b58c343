/*
 * Shows an incoming room invitation as a popup panel with a countdown, and turns the player's
 * answer into game requests. OnInviteAck stores the received InviteInfo and picks localized body
 * text by room type. Once SwitchSceneManager reports idle, it loads and instantiates the
 * PanelInvite prefab. When the view is initialised, RefreshUI fills it in and fixes the deadline.
 * OnUpdate then drives the countdown slider until the deadline passes or an operation ack arrives;
 * both end in OnInviteOperAck, which starts the closing tween, and when that tween reports it
 * finished closing, the panel object is destroyed.
 */
using System.Collections;

public class RoomInviteControl : BaseViewControl<RoomInviteView>
{
    private const string BundleName = "DialogPrefabs/Mahjong/PanelInvite";
    private const string AssetName = "PanelInvite";

    private string m_Content;

    /// <summary>
    /// True from the moment an invite ack is accepted until OnInviteOperAck or Reset clears it;
    /// OnUpdate, RefreshUI and OnInviteOperAck do nothing while it is false.
    /// </summary>
    private bool m_IsLeftTime = false;
    /// <summary>
    /// Absolute deadline in Time.time seconds, not a duration; it is zero until RefreshUI first
    /// sets it, and OnUpdate skips any value of zero or below.
    /// </summary>
    private float m_InviteLeftTime = 0;

    /// <summary>
    /// Replaced by the object carried in each accepted invite ack; the confirm, reduce and refresh
    /// paths all read the most recent one.
    /// </summary>
    private InviteInfo m_InviteInfo = new InviteInfo();

    protected override void OnInit()
    {
        SetActive(true);
    }

    protected override void AddEvent()
    {
        AddCreateViewEvent(GameEvent.ROOMINVITE_VIEW_CREATE);
        AddOpenViewEvent(GameEvent.ROOMINVITE_VIEW_OPEN);
        AddCloseViewEvent(GameEvent.ROOMINVITE_VIEW_CLOSE);
        //Game Event
        AddCustomerEvent(GameEvent.ROOMINVITE_GS_REQ_CLICK, new EventHandler(OnInviteReqClick));
        AddCustomerEvent(GameEvent.WORLD_FRIEND_INVITE_ACK, new EventHandler(OnInviteAck));
        //View Event
        AddSingleViewEvent(GameEvent.ROOMINVITE_REDUSE_CLICK, new EventHandler(OnReduceClick));
        AddSingleViewEvent(GameEvent.ROOMINVITE_CONFIRM_CLICK, new EventHandler(OnConfirmClick));
        AddSingleViewEvent(GameEvent.ROOMINVITE_OPER_ACK, new EventHandler(OnInviteOperAck));
        AddSingleViewEvent(GameEvent.ROOMINVITE_TWEEN_POS_FINISHED, new EventHandler(OnTweenPosFinished));
    }

    /// <summary>
    /// Starts the countdown at the moment the view is filled: with a configured duration of 10 and
    /// Time.time at 100, the deadline becomes 110. The arguments are ignored, and nothing happens
    /// unless an invite is live.
    /// </summary>
    private void RefreshUI(params object[] objs)
    {
        if (m_IsLeftTime)
        {
            m_InviteLeftTime = Singleton<GlobalManager>.instance.M_InviteLeftTime + UnityEngine.Time.time;
            acn.RefreshInviteContent(m_InviteInfo.M_Nickname, m_Content, Singleton<ServerManager>.instance.GetServerNameByGSCode(m_InviteInfo.M_GSCode));
        }
    }
    //===================Event Response================
    protected override void OnCreateView(params object[] objs)
    {
         
    }
    /// <summary>
    /// Refreshes only when acn is set; otherwise it logs an error and the deadline is not reset.
    /// </summary>
    protected override void OnInitView(params object[] objs)
    {        
        if (acn != null)
        {
            RefreshUI();
        }
        else
        {
            Singleton<LogManager>.instance.DebugLogError("RoomInvite View Missing!");
        }
    }

    protected override void OnUpdate()
    {
        if (!m_IsLeftTime)
            return;
        if (acn == null)
            return;
        if (m_InviteLeftTime <= 0)
            return;
        // The remaining fraction of the configured duration drives the slider: deadline 110, now
        // 104 and duration 10 give 6 seconds left and a slider value of 0.6.
        float leftTime = m_InviteLeftTime - UnityEngine.Time.time;
        if (leftTime > 0)
        {
            float value = leftTime / Singleton<GlobalManager>.instance.M_InviteLeftTime;
            acn.RefreshLeftTime(value);
        }
        else
        {
            // Expiry is handled exactly like a server operation ack: it starts the closing tween
            // and clears m_IsLeftTime, so this branch runs only once.
            OnInviteOperAck();
        }
    }

    public override void Reset()
    {
        // Clearing the flag first stops OnUpdate and the other handlers from acting on an invite
        // whose panel asset is being unloaded.
        m_IsLeftTime = false;
        UnLoadAssest();
    }

    //===================Game Event====================
    void OnInviteReqClick(params object[] objs)
    {
        // The request payload is positional: room type, target user index, server code and room
        // password, in that order. The room type is narrowed to a byte for the message.
        InviteRoomType roomType = (InviteRoomType)objs[0];
        int userIndex = (int)objs[1];
        int gsCode = (int)objs[2];
        string pwd = (string)objs[3];
        SocialMessage.OnWorldInviteReq((byte)roomType, userIndex, gsCode, pwd);
    }
    void OnInviteAck(params object[] objs)
    {
        // Invites that arrive in the ladder or rift game states are dropped entirely, leaving the
        // current invite and flag untouched.
        if (IsInDanceScene())
            return;
        m_InviteInfo = (InviteInfo)objs[0];
        m_IsLeftTime = true;

        // A room type not listed here leaves m_Content holding the text of the previous invite.
        switch (m_InviteInfo.M_RoomType)
        {
            case InviteRoomType.BaseRoom:
                m_Content = UserMgr.getInstance.languageReader[LanguageKey.LANGUUAGE_KEY_168];
                break;
            case InviteRoomType.MJRoom:
                int channelScore = DataShortcut.M_MahjongLobbyData.GetChannelInfo(m_InviteInfo.M_ChannelId).score;
                // For mahjong rooms, the text is formatted with the channel's score as argument 0
                // and the room id as argument 1.
                m_Content = string.Format(UserMgr.getInstance.languageReader[LanguageKey.MJ_ROOM_INVITE_ACK], channelScore, m_InviteInfo.M_RoomId);
                break;
            case InviteRoomType.InterActiveCommunity:
                m_Content = UserMgr.getInstance.languageReader[LanguageKey.COMMUNITY_ROOM_INVITE_ACK];
                break;
            case InviteRoomType.WorldRoom:
                m_Content = UserMgr.getInstance.languageReader[LanguageKey.INVITE_WORLD_ROOM_MODE];
                break;
        }

        // The coroutine runs on the AssetUpdate behaviour, so the panel load waits until any scene
        // switch in progress has ended before it begins.
        SingletonBehaviour<AssetUpdate>.instance.StartCoroutine(IsLoadingSceneFinish());
    }

    IEnumerator IsLoadingSceneFinish()
    {
        while (!Singleton<SwitchSceneManager>.instance.IsIdle())
        {
            // Polls once per frame until the scene manager is idle.
            yield return 1;
        }
        LoadAssest();
    }

    //===================View Event====================
    void OnConfirmClick(params object[] objs)
    {
        SceneEnterParams param = new SceneEnterParams();
        // The same room id and password are passed for every room type that reaches ROOM_GOTO.
        param.EnterRoom(m_InviteInfo.M_RoomId, m_InviteInfo.M_Pwd);

        State gotoState = State.StateInvalid;

        switch (m_InviteInfo.M_RoomType)
        {
            case InviteRoomType.BaseRoom:

                UserDetail userDetail = DataShortcut.GetMyDetail();
                int channelId = userDetail.GetChannelID();
                int panId = userDetail.GetPlanetID();

                // When the player is on a different planet or channel than the inviter, the target
                // room is stored as chase data and a channel switch is requested instead of a
                // direct room jump. The method then returns without raising ROOM_GOTO.
                if (channelId != m_InviteInfo.M_ChannelId || panId != m_InviteInfo.M_PanId)
                {
                    ChaseRoomData roomData = DataShortcut.M_ChaseRoomData;
                    roomData.SetRoomType(ChaseRoomType.BaseRoom);
                    roomData.UpdateChaseRoomInfo(m_InviteInfo.M_ChannelId, m_InviteInfo.M_PanId, m_InviteInfo.M_RoomId, false, m_InviteInfo.M_Pwd);
                    // Both ids are cast to ushort, so values above 65535 keep only their low 16
                    // bits.
                    Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SCENEENTER_SELECT_CHANNEL, (ushort)m_InviteInfo.M_PanId, (ushort)m_InviteInfo.M_ChannelId);
                    return;
                }
                else
                {
                    gotoState = State.StateRoom;
                }
                break;
            case InviteRoomType.MJRoom:
                gotoState = State.StateMahjong;
                break;
            case InviteRoomType.InterActiveCommunity:
                gotoState = State.StateInterActiveCommunity;
                break;
            case InviteRoomType.WorldRoom:
                gotoState = State.StateWorldRoom;
                break;
        }
        // A room type not handled by the switch still reaches here, with State.StateInvalid.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ROOM_GOTO, gotoState, param);
    }
    void OnReduceClick(params object[] objs)
    {
        // Sends the decline without closing the panel itself; the panel closes when
        // ROOMINVITE_OPER_ACK is received.
        SocialMessage.OnWorldInviteOperReq(m_InviteInfo.M_GSCode, m_InviteInfo.M_UserIndex, InviteOper.Reduce);
    }
    void OnInviteOperAck(params object[] objs)
    {
        // The flag prevents a second close when both the timeout and the ack arrive.
        if (m_IsLeftTime)
        {
            m_IsLeftTime = false;
            acn.OnViewClose();
        }
    }

    //===================Self Defined Methods ===========
    
    private void OnTweenPosFinished(params object[] objs)
    {
        // The view reports the direction of the tween that just ended; false means the panel
        // finished sliding closed, so its object is destroyed.
        bool play = (bool)objs[0];
        if (play == false)
        {
            UnloadPanelRes();
        }
    }
    
    //===============Load Asset==================
    void LoadAssest()
    {
        // The folder setting lives on the shared AssetManager singleton and is set again before
        // every load.
        Singleton<AssetManager<UnityEngine.GameObject>>.instance.folder = "Data";
        Singleton<AssetManager<UnityEngine.GameObject>>.instance.LoadAsset(SingletonBehaviour<AssetUpdate>.instance, BundleName, AssetName, OnLoadFinish);
    }

    void OnLoadFinish(UnityEngine.GameObject asset, params object[] objs)
    {
        // The created instance is not kept here; the view announces itself to the controller from
        // its own Awake.
        UnityEngine.Object.Instantiate(asset);
    }

    void UnLoadAssest()
    {
        // Passes the same bundle, asset and callback that LoadAssest used.
        Singleton<AssetManager<UnityEngine.GameObject>>.instance.Unload(BundleName, AssetName, OnLoadFinish);
    }
    void UnloadPanelRes()
    {
        if (acn != null)
        {
            // Destroys the whole panel object immediately, which makes the view raise
            // ROOMINVITE_VIEW_CLOSE from its OnDestroy.
            UnityEngine.Object.DestroyImmediate(acn.gameObject);
        }
    }

    //===============Tool Methods==================
    bool IsInDanceScene()
    {
        // Returns true only for a ladder or rift state followed by a ladder game or rift game
        // state, in any pairing, such as last StateLadder with current StateRiftGame.
        State curState = Singleton<SwitchSceneManager>.instance.GetCurState();
        State lastState = Singleton<SwitchSceneManager>.instance.GetLastState();
        if ((lastState == State.StateLadder || lastState == State.StateRift)
            && (curState == State.StateLadderGame || curState == State.StateRiftGame))
        {
            return true;
        }
        return false;
    }
}

/// <summary>
/// Read-only holder for one invitation. Its fields are written only through the SetRoomInfo
/// overloads, and any field an overload does not write keeps its default, such as room id -1 and
/// planet and channel 0.
/// </summary>
public class InviteInfo
{
    private InviteRoomType m_RoomType;

    private string m_Nickname = string.Empty;
    private int m_UserIndex = 0;

    private int m_GSCode = 0;

    private int m_RoomId = -1;
    private string m_Pwd = string.Empty;

    private int m_PanId = 0;
    private int m_ChannelId = 0;

    public InviteRoomType M_RoomType
    {
        get { return m_RoomType; }
    }
    public string M_Nickname
    {
        get { return m_Nickname; }
    }
    public int M_UserIndex
    {
        get { return m_UserIndex; }
    }
    public int M_RoomId
    {
        get { return m_RoomId; }
    }
    public string M_Pwd
    {
        get { return m_Pwd; }
    }
    public int M_GSCode
    {
        get { return m_GSCode; }
    }

    public int M_PanId
    {
        get { return m_PanId; }
    }
    public int M_ChannelId
    {
        get { return m_ChannelId; }
    }

    public void SetRoomInfo(InviteRoomType roomType, int gsCode, string nickname, int userIndex, int roomId, string pwd)
    {
        m_RoomType = roomType;
        m_GSCode = gsCode;
        m_Nickname = nickname;
        m_UserIndex = userIndex;
        m_RoomId = roomId;
        m_Pwd = pwd;
    }
    /// <summary>
    /// Each longer overload chains to the shorter one and then adds one field, so the
    /// eight-argument form sets all eight fields.
    /// </summary>
    public void SetRoomInfo(InviteRoomType roomType, int gsCode, string nickname, int userIndex, int roomId, string pwd, int channelId)
    {
        SetRoomInfo(roomType, gsCode, nickname, userIndex, roomId, pwd);
        m_ChannelId = channelId;
    }
    /// <summary>
    /// Takes the planet id before the channel id, and passes the channel on to the seven-argument
    /// form.
    /// </summary>
    public void SetRoomInfo(InviteRoomType roomType, int gsCode, string nickname, int userIndex, int roomId, string pwd, int panId, int chanelId)
    {
        SetRoomInfo(roomType, gsCode, nickname, userIndex, roomId, pwd, chanelId);
        m_PanId = panId;
    }

}

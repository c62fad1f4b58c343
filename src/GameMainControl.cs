/*
 * Runs the client's per-frame loop and owns three groups of BaseControl objects: system, pre-game
 * and in-game. OnAwake builds GameData, then the system group with its wrapper systems, then the
 * pre-game group, and the in-game group is built only when InitGameControl is called. Each frame,
 * Update reads any message from ClientSocket, hands it to GameMessageControl, and then calls
 * Update on the in-game and system controls (the pre-game group is only initialized, never updated
 * here). A small pending-request list of MsgInfo entries, filled through AddWaiting, is cleared by
 * matching replies, by expiry after m_CheckMsgInterval seconds or by disconnection, and
 * MsgIsWaiting reports on it.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Pairs a protocol ID with the Time.time at which it was added or last refreshed, so the pending
/// list can expire old entries.
/// </summary>
class MsgInfo
{
    /// <summary>
    /// Game time in seconds when the entry was created or last refreshed by UpdateTime.
    /// </summary>
    private float m_BeginTime;
    private int m_MsgID;

    public MsgInfo(int msgID)
    {
        m_BeginTime = Time.time;
        m_MsgID = msgID;
    }

    /// <summary>
    /// True while fewer than duration seconds have passed since m_BeginTime. For example, begun at
    /// 10.0 with duration 5: at 14.9 the gap is 4.9 &lt; 5, so it is valid; at 15.0 it is not.
    /// </summary>
    public bool IsVaild(int duration)
    {
        return (Time.time - m_BeginTime) < duration;
    }

    public int GetMsgID()
    {
        return m_MsgID;
    }

    /// <summary>
    /// Called when the same protocol is added again, which keeps the entry alive instead of adding
    /// a duplicate.
    /// </summary>
    public void UpdateTime()
    {
        m_BeginTime = Time.time;
    }
}

public class GameMainControl : SingletonBehaviour<GameMainControl>
{
    public SortedDictionary<int, string> M_DiscreteTips = new SortedDictionary<int, string>();

    /// <summary>
    /// Overwritten from ClientSocket in Update on every frame the socket is not still, possibly
    /// with null, so it holds the latest message read rather than one that was handled.
    /// </summary>
    public static Message message;
    /// <summary>
    /// Dispatches each received message; exceptions it throws are caught in Update.
    /// </summary>
    private GameMessageControl m_GameMessageControl = new GameMessageControl();
    // 不在游戏中的接收已注册的协议
    private List<BaseControl> m_PreGameControlGroup = new List<BaseControl>();
    /// <summary>
    /// In-game controls, built by InitGameControl, updated every frame, and emptied on each
    /// successful socket connect.
    /// </summary>
    private List<BaseControl> m_GameControlGroup = new List<BaseControl>();
    /// <summary>
    /// System controls, built once in OnAwake, updated every frame and left untouched on reconnect.
    /// </summary>
    private List<BaseControl> m_SystemControlGroup = new List<BaseControl>();
    /// <summary>
    /// Pending protocol entries, appended at the end, so index order is the order of first
    /// addition; each ID appears at most once because AddMsg refreshes an existing entry instead of
    /// adding another.
    /// </summary>
    private List<MsgInfo> m_SendMsgs = new List<MsgInfo>();

    /// <summary>
    /// Protocol number and exception text of each failure while handling a message; Update only
    /// ever appends to it.
    /// </summary>
    private List<string> m_ExceptionError = new List<string>();

    private GameData m_GameData;
    private SoundEffectSystem m_SoundSystem;
    private NoticeSystem m_Noticesystem;
    private NumberInput m_NumberInputDlg;
    private TipsSystem m_TipsSystem;
    private PanelBuySystem m_PanelBuySystem;
    private RewardItemSystem m_RewardItemSystem;
    /// <summary>
    /// Expiry time in seconds for pending entries; zero or less turns off expiry in CheckeMsgs. It
    /// is also passed to FriendsBlogHttp when checking for HTTP work in progress.
    /// </summary>
    private int m_CheckMsgInterval;
    /// <summary>
    /// Set and cleared only by ShowWaiting and HideWaiting, independent of the pending list.
    /// </summary>
    private bool m_ShowWaiting;

    /// <summary>
    /// True if any protocol entry is pending, if FriendsBlogHttp reports work in progress for the
    /// interval, or if the manual flag is set. Evaluation short-circuits, so the HTTP check is
    /// skipped while the list is non-empty.
    /// </summary>
    public bool MsgIsWaiting()
    {
        return m_SendMsgs.Count > 0
            || Singleton<FriendsBlogHttp>.instance.HasHttpMsgProcessing(m_CheckMsgInterval)
            || m_ShowWaiting;
    }

    /// <summary>
    /// Rebuilds the pre-game controls and then initializes them in the order they were added.
    /// </summary>
    private void InitPreGameControl()
    {
        // Releases the old instances first, so a repeated call does not leave old and new controls
        // side by side in the list.
        ClearControl(m_PreGameControlGroup);

        m_PreGameControlGroup.Add(new LoginControl());
        m_PreGameControlGroup.Add(new ServerListControl());
        m_PreGameControlGroup.Add(new NewPlayerNewControl());
        m_PreGameControlGroup.Add(new SceneEnterControl());

        // 初始化控制层
        for (int i = 0; i < m_PreGameControlGroup.Count; ++i)
        {
            m_PreGameControlGroup[i].Init();
        }
    }

    /// <summary>
    /// Calls ClearEvents on every control before dropping them, so the list is empty afterwards and
    /// each old control has had its events cleared.
    /// </summary>
    void ClearControl(List<BaseControl> curGroup)
    {
        for (int i = 0; i < curGroup.Count; ++i)
        {
            curGroup[i].ClearEvents();
        }
        curGroup.Clear();
    }

    /// <summary>
    /// Rebuilds the whole in-game group from scratch. After a socket reconnect the group stays
    /// empty and nothing in it is updated until this runs again.
    /// </summary>
    public void InitGameControl()
    {
        ClearControl(m_GameControlGroup);
        // Resets URLConvert's IP dictionary on every rebuild of the in-game group.
        URLConvert.ClearIPDic();
        // 构造控制层

        m_GameControlGroup.Add(new UserControl());
        m_GameControlGroup.Add(new FamilyControl());
        m_GameControlGroup.Add(new CasinoControl());
        m_GameControlGroup.Add(new AutoSpeakersControl());
        m_GameControlGroup.Add(new NiuDanControl());

        m_GameControlGroup.Add(new LadderIntroControl());
        m_GameControlGroup.Add(new LadderControl());
        m_GameControlGroup.Add(new LadderSeasonRewardControl());
        m_GameControlGroup.Add(new LadderRankControl());
        m_GameControlGroup.Add(new ChaseRoomControl());
        m_GameControlGroup.Add(new CommonControl());
        m_GameControlGroup.Add(new LobbyControl());
        m_GameControlGroup.Add(new MarryControl());
        m_GameControlGroup.Add(new PlayerInfoMainControl());
        m_GameControlGroup.Add(new CommunityHallControl());
        m_GameControlGroup.Add(new RoomControl());
        m_GameControlGroup.Add(new StarRankControl());
        m_GameControlGroup.Add(new BadgeControl());
        m_GameControlGroup.Add(new WeddingControl());
        m_GameControlGroup.Add(new SocialControl());
        m_GameControlGroup.Add(new PayControl());
        m_GameControlGroup.Add(new ShopMallControl());
        m_GameControlGroup.Add(new ShopCartControl());
        m_GameControlGroup.Add(new UserDetailControl());
        m_GameControlGroup.Add(new LoversControl());
        m_GameControlGroup.Add(new WeddingShopControl());
        m_GameControlGroup.Add(new PLayerListInvitDlgControl());
        m_GameControlGroup.Add(new AntiPlugControl());
        m_GameControlGroup.Add(new OneYearActivityPanelControl());
        m_GameControlGroup.Add(new WeddingRankControl());
        m_GameControlGroup.Add(new ShopEntryControl());
        m_GameControlGroup.Add(new WeddingRingControl());
        m_GameControlGroup.Add(new DisneyShopControl());
        m_GameControlGroup.Add(new WeddingCommemorativeControl());
        m_GameControlGroup.Add(new ShopFriendListControl());
        m_GameControlGroup.Add(new WeddingFriendControl());
        m_GameControlGroup.Add(new ActivityControl());
        m_GameControlGroup.Add(new CartButtonControl());
        m_GameControlGroup.Add(new MailControl());
        m_GameControlGroup.Add(new ShopFilterSingleSelectionControl()); //商城筛选单选下拉框
        m_GameControlGroup.Add(new ShopFilterMultiSelectionControl()); //商城筛选多选下拉框
        m_GameControlGroup.Add(new BagControl());
        m_GameControlGroup.Add(new LadderShopControl());//天梯豆商店
        m_GameControlGroup.Add(new BagBatchUseControl());
        m_GameControlGroup.Add(new SuperGroupControl());
        m_GameControlGroup.Add(new StarForceControl());
        m_GameControlGroup.Add(new SuperGroupDetailControl());
        m_GameControlGroup.Add(new SuperGroupCreateControl());
        m_GameControlGroup.Add(new SuperGroupInfoControl());
        m_GameControlGroup.Add(new SuperGroupApplyControl());
        m_GameControlGroup.Add(new RenameCardControl());
        m_GameControlGroup.Add(new StateRankControl());
        m_GameControlGroup.Add(new SevenDayGiftControl());
        m_GameControlGroup.Add(new SevenDayRewardControl());
        m_GameControlGroup.Add(new TransfigurationPurchaseControl());
        m_GameControlGroup.Add(new RankEntryControl());
        m_GameControlGroup.Add(new RankRoleShowControl());
        m_GameControlGroup.Add(new WeekRankControl());
		m_GameControlGroup.Add(new BagFilterControl());//背包筛选标签
        m_GameControlGroup.Add(new SuperTeamRankControl()); //超级战队排行榜

        m_GameControlGroup.Add(new ExchangeControl());
        m_GameControlGroup.Add(new MenuControl());
        m_GameControlGroup.Add(new StarEffectControl());
        m_GameControlGroup.Add(new GameSettingControl());
        m_GameControlGroup.Add(new RoomInviteControl());
        m_GameControlGroup.Add(new ActivityRoleShowControl());
        m_GameControlGroup.Add(new RiftShopControl());
        m_GameControlGroup.Add(new FamilyRankControl());
        m_GameControlGroup.Add(new FamilyDetailControl());
        m_GameControlGroup.Add(new LadderTaskControl());
        m_GameControlGroup.Add(new MyFamilyControl());
        m_GameControlGroup.Add(new FamilyInviteControl());
        m_GameControlGroup.Add(new ChannelControl());

        m_GameControlGroup.Add(new FamilyCreateControl());
        m_GameControlGroup.Add(new LadderTaskGetScoreControl());
        m_GameControlGroup.Add(new FamilyChangeMedalControl());
        m_GameControlGroup.Add(new FamilyNoticeControl());
        m_GameControlGroup.Add(new FamilyTaskControl());
        m_GameControlGroup.Add(new DailySignControl());
        m_GameControlGroup.Add(new FamilyContributionControl());
        m_GameControlGroup.Add(new FamilyApplyControl());
        m_GameControlGroup.Add(new MyFamilyManagerControl());
        m_GameControlGroup.Add(new FamilyRankApplyControl());
        m_GameControlGroup.Add(new DressUpControl());
        m_GameControlGroup.Add(new DressUpSpecificControl());
        m_GameControlGroup.Add(new GiftControl());
        m_GameControlGroup.Add(new RoomShopControl());
        m_GameControlGroup.Add(new DressUpPersonalPanelControl());
        m_GameControlGroup.Add(new PlayerGiftControl());
        m_GameControlGroup.Add(new HouseFavouriteEntryControl());
        m_GameControlGroup.Add(new HouseFavouriteRankControl());
        m_GameControlGroup.Add(new RideCompositeControl());
        m_GameControlGroup.Add(new ReplayKitControl());
        m_GameControlGroup.Add(new BannerControl());
        m_GameControlGroup.Add(new BabyBagControl());
        m_GameControlGroup.Add(new BabyShopControl());
        m_GameControlGroup.Add(new BabyStageControl());
        m_GameControlGroup.Add(new BabyChangeNameControl());
        m_GameControlGroup.Add(new BabyHallControl());
        m_GameControlGroup.Add(new BabyAdoptControl());
        m_GameControlGroup.Add(new FriendsBlogControl());
        m_GameControlGroup.Add(new SuperTeamShowSeatControl());
        m_GameControlGroup.Add(new SuperTeamShowMusicControl());
        m_GameControlGroup.Add(new SuperTeamShowControl());
        m_GameControlGroup.Add(new ActiveTaskControl());
        m_GameControlGroup.Add(new ActiveRewardControl());
        m_GameControlGroup.Add(new ActiveTaskPanelControl());
        m_GameControlGroup.Add(new NormalTaskControl());
        m_GameControlGroup.Add(new ActiveCurrentSeasonControl());
        m_GameControlGroup.Add(new MusicListControl());
        m_GameControlGroup.Add(new ShareControl());
        m_GameControlGroup.Add(new SuperTeamShopControl());
        m_GameControlGroup.Add(new AddHeadIconControl());
        m_GameControlGroup.Add(new MusicPlayVoteControl());
        m_GameControlGroup.Add(new SuperTeamShowInfoDailogControl());
        m_GameControlGroup.Add(new SuperTeamDressUpControl()); //超战服饰
        m_GameControlGroup.Add(new SuperTeamDressUpEntryControl());
        m_GameControlGroup.Add(new SuperTeamShowLeaderControl()); //舞台表演
        m_GameControlGroup.Add(new SuperTeamFlagControl()); //战队旗帜
        m_GameControlGroup.Add(new FashionMaualControl()); //时尚手册
        m_GameControlGroup.Add(new StarComposeControl());  //明星打造
        m_GameControlGroup.Add(new BarrageControl()); //弹幕
        //超战评价相关
        m_GameControlGroup.Add(new SuperTeamShowScoreControl());//分数
        m_GameControlGroup.Add(new SuperTeamShowRankControl());//排名
        m_GameControlGroup.Add(new RewardDistributionControl());//奖励发放
        m_GameControlGroup.Add(new SuperTeamShowAwardsControl());//颁奖台
        m_GameControlGroup.Add(new SuperTeamGiftControl()); //超战附加赠送
        m_GameControlGroup.Add(new PlaybackControl());//回放
        m_GameControlGroup.Add(new MusicShareControl());//音乐分享
        m_GameControlGroup.Add(new ReportControl());
        m_GameControlGroup.Add(new SuperTeamShowMarkControl());//超战投票mark
        m_GameControlGroup.Add(new ComposeControl());
        m_GameControlGroup.Add(new GardenControl());
        m_GameControlGroup.Add(new BlackMarketShopControl());
        m_GameControlGroup.Add(new ChatNewDialogControl());
        m_GameControlGroup.Add(new PropertyControl());
        m_GameControlGroup.Add(new SuperTeamShowHelpControl());
        m_GameControlGroup.Add(new SuperTeamShowPlanControl());
        m_GameControlGroup.Add(new SuperTeamShowRoleDetailControl());
        m_GameControlGroup.Add(new MenuContainerControl());
        m_GameControlGroup.Add(new SuperTeamShowTutorialControl());

        // 朋友圈
        m_GameControlGroup.Add(new IdentifyCodeControl()); //验证码
        m_GameControlGroup.Add(new FriendsBlogPhotoPreviewControl()); //朋友圈图片预览
        m_GameControlGroup.Add(new FriendsBlogHomePageControl()); //朋友圈主页

        m_GameControlGroup.Add(new FriendsBlogSendDynamicControl()); //发送动态ctr
        m_GameControlGroup.Add(new FriendsPhotoControl()); //相册ctr
        m_GameControlGroup.Add(new FriendsBlogSocialControl()); //社交菜单ctr
        m_GameControlGroup.Add(new FriendsDressUpControl());  //朋友换装ctr

        m_GameControlGroup.Add(new FriendsBlogUserControl()); //战友ctr

        m_GameControlGroup.Add(new FriendsBlogDynamicDetailControl()); //动态详情ctr
        m_GameControlGroup.Add(new FriendsGiftSendControl());
        m_GameControlGroup.Add(new FriendsBlogPersonCardControl());
        m_GameControlGroup.Add(new FriendsBlogListControl());
        m_GameControlGroup.Add(new FriendsBlogMusicShareControl());
        m_GameControlGroup.Add(new FriendsBlogSettingControl());

        m_GameControlGroup.Add(new FriendsBlogCommentListControl());
        m_GameControlGroup.Add(new FriendsBlogCommentControl());
        m_GameControlGroup.Add(new FriendsBlogTransControl());
        m_GameControlGroup.Add(new FriendsBlogGPSControl());
        m_GameControlGroup.Add(new FriendsBlogRemindControl());
        m_GameControlGroup.Add(new FriendsBlogCommentIsLikeControl());

        m_GameControlGroup.Add(new FriendsBlogDynamicDetailDynamicControl());
        m_GameControlGroup.Add(new FriendsBlogDynamicControl());
        m_GameControlGroup.Add(new FriendsBlogCommentsDataControl());
        m_GameControlGroup.Add(new FriendsblogReplyCommentControl());
        m_GameControlGroup.Add(new FriendsBlogSearchUserControl());
        m_GameControlGroup.Add(new FriendsBlogDraftBoxControl());
        m_GameControlGroup.Add(new FriendsBlogMyDynamicControl());

        m_GameControlGroup.Add(new FriendsMarkControl()); //好友冰墙ctr
        m_GameControlGroup.Add(new FriendsGiftRankControl());
        m_GameControlGroup.Add(new IceBoxSingleControl());//冰墙单三件
        m_GameControlGroup.Add(new IceBoxControl());//冰墙
        m_GameControlGroup.Add(new FriendsBlogRankPageControl());

        m_GameControlGroup.Add(new FragmentComposeControl());
        m_GameControlGroup.Add(new FriendsBlogGiftboxControl());
        m_GameControlGroup.Add(new friendmarkdetailControl());
        //Magicroom
        m_GameControlGroup.Add(new MagicroomControl());
        m_GameControlGroup.Add(new MemberRechargeControl());
        m_GameControlGroup.Add(new VipRechargeControl());
        m_GameControlGroup.Add(new RechargeEntryControl());
        //送花
        m_GameControlGroup.Add(new GiveFlowerControl());

        m_GameControlGroup.Add(new MahjongControl());
        m_GameControlGroup.Add(new MahjongHelpControl());
        m_GameControlGroup.Add(new MahjongProcessControl());

        m_GameControlGroup.Add(new ChatDetailNewControl());
        m_GameControlGroup.Add(new SocialSearchUserControl());


        m_GameControlGroup.Add(new MahjongLobbyControl());
        m_GameControlGroup.Add(new MahjongPlayerControl());
        m_GameControlGroup.Add(new MahjongSoundControl());
        m_GameControlGroup.Add(new MahjongRoomControl());
        m_GameControlGroup.Add(new MahJongShopControl());
        m_GameControlGroup.Add(new MJGameOverCalControl());
        m_GameControlGroup.Add(new MahjongUserDetailControl());
        m_GameControlGroup.Add(new MahjongEffectControl());
        m_GameControlGroup.Add(new MahjongWelfareControl());
        m_GameControlGroup.Add(new MahjongRoomGamingInfoControl());
        m_GameControlGroup.Add(new MahjongTingPaiControl());
        m_GameControlGroup.Add(new MahjongMenuControl());
        m_GameControlGroup.Add(new MahjongRoomSettingControl());
        m_GameControlGroup.Add(new MahjongDefeatControl());
        m_GameControlGroup.Add(new Mahjong_biduihuanControl());

        m_GameControlGroup.Add(new EffectExtractControl());
        m_GameControlGroup.Add(new EffectBagControl());
        m_GameControlGroup.Add(new AvatarEvolutionControl());
        m_GameControlGroup.Add(new NewActivityControl());

        m_GameControlGroup.Add(new WardrobeControl());

        // 自研美妆
        m_GameControlGroup.Add(new BeautyShopControl());

        //社群
        m_GameControlGroup.Add(new InterActiveCommunityControl());
        m_GameControlGroup.Add(new InterActiveCreateFactoryControl());
        m_GameControlGroup.Add(new ServerWeekRankControl());
        m_GameControlGroup.Add(new BlocActivityControl());
        m_GameControlGroup.Add(new InterActiveMenuControl());
        m_GameControlGroup.Add(new InterActivePlayerListControl());
        m_GameControlGroup.Add(new InterActiveTaskControl());
        m_GameControlGroup.Add(new InterActiveNpcTaskControl());
        m_GameControlGroup.Add(new ActiveCommunitySceneListControl());
        m_GameControlGroup.Add(new CommunityNPCControl());
        m_GameControlGroup.Add(new PlayerInteractionControl());
        m_GameControlGroup.Add(new MiniMapControl());
        m_GameControlGroup.Add(new CommunityQiYiControl());
        m_GameControlGroup.Add(new BaseRoomPwdControl());

        m_GameControlGroup.Add(new WorldRoomEntranceControl());
        m_GameControlGroup.Add(new WorldRoomControl());
        m_GameControlGroup.Add(new WorldRoomCreateControl());
        m_GameControlGroup.Add(new EnterRoomControl());

        m_GameControlGroup.Add(new FlyChipUpControl());
        m_GameControlGroup.Add(new CommunityMenuControl());
        m_GameControlGroup.Add(new CommunityMiniMapMenuControl());
        m_GameControlGroup.Add(new GuideHelperControl());
        m_GameControlGroup.Add(new ChatInfoViewAuthControl());
        m_GameControlGroup.Add(new PanelNiuDanBuySingleControl());

        m_GameControlGroup.Add(new ShopNiuDanControl());
        m_GameControlGroup.Add(new ComposeShopControl());

        m_GameControlGroup.Add(new ServerRankShowControl());
        m_GameControlGroup.Add(new MonthCardControl());
        m_GameControlGroup.Add(new EnergyBuyControl());


        // 初始化控制层
        for (int i = 0; i < m_GameControlGroup.Count; ++i)
        {
            // Init runs only after every control has been constructed and added, so all
            // constructors finish before any Init, and Init order follows the Add order above.
            m_GameControlGroup[i].Init();
        }
    }

    /// <summary>
    /// Uses Clear rather than ClearControl, so previous system controls are dropped without
    /// ClearEvents. Each control is kept in a local so the same instance both joins the group and
    /// is wrapped by its system object.
    /// </summary>
    private void InitSystemControl()
    {
        m_SystemControlGroup.Clear();
        
        NoticeDlgControl noticeDlgControl = new NoticeDlgControl();
        m_SystemControlGroup.Add(noticeDlgControl);

        NumberInputControl numberInputControl = new NumberInputControl();
        m_SystemControlGroup.Add(numberInputControl);

        BGMusicControl bgMusciControl = new BGMusicControl();
        m_SystemControlGroup.Add(bgMusciControl);

        TipsControl tipsControl = new TipsControl();
        m_SystemControlGroup.Add(tipsControl);

        PanelBuySingleControl panelBuyControl = new PanelBuySingleControl();
        m_SystemControlGroup.Add(panelBuyControl);

        SoundEffectControl soundEffectControl = new SoundEffectControl();
        m_SystemControlGroup.Add(soundEffectControl);

        RewardItemControl rewardItemControl = new RewardItemControl();
        m_SystemControlGroup.Add(rewardItemControl);

        MusicPlayControl musicControl = new MusicPlayControl();
        m_SystemControlGroup.Add(musicControl);

        // The protocol filter only joins the group and gets no wrapper system or accessor.
        m_SystemControlGroup.Add(new MahjongProtocolFilter());
        // The wrapper systems are created before the Init loop below, so each holds its control
        // before that control is initialized.
        m_SoundSystem = new SoundEffectSystem(soundEffectControl);
        m_Noticesystem = new NoticeSystem(noticeDlgControl);
        m_NumberInputDlg = new NumberInput(numberInputControl);
        m_TipsSystem = new TipsSystem(tipsControl);
        m_PanelBuySystem = new PanelBuySystem(panelBuyControl);
        m_RewardItemSystem = new RewardItemSystem(rewardItemControl);
        // 初始化系统层

        for (int i = 0; i < m_SystemControlGroup.Count; ++i)
        {
            m_SystemControlGroup[i].Init();
        }
    }

    /// <summary>
    /// Order matters here: the connect handler is registered first, GameData exists before any
    /// control is initialized, and system controls come before pre-game ones. The in-game group is
    /// not built here.
    /// </summary>
    protected override void OnAwake()
    {
        // Every later successful socket connect runs OnSocketConnectSucess.
        GameEventControl.instance.AddEventHandler(GameEvent.SOCKET_CONNECT_SUCESS, OnSocketConnectSucess);
        m_GameData = new GameData();
        m_GameData.Init();

        InitSystemControl();

        InitPreGameControl();
    }

    /// <summary>
    /// On each successful connect, this clears DataShortcut, re-initializes the same GameData
    /// object and empties the in-game group. System and pre-game controls are kept.
    /// </summary>
    void OnSocketConnectSucess(params object[] args)
    {
        DataShortcut.Clear();
        m_GameData.Init();
        ClearControl(m_GameControlGroup);
    }

    /// <summary>
    /// These getters return objects created in OnAwake and InitSystemControl; they are null before
    /// OnAwake runs.
    /// </summary>
    public GameData GetGameData()
    {
        return m_GameData;
    }

    public NoticeSystem GetNoticeSystem()
    {
        return m_Noticesystem;
    }

    public NumberInput GetNumberInputDlg()
    {
        return m_NumberInputDlg;
    }

    public SoundEffectSystem GetSoundSystem()
    {
        return m_SoundSystem;
    }

    public TipsSystem GetTipsSystem()
    {
        return m_TipsSystem;
    }

    public PanelBuySystem GetPanelBuySystem()
    {
        return m_PanelBuySystem;
    }

    public RewardItemSystem GetRewardItemSystem()
    {
        return m_RewardItemSystem;
    }

    /// <summary>
    /// Per-frame order: drop pending entries if disconnected, expire old entries, handle at most
    /// one incoming message, then update in-game controls and then system controls.
    /// </summary>
    private void Update()
    {
        // 断线清除所有计时

        if (!Singleton<ClientSocket>.instance.IsConnected())
        {
            // While disconnected no replies can arrive, so pending entries are dropped and
            // MsgIsWaiting does not stay true because of them.
            m_SendMsgs.Clear();
        }

        CheckeMsgs();

        // When the socket is not still, its current message is read; it may be null, in which case
        // nothing is handled.
        if (!Singleton<ClientSocket>.instance.still)
        {
            message = Singleton<ClientSocket>.instance.message;
            if (message != null)
            {
                // A reply clears the pending entry whose ID is one less than its protocol; for
                // example, AddWaiting(1001) is cleared by a message with protocol 1002. This runs
                // before HandleMessage, so the entry is cleared even if handling throws.
                RemoveMsg(message.protocol - 1);
                // A handler exception is logged and recorded instead of propagating, so the
                // control updates below still run this frame.
                try
                {
                    m_GameMessageControl.HandleMessage(message);
                }
                catch (System.Exception e)
                {
                    Singleton<LogManager>.instance.DebugLogError("message.protocol:" + message.protocol + "Error");
                    Singleton<LogManager>.instance.DebugLogException(e);
                    m_ExceptionError.Add(message.protocol + "   " + e.ToString());
                }
            }
        }

        // The list can be empty after a reconnect until InitGameControl runs again.
        for (int i = 0; i < m_GameControlGroup.Count; ++i)
        {
            m_GameControlGroup[i].Update();
        }

        for (int i = 0; i < m_SystemControlGroup.Count; ++i)
        {
            m_SystemControlGroup[i].Update();
        }
    }

    /// <summary>
    /// Removes only the first matching entry, which is enough because AddMsg keeps IDs unique; an
    /// unknown ID is ignored. Each removal is logged through DebugLogError.
    /// </summary>
    void RemoveMsg(int msg)
    {
        for (int i = 0; i < m_SendMsgs.Count; ++i)
        {
            if (m_SendMsgs[i].GetMsgID() == msg)
            {
                m_SendMsgs.RemoveAt(i);
                Singleton<LogManager>.instance.DebugLogError("remove : " + msg);
                break;
            }
        }
    }

    /// <summary>
    /// Sends straight through ClientSocket without tracking; callers that need a pending entry call
    /// AddWaiting separately.
    /// </summary>
    public void SendMessageReq(int major, int minor, params object[] objects)
    {
        Singleton<ClientSocket>.instance.SendMessage(major, minor, objects);
    }


    /// <summary>
    /// Makes the same call as SendMessageReq and likewise adds no pending entry.
    /// </summary>
    public void SendMessageNotify(int major, int minor, params object[] objects)
    {
        Singleton<ClientSocket>.instance.SendMessage(major, minor, objects);
    }

    // 添加等待
    public void AddWaiting(int protocol)
    {
        // Only protocols that ProtocolModel contains are tracked; any other protocol is ignored
        // without a log.
        if (Singleton<ProtocolModel>.instance.ContainsKey(protocol))
        {
            AddMsg(protocol);
        }
    }

    /// <summary>
    /// Searches the list linearly; an existing entry only gets its start time refreshed and keeps
    /// its place, and a new ID is logged and appended.
    /// </summary>
    void AddMsg(int msg)
    {
        MsgInfo info = null;
        for (int i = 0; i < m_SendMsgs.Count; ++i)
        {
            if (m_SendMsgs[i].GetMsgID() == msg)
            {
                info = m_SendMsgs[i];
                break;
            }
        }

        if (info == null)
        {
            Singleton<LogManager>.instance.DebugLogError("add : " + msg);
            m_SendMsgs.Add(new MsgInfo(msg));
        }
        else
        {
            info.UpdateTime();
        }
    }

    /// <summary>
    /// Empties the pending list without affecting the manual waiting flag.
    /// </summary>
    public void ClearMsgs()
    {
        m_SendMsgs.Clear();
    }

    /// <summary>
    /// Value in seconds, used both for expiry and for the FriendsBlogHttp check in MsgIsWaiting.
    /// </summary>
    public void SetCheckMsgInterval(int value)
    {
        m_CheckMsgInterval = value;
    }

    /// <summary>
    /// Scans from the newest end back; at the first expired entry at index i, it removes entries 0
    /// through i and stops. For example, with entries added at 1, 3 and 8, an interval of 5 and a
    /// time of 9: index 2 is valid (1 &lt; 5), index 1 has 6 ≥ 5, so RemoveRange(0, 2) leaves only
    /// the entry from 8.
    /// </summary>
    void CheckeMsgs()
    {
        if (m_CheckMsgInterval > 0)
        {
            for (int i = m_SendMsgs.Count - 1; i >= 0; --i)
            {
                if (!m_SendMsgs[i].IsVaild(m_CheckMsgInterval))
                {
                    m_SendMsgs.RemoveRange(0, i + 1);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Makes MsgIsWaiting true until HideWaiting is called, whatever the pending list holds.
    /// </summary>
    public void ShowWaiting()
    {
        m_ShowWaiting = true;
    }

    public void HideWaiting()
    {
        m_ShowWaiting = false;
    }

    /// <summary>
    /// Looks up the AudioListener on this component's own GameObject each call, so one must be
    /// attached there.
    /// </summary>
    public void SetAudioListenerState(bool isenable)
    {
        gameObject.GetComponent<AudioListener>().enabled = isenable;
    }
}

/// <summary>
/// Keeps one instance of many per-feature data classes and hands them out through plain getters, so
/// every caller that asks for a given feature's data gets the same shared object. Init has to run
/// first: it builds every field with a parameterless constructor, then calls SetValidFlag(true) on
/// the new objects. Until then every getter returns null, and Reset would throw a
/// NullReferenceException on its first call. Reset clears the existing objects in place through
/// their own Reset methods rather than building new ones, while calling Init again swaps in fresh
/// instances.
/// </summary>
public class GameData
{
	//个人信息数据
	private GameUserData	m_UserData;
    /// <summary>
    /// Paired with m_UserData: it is built, flagged and reset right after it, and GetGSUserData
    /// returns it.
    /// </summary>
    private GameGSUserData m_GSUserData;
	//赌馆
	private CasinoData		m_CasinoData;
	//家族任务数据
	private FamilyData      m_FamilytaskData;
	//求签数据
	private NiuDanData		m_NiuDanData;
	//喇叭数据
	private AutoSpeakersData m_AutoSpeakeresData;
	//天梯数据
	private LadderData      m_LadderData;
	//追房间半透明气泡数据
	private ChaseRoomData m_ChasrRoomData;
	//战队数据
	private BattleTeamData m_battleTeamData;
	//通用数据
	private CommonData		m_CommonData;
	//婚姻数据
	private MarryData       m_MarryData;
	//徽章数据
	private BadgeData		m_BadgeData;
	//公共房间数据
	private RoomData		m_RoomData;
	//婚礼数据
	private WeddingData		m_WeddingData;
	//防外挂数据
	private AntiPlugData	m_AntiPlugData;
	//社交系统
	private SocialData		m_SocialData;
	//充值系统
	private PayData			m_PayData;
	//商城系统
	private ShopData		m_ShopData;
  
	//跳舞毯数据
	private DanceData		m_DanceData;
	//设置数据
	private GameSettingData	m_GameSettingData;
	//婚礼排行数据
	private WeddingRankData m_WeddingRankData;
	// 婚戒数据
	private WeddingRingData	m_WeddingRingData;
	//婚礼纪念日
	private WeddingCommemorativeData m_WeddingCommemorativeData;

	//排行数据
	private RankData		m_RankData;
	//登陆数据
	private LoginData       m_LoginData;

	//频道数据
	private ChannelData		m_ChannelData;
	//邮件数据
	private MailData		m_MailData;
	//活动数据
	private ActivityData	m_ActivityData;
	//背包数据
	private BagData			m_BagData;
	/// <summary>
	/// Built, flagged and reset right after m_BagData, and returned by GetBagBatchUseData.
	/// </summary>
	private BagBatchUseData	m_BagBatchUseData;
	//超组数据
	private SuperGroupData	m_SuperGroupData;

	//星装升级数据
	private StarForceData   m_StarForceData;
	//排行榜数据
	private StateRankData m_StateRankData;
	//七日礼包
	private SevenDayGiftData m_SevenGiftRewardData;
	//星装转换数据
	private TransfigurationData m_PanelTransfigurationData;
	//选服数据、
	private ServerListData m_ServerListData;

  /// <summary>
  /// Comes right after m_ServerListData when Init builds objects, in the flag pass and in Reset,
  /// and GetRoomListData returns it.
  /// </summary>
  private RoomListData m_RoomListData;

  //武圣天梯任务
  private LadderTaskData m_LadderTaskData;

  /// <summary>
  /// Declared beside m_LadderTaskData, but built, flagged and reset among the active task objects,
  /// right after m_ActiveRewardData. GetNormalTaskData returns it.
  /// </summary>
  private NormalTaskData m_NormalTaskData;

  //每日签到数据
  private DailySignData m_DailySignData;

  //装扮数据
  private DressUpData m_DressUpData;

  //房间商店
  private RoomShopData m_RoomShopData;
  //30充礼包
  private GiftData m_GiftData;
  /// <summary>
  /// Built and reset right after m_GiftData, and returned by GetRideCompositeData.
  /// </summary>
  private RideCompositeData m_RideCompositeData;

  //新手礼包
  private NewPlayerNewData m_NewPlayerNewData;

  /// <summary>
  /// Built, flagged and reset right after m_NewPlayerNewData, and returned by GetBannerData.
  /// </summary>
  private BannerData m_BannerData;

/// <summary>
/// m_BabyStageData and m_BabyShopData are handled together, stage first, when Init builds objects,
/// in the flag pass, in Reset and in the order of their getters.
/// </summary>
private BabyStageData m_BabyStageData;
  private BabyShopData m_BabyShopData;

	//签到奖励
	private ActiveTaskData m_ActiveTaskData;
	//签到任务
	private ActiveRewardData m_ActiveRewardData;
	
	//普通限时任务
	private ActiveCurrentSeasonData m_ActiveCurrentSeasonData;

    //好友个人中心
    private FriendsBlogData m_FriendsBlogData;

    //跳舞毯数据
    private MusicPlayData m_MusicPlayData;

    /// <summary>
    /// Built in Init just after m_MusicPlayData, at the head of the super team group, and returned
    /// by GetSuperTeamShopData.
    /// </summary>
    private SuperTeamShopData m_SuperTeamShopData;
    /// <summary>
    /// GetSuperTeamShowData returns it. Init builds it after the shop object, but the flag pass and
    /// Reset both reach it before the shop object.
    /// </summary>
    private SuperTeamShowData m_SuperTeamShowData;
    /// <summary>
    /// Built in Init right after m_SuperTeamShowData and returned by
    /// GetSuperTeamShowInfoDailogData.
    /// </summary>
    private SuperTeamShowInfoDailogData m_SuperTeamShowInfoDailogData;
    /// <summary>
    /// Built right after the info dialog object above and returned by GetSuperTeamShowLeaderData.
    /// </summary>
    private SuperTeamShowLeaderData m_SuperTeamShowLeaderData;
	/// <summary>
	/// Declared before m_FashionMaualData but built after it in Init. The flag pass keeps the same
	/// fashion-first order, and Reset clears them in the reverse order.
	/// </summary>
	private SuperTeamDressUpData m_SuperTeamDressUpData;
    private FashionMaualData m_FashionMaualData;
    /// <summary>
    /// Built and flagged right after m_SuperTeamDressUpData, and returned by GetStarComposeData.
    /// </summary>
    private StarComposeData m_StarComposeData;
    /// <summary>
    /// m_SuperTeamShowSeatData and m_SuperTeamShowScoreData follow each other, seat first, when
    /// Init builds objects, in the flag pass, in Reset and in the order of their getters.
    /// </summary>
    private SuperTeamShowSeatData m_SuperTeamShowSeatData;
    private SuperTeamShowScoreData m_SuperTeamShowScoreData;

    /// <summary>
    /// Sits alone between the score object and m_SuperTeamGiftData when Init builds objects, in the
    /// flag pass and in Reset. GetRewardDistributionData returns it.
    /// </summary>
    private RewardDistributionData m_RewardDistributionData;

    //超级战队小红花
    private SuperTeamGiftData m_SuperTeamGiftData;
	
	/// <summary>
	/// Built just before m_ComposeData but flagged just after it, and returned by GetGardenData.
	/// </summary>
	private GardenData m_GardenData;
	//合成界面
	private ComposeData m_ComposeData;
    //黑市商店
    private BlackMarketShopData m_BlackMarketData;

    //最近聊天对话框
    private ChatNewDialogData m_ChatNewDialogData;
    /// <summary>
    /// Built, flagged and reset right after m_ChatNewDialogData, and returned by GetProductData.
    /// </summary>
    private ProductData m_ProductData;

    //超级战队玩法介绍
    private SuperTeamShowHelpData m_SuperTeamShowHelpData;

    //超级战队玩法计划
    private SuperTeamShowPlanData m_SuperTeamShowPlanData;

    //发表动态页面
    private FriendsBlogSendDynamicData m_FriendsBlogSendDynamicData;
    //好友主页
    private FriendsBlogHomePageData m_FriendsBlogHomePageData;
    /// <summary>
    /// Built between the home page and setting objects in Init, while Reset clears it after the
    /// setting object. GetFriendsBlogSocialData returns it.
    /// </summary>
    private FriendsBlogSocialData m_FriendsBlogSocialData;
    //设置
    private FriendsBlogSettingData m_FriendsBlogSettingData;
    //照片
    private FriendsPhotoData m_FriendsPhotoData;
    //用户相关的数据
    private FriendsBlogUserData m_FriendsBlogUserData;
    //动态详情
    private FriendsBlogDynamicDetailData m_FriendsBlogDynamicDetailData;
    //好友礼物数据
    private FriendsGiftSendData m_FriendsGiftSendData;
    //好友动态列表
    private FriendsBlogListData m_FriendsBlogListData;
    //脸红评论列表
    private FriendsBlogCommentListData m_FriendsBlogCommentData;
    //脸红评论列表是否点赞
    private FriendsBlogCommentIsLikeData m_FriendsBlogCommentIsLikeData;
    //脸红个人动态详情
    private FriendsBlogDynamicDetailDynamicData m_FriendsBlogDynamicDetailDynamicData;
    //脸红添加好友搜索用户
    private FriendsBlogSearchUserData m_FriendsBlogSearchUserData;
    //脸红草稿箱用户
    private FriendsBlogDraftBoxData m_FriendsBlogDraftBoxData;
    //脸红我的动态
    private FriendsBlogMyDynamicData m_FriendsBlogMyDynamicData;
    //脸红关注、粉丝、互相关注数据
    private FriendsMarkData m_FriendsMarkData;
    //昵称修改身份验证验证码数据
    private IdentifyCodeData m_IdentifyCodeData;
    /// <summary>
    /// Built and flagged right after m_FriendsMarkData, but Reset reaches it right after
    /// m_FriendsBlogListData. GetFriendsGiftRankData returns it.
    /// </summary>
    private FriendsGiftRankData m_FriendsGiftRankData;
    //神秘冰棺
    private IceBoxSingleData m_IceBoxSingleData;
    //碎片合成数据
    private FragmentComposeData m_FragmentComposeData;
    //魔法秀
    private MagicroomData m_MagicroomData;
    //充值数据
    private RechargeData m_RechargeData;
    //vip充值数据
    private VipRechargeData m_VipRechargeData;

    //麻将数据
    private MahjongData m_MahjongData;
    //新对话框详情数据
    private ChatDetailNewData m_ChatDetailNewData;
    //社交用户搜索
    private SocialSearchUserData m_SocialSearchUserData;
    //麻将大厅
    private MahjongLobbyData m_MahjongLobbyData;
    //排行榜首页FriendsBlogRankPageData
    private FriendsBlogRankPageData m_FriendsBlogRankPageData;

    /// <summary>
    /// Its type and getter spell MahJong with a capital J, so the accessor is GetMahJongShopData.
    /// It is built, flagged and reset right before m_MahjongRoomData.
    /// </summary>
    private MahJongShopData m_MahJongShopData;
    //麻将房间
    private MahjongRoomData m_MahjongRoomData;
    //麻将结算
    private MJGameOverCalData m_MJGameOverCalData;
    /// <summary>
    /// m_MahjongUserDetailData and m_MahjongTingPaiData follow m_MJGameOverCalData in that order
    /// when Init builds objects, in the flag pass and in Reset.
    /// </summary>
    private MahjongUserDetailData m_MahjongUserDetailData;
    private MahjongTingPaiData m_MahjongTingPaiData;
    //麻将房间信息设置
    private MahjongRoomSettingData m_MahjongRoomSettingData;
    /// <summary>
    /// Built, flagged and reset right after m_MahjongRoomSettingData, and returned by
    /// GetMahjong_biduihuanData.
    /// </summary>
    private Mahjong_biduihuanData m_Mahjong_biduihuanData;
    /// <summary>
    /// m_EffectBagData and m_AvatarEvolveData come right after m_MahjongRoomGamingInfoData, effect
    /// bag first, when Init builds objects, in the flag pass and in Reset.
    /// </summary>
    private EffectBagData m_EffectBagData;
    private AvatarEvolveData m_AvatarEvolveData;
    
    //活动中心
    private NewActivityData m_NewActivityData;
    //衣柜
    private WardrobeData m_WardrobeData;
    //GS 社交系统
    private GSSocialData m_GSSocialData;
    //交互互动
    private InterActiveCommunityData m_InterActiveCommunityData;
    //聊天对话框数据
    private GSChatNewDialogData m_GSChatNewDialogData;
    //战队活动
    private BlocActivityData m_BlocActivityData;
    //消息社交系统
    private MsgSocialData m_MsgSocialData;
    //麻将房间游戏中数据信息
    private MahjongRoomGamingInfoData m_MahjongRoomGamingInfoData;
    //交互互动任务数据
    private InterActiveTaskData m_InterActiveTaskData;
    //玩家列表数据
    private InterActivePlayerListData m_InterActivePlayerListData;
    //当前场景列表数据
    private ActiveCommunitySceneListData m_ActiveCommunitySceneListData;
    //NPC数据
    private CommunityNPCData m_CommunityNPCData;
    //交互
    private PlayerInteractionData m_PlayerInteractionData;
    //交互奖励物品数据
    private RewardItemData m_RewardItemData;
    //奇遇数据
    private CommunityQiYiData m_CommunityQiYiData;
    //世界房间入口数据
    private WorldRoomEntranceData m_WorldRoomEntranceData;
    //创建世界房间数据
    private WorldRoomCreateData m_WorldRoomCreateData;
    //小窗口大厅冲榜数据
    private FlyChipUpData m_FlyChipUpData;
    //侧边栏菜单数据
    private CommunityMenuData m_CommunityMenuData;
    //合成商店
    private ComposeShopData m_ComposeShopData;
    //前N排行数据
    private ServerRankShowData m_ServerRankShowData;

    /// <summary>
    /// Builds every field with its parameterless constructor, then in a second pass calls
    /// SetValidFlag(true) on the new objects. No field has an initializer, so this is the only
    /// place the fields get values. Calling Init a second time replaces every object, and any
    /// reference a caller got earlier from a getter keeps pointing at the old instance, which later
    /// Reset calls no longer reach.
    /// </summary>
    public void Init()
	{
		// The whole set is built before any flag is set, so every field the flag pass touches is
		// already non-null when that pass runs.
		m_UserData  = new GameUserData();
        m_GSUserData = new GameGSUserData();
        m_CasinoData = new CasinoData();
		m_FamilytaskData = new FamilyData ();
		m_NiuDanData = new NiuDanData();
		m_AutoSpeakeresData = new AutoSpeakersData();
		m_LadderData = new LadderData();
		m_ChasrRoomData = new ChaseRoomData();
		m_battleTeamData = new BattleTeamData ();
		m_CommonData= new CommonData ();
		m_MarryData = new MarryData ();
		m_BadgeData = new BadgeData();
		m_RoomData  = new RoomData();
		m_WeddingData = new WeddingData();
		m_AntiPlugData= new AntiPlugData ();
		m_SocialData  = new SocialData();
		m_PayData  = new PayData();
		m_ShopData = new ShopData();
		m_DanceData = new DanceData();
		m_GameSettingData = new GameSettingData();
		m_WeddingRankData = new WeddingRankData ();
		m_WeddingRingData = new WeddingRingData ();
		m_WeddingCommemorativeData = new WeddingCommemorativeData();
		m_RankData = new RankData();
		m_LoginData = new LoginData();
		m_ChannelData = new ChannelData ();

		m_MailData = new MailData ();
		m_ActivityData = new ActivityData ();
		m_BagData = new BagData();		
		m_BagBatchUseData = new BagBatchUseData ();
		m_SuperGroupData = new SuperGroupData ();
		m_StarForceData = new StarForceData ();
		m_StateRankData = new StateRankData ();
		m_SevenGiftRewardData = new SevenDayGiftData();
		m_PanelTransfigurationData = new TransfigurationData();
		m_ServerListData = new ServerListData ();
		m_RoomListData = new RoomListData();
    m_LadderTaskData = new LadderTaskData();
    m_DailySignData = new DailySignData();
    m_DressUpData = new DressUpData();
    m_RoomShopData = new RoomShopData();
    m_GiftData = new GiftData ();
    m_RideCompositeData = new RideCompositeData();
    m_NewPlayerNewData = new NewPlayerNewData ();
    m_BannerData = new BannerData ();

	m_BabyStageData = new BabyStageData ();
	m_BabyShopData = new BabyShopData ();
    m_ActiveTaskData = new ActiveTaskData();
    m_ActiveRewardData = new ActiveRewardData();
    m_NormalTaskData = new NormalTaskData();
    m_ActiveCurrentSeasonData = new ActiveCurrentSeasonData();
    m_FriendsBlogData = new FriendsBlogData();
        m_MusicPlayData = new MusicPlayData();
        m_SuperTeamShopData = new SuperTeamShopData();
        m_SuperTeamShowData = new SuperTeamShowData();
        m_SuperTeamShowInfoDailogData = new SuperTeamShowInfoDailogData();
        m_SuperTeamShowLeaderData = new SuperTeamShowLeaderData();
	    m_FashionMaualData = new FashionMaualData();
	    m_SuperTeamDressUpData = new SuperTeamDressUpData();
	    m_StarComposeData = new StarComposeData();
        m_SuperTeamShowSeatData = new SuperTeamShowSeatData();
        m_SuperTeamShowScoreData = new SuperTeamShowScoreData();

        m_RewardDistributionData = new RewardDistributionData();

        m_SuperTeamGiftData = new SuperTeamGiftData();
	    m_GardenData = new GardenData();
	    m_ComposeData = new ComposeData();
	    m_BlackMarketData = new BlackMarketShopData();
	    m_ChatNewDialogData = new ChatNewDialogData();
	    m_ProductData = new ProductData();
        m_SuperTeamShowHelpData = new SuperTeamShowHelpData();
        m_SuperTeamShowPlanData = new SuperTeamShowPlanData();

        m_IdentifyCodeData = new IdentifyCodeData();

        m_FriendsBlogSendDynamicData = new FriendsBlogSendDynamicData();
        m_FriendsBlogHomePageData = new FriendsBlogHomePageData();
        m_FriendsBlogSocialData = new FriendsBlogSocialData();
        m_FriendsBlogSettingData = new FriendsBlogSettingData();
        m_FriendsPhotoData = new FriendsPhotoData();
        m_FriendsBlogUserData = new FriendsBlogUserData();
        m_FriendsBlogDynamicDetailData = new FriendsBlogDynamicDetailData();
        m_FriendsGiftSendData = new FriendsGiftSendData();
        m_FriendsBlogListData = new FriendsBlogListData();
	    m_FriendsBlogCommentData = new FriendsBlogCommentListData();

        m_FriendsBlogDynamicDetailDynamicData = new FriendsBlogDynamicDetailDynamicData();
        m_FriendsBlogCommentIsLikeData = new FriendsBlogCommentIsLikeData();
        m_FriendsBlogSearchUserData = new FriendsBlogSearchUserData();
        m_FriendsBlogDraftBoxData = new FriendsBlogDraftBoxData();
        m_FriendsBlogMyDynamicData = new FriendsBlogMyDynamicData();

        m_FriendsMarkData = new FriendsMarkData();

        m_FriendsGiftRankData = new FriendsGiftRankData();

        m_IceBoxSingleData = new IceBoxSingleData();

        m_FragmentComposeData = new FragmentComposeData();
        m_FriendsBlogRankPageData = new FriendsBlogRankPageData();
        m_MagicroomData = new MagicroomData();
        
        m_RechargeData = new RechargeData();
        m_VipRechargeData = new VipRechargeData();

        m_MahjongData = new MahjongData();
        m_ChatDetailNewData = new ChatDetailNewData();
        m_SocialSearchUserData = new SocialSearchUserData();
        m_MahjongLobbyData = new MahjongLobbyData();

        m_MahJongShopData = new MahJongShopData();
        m_MahjongRoomData = new MahjongRoomData();

        m_MJGameOverCalData = new MJGameOverCalData();
        m_MahjongUserDetailData = new MahjongUserDetailData();
        m_MahjongTingPaiData = new MahjongTingPaiData();
        m_MahjongRoomSettingData = new MahjongRoomSettingData();
        m_Mahjong_biduihuanData = new Mahjong_biduihuanData();
        m_MahjongRoomGamingInfoData = new MahjongRoomGamingInfoData();
        m_EffectBagData = new EffectBagData();
        m_AvatarEvolveData = new AvatarEvolveData();
        m_NewActivityData = new NewActivityData();
        m_WardrobeData = new WardrobeData();
        m_GSSocialData = new GSSocialData();
        m_InterActiveCommunityData = new InterActiveCommunityData();
        m_GSChatNewDialogData = new GSChatNewDialogData();
        m_BlocActivityData = new BlocActivityData();
        m_MsgSocialData = new MsgSocialData();

        //GS3.0新数据
        m_InterActiveTaskData = new InterActiveTaskData();
        // The objects from m_InterActiveTaskData, just above, down to m_ServerRankShowData are
        // created last. The flag pass and Reset likewise handle them after m_MsgSocialData.
        m_InterActivePlayerListData = new InterActivePlayerListData();
        m_ActiveCommunitySceneListData = new ActiveCommunitySceneListData();
        m_CommunityNPCData = new CommunityNPCData();
        m_PlayerInteractionData = new PlayerInteractionData();
        m_RewardItemData = new RewardItemData();
        m_CommunityQiYiData = new CommunityQiYiData();
        m_WorldRoomEntranceData = new WorldRoomEntranceData();
        m_WorldRoomCreateData = new WorldRoomCreateData();
        m_FlyChipUpData = new FlyChipUpData();
        m_CommunityMenuData = new CommunityMenuData();
        m_ComposeShopData = new ComposeShopData();
        // m_ServerRankShowData is the last object built here, the last one flagged and the last
        // one reset.
        m_ServerRankShowData = new ServerRankShowData();

		// What the flag governs lives inside each data class. Init only switches it on, and
		// nothing in this class switches it off, Reset included.
		m_UserData.SetValidFlag( true );
        m_GSUserData.SetValidFlag(true);
        m_CasinoData.SetValidFlag ( true );
        m_FamilytaskData.SetValidFlag( true );
		m_NiuDanData.SetValidFlag ( true );
		m_AutoSpeakeresData.SetValidFlag ( true);
		m_LadderData.SetValidFlag ( true );
		m_ChasrRoomData.SetValidFlag ( true );
		m_battleTeamData.SetValidFlag( true );
		m_CommonData.SetValidFlag ( true );
		m_MarryData.SetValidFlag( true );
		m_BadgeData.SetValidFlag ( true );
		m_RoomData.SetValidFlag ( true );
		m_WeddingData.SetValidFlag ( true );
	    m_AntiPlugData.SetValidFlag( true );
		m_SocialData.SetValidFlag ( true );
		m_PayData.SetValidFlag ( true );
		m_ShopData.SetValidFlag ( true );
		
	    m_DanceData.SetValidFlag ( true );
		m_GameSettingData.SetValidFlag( true );
		m_WeddingRankData.SetValidFlag ( true );
		m_WeddingRingData.SetValidFlag( true );
		m_WeddingCommemorativeData.SetValidFlag( true );
		m_LoginData.SetValidFlag ( true );
		m_ChannelData.SetValidFlag ( true );
		m_MailData.SetValidFlag ( true );
		m_ActivityData.SetValidFlag ( true );
		m_BagData.SetValidFlag ( true );
		m_BagBatchUseData.SetValidFlag ( true );
		m_SuperGroupData.SetValidFlag ( true );
		m_StarForceData.SetValidFlag ( true);
		m_SevenGiftRewardData.SetValidFlag ( true );
        m_StateRankData.SetValidFlag ( true);
		m_PanelTransfigurationData.SetValidFlag ( true );
		m_ServerListData.SetValidFlag ( true );
		m_RoomListData.SetValidFlag ( true );
    m_LadderTaskData.SetValidFlag ( true );
    m_DailySignData.SetValidFlag ( true );
    m_DressUpData.SetValidFlag ( true );
    m_RoomShopData.SetValidFlag (true);
    m_GiftData.SetValidFlag(true);
    m_NewPlayerNewData.SetValidFlag (true);
    m_BannerData.SetValidFlag (true);

	m_BabyStageData.SetValidFlag (true);
	m_BabyShopData.SetValidFlag (true);
    m_ActiveTaskData.SetValidFlag (true);
    m_ActiveRewardData.SetValidFlag (true);
    m_NormalTaskData.SetValidFlag (true);
    m_ActiveCurrentSeasonData.SetValidFlag (true);
    m_FriendsBlogData.SetValidFlag (true);
    m_MusicPlayData.SetValidFlag ( true );
    m_SuperTeamShowData.SetValidFlag ( true );
    m_SuperTeamShopData.SetValidFlag ( true );
    m_SuperTeamShowInfoDailogData.SetValidFlag(true);
    m_SuperTeamShowLeaderData.SetValidFlag(true);
    m_FashionMaualData.SetValidFlag(true);
    m_SuperTeamDressUpData.SetValidFlag(true);
    m_StarComposeData.SetValidFlag(true);
    m_SuperTeamShowSeatData.SetValidFlag(true);
    m_SuperTeamShowScoreData.SetValidFlag(true);

    m_RewardDistributionData.SetValidFlag(true);

    m_SuperTeamGiftData.SetValidFlag(true);

    m_ComposeData.SetValidFlag(true);
    m_GardenData.SetValidFlag(true);
    m_BlackMarketData.SetValidFlag(true);
    m_ChatNewDialogData.SetValidFlag(true);
    m_ProductData.SetValidFlag ( true );
    m_SuperTeamShowHelpData.SetValidFlag(true);
    m_SuperTeamShowPlanData.SetValidFlag (true );

    m_IdentifyCodeData.SetValidFlag(true);
    m_FriendsBlogSendDynamicData.SetValidFlag (true);
    m_FriendsBlogHomePageData.SetValidFlag (true);
    m_FriendsBlogUserData.SetValidFlag (true);
    m_FriendsBlogDynamicDetailData.SetValidFlag (true);
    m_FriendsGiftSendData.SetValidFlag (true);
    m_FriendsBlogListData.SetValidFlag (true);
    m_FriendsBlogCommentData.SetValidFlag (true);

    m_FriendsBlogDynamicDetailDynamicData.SetValidFlag(true);
    m_FriendsBlogSearchUserData.SetValidFlag(true);
    m_FriendsBlogDraftBoxData.SetValidFlag(true);
    m_FriendsBlogMyDynamicData.SetValidFlag(true);
    m_FriendsMarkData.SetValidFlag(true);
    m_FriendsGiftRankData.SetValidFlag(true);
    m_IceBoxSingleData.SetValidFlag(true);
    m_FragmentComposeData.SetValidFlag(true);
	m_FriendsBlogRankPageData.SetValidFlag(true);
    m_MagicroomData.SetValidFlag(true);
    
    m_RechargeData.SetValidFlag(true);
    m_VipRechargeData.SetValidFlag(true);

    m_MahjongData.SetValidFlag(true);
    m_ChatDetailNewData.SetValidFlag(true);
    m_SocialSearchUserData.SetValidFlag(true);
    m_MahjongLobbyData.SetValidFlag(true);

    m_MahJongShopData.SetValidFlag(true);
    m_MahjongRoomData.SetValidFlag(true);
    m_MJGameOverCalData.SetValidFlag(true);
    m_MahjongUserDetailData.SetValidFlag(true);
    m_MahjongTingPaiData.SetValidFlag(true);
    m_MahjongRoomSettingData.SetValidFlag(true);
    m_Mahjong_biduihuanData.SetValidFlag(true);
    m_MahjongRoomGamingInfoData.SetValidFlag(true);
    m_EffectBagData.SetValidFlag(true);
    m_AvatarEvolveData.SetValidFlag(true);

    m_NewActivityData.SetValidFlag(true);
    m_WardrobeData.SetValidFlag(true);
    m_GSSocialData.SetValidFlag(true);
    m_InterActiveCommunityData.SetValidFlag(true);
    m_GSChatNewDialogData.SetValidFlag(true);
    m_BlocActivityData.SetValidFlag(true);
    m_MsgSocialData.SetValidFlag(true);
    m_InterActiveTaskData.SetValidFlag(true);
    m_ActiveCommunitySceneListData.SetValidFlag(true);
    m_InterActivePlayerListData.SetValidFlag(true);
    m_CommunityNPCData.SetValidFlag(true);
    m_PlayerInteractionData.SetValidFlag(true);
    m_RewardItemData.SetValidFlag(true);
    m_CommunityQiYiData.SetValidFlag(true);
    m_WorldRoomEntranceData.SetValidFlag(true);
    m_WorldRoomCreateData.SetValidFlag(true);
    m_FlyChipUpData.SetValidFlag(true);
    m_CommunityMenuData.SetValidFlag(true);
    m_ComposeShopData.SetValidFlag(true);
    m_ServerRankShowData.SetValidFlag(true);
	}

    /// <summary>
    /// The Get methods from here on return the field itself, not a copy, so every caller shares one
    /// object per feature and sees changes others make. Each returns null before Init, and after a
    /// second Init it returns the new instance.
    /// </summary>
    public DanceData GetDanceData()
    {
        return m_DanceData;
    }

    public CasinoData GetCasinoData()
    {
        return m_CasinoData;
    }
	
	/// <summary>
	/// The returned type is FamilyData, even though the field and getter carry the task wording.
	/// </summary>
	public FamilyData GetFamilytaskData()
	{
		return m_FamilytaskData;
	}
	
	public NiuDanData GetNiuDanData()
	{
		return m_NiuDanData;
	}
	
	/// <summary>
	/// Returns m_AutoSpeakeresData. The field's spelling differs from the getter's, so search for
	/// both spellings when tracing uses.
	/// </summary>
	public AutoSpeakersData GetAutoSpeakersData()
	{
		return m_AutoSpeakeresData;
	}

	/// <summary>
	/// The same GameUserData instance comes back until Init runs again, and Reset clears it in
	/// place rather than replacing it.
	/// </summary>
	public GameUserData GetUserData()
    {
        return m_UserData;
    }

	public GameGSUserData GetGSUserData(){
		return m_GSUserData;
	}

	public LadderData GetLadderData(){
		return m_LadderData;
	}

	/// <summary>
	/// Returns m_ChasrRoomData. The getter uses a different spelling from the field.
	/// </summary>
	public ChaseRoomData GetChaseRoomData(){
		return m_ChasrRoomData;
	}

	public CommonData GetCommonData(){
		return m_CommonData;
	}

	public BattleTeamData GetBattleTeamData(){
		return m_battleTeamData;
	}
	
	public MarryData GetMarryData(){
		return m_MarryData;
	}

	public BadgeData GetBadgeData(){
		return m_BadgeData;
	}

	public RoomData GetRoomData(){
		return m_RoomData;
	}

	public WeddingData GetWeddingData(){
		return m_WeddingData;
	}

	public AntiPlugData GetAntiPlugData(){
		return m_AntiPlugData;
	}

	public SocialData GetSocialData(){
		return m_SocialData;
	}

	public PayData GetPayData(){
		return m_PayData;
	}

	public ShopData GetShopData(){
		return m_ShopData;
	}
	
	public WeddingRankData GetWeddingRankData(){
		return m_WeddingRankData;
	}

	public WeddingRingData GetWeddingRingData(){
		return m_WeddingRingData;
	}

	public WeddingCommemorativeData GetWeddingCommemorativeData(){
		return m_WeddingCommemorativeData;
	}
	
	/// <summary>
	/// Named GetSettingData but returns m_GameSettingData.
	/// </summary>
	public GameSettingData GetSettingData()
	{
		return m_GameSettingData;
	}

	public LoginData GetLoginData()
	{
		return m_LoginData;
	}

	public RankData GetRankData(){
		return m_RankData;
	}

	public ActivityData GetActivityData(){
		return m_ActivityData;
	}

	public MailData GetMailData(){
		return m_MailData;
	}

	public BagData GetBagData(){
		return m_BagData;
	}

	public ChannelData GetChannelData(){
		return m_ChannelData;
	}
	
	public BagBatchUseData GetBagBatchUseData(){
		return m_BagBatchUseData;
	}

	public SuperGroupData GetSuperGroupData(){
		return m_SuperGroupData;
	}

	public StarForceData GetStarForceData(){
		return m_StarForceData;
	}

	public StateRankData GetStateRankData(){
		return m_StateRankData;
	}

	/// <summary>
	/// Returns the TransfigurationData held in m_PanelTransfigurationData. The Panel prefix appears
	/// only in the field and getter names.
	/// </summary>
	public TransfigurationData GetPanelTransfigurationData()
	{
		return m_PanelTransfigurationData;
	}
	
	public ServerListData GetServerListData()
	{
		return m_ServerListData;
	}
	
	public RoomListData GetRoomListData()
	{
		return m_RoomListData;
	}

  public LadderTaskData GetLadderTaskData()
  {
    return m_LadderTaskData;
  }

	public DailySignData GetDailySignData()
	{
		return m_DailySignData;
	}

	public DressUpData GetDressUpData()
	{
		return m_DressUpData;
	}

    public RoomShopData GetRoomShopData()
    {
        return m_RoomShopData;
    }

    public GiftData GetGiftData()
    {
        return m_GiftData;
    }

    public RideCompositeData GetRideCompositeData()
    {
        return m_RideCompositeData;
    }


    public NewPlayerNewData GetNewPlayerNewData()
    {
        return m_NewPlayerNewData;
    }
    public BannerData GetBannerData()
    {
        return m_BannerData;
    }

	public BabyStageData GetBabyStageData()
	{
		return m_BabyStageData;
	}

	public BabyShopData GetBabyShopData()
	{
		return m_BabyShopData;
	}

    public ActiveTaskData GetActiveTaskData()
    {
        return m_ActiveTaskData;
    }

    public ActiveRewardData GetActiveRewardData()
    {
        return m_ActiveRewardData;
    }

    public NormalTaskData GetNormalTaskData()
    {
        return m_NormalTaskData;
    }

    public ActiveCurrentSeasonData GetActiveCurrentSeasonData()
    {
        return m_ActiveCurrentSeasonData;
    }

    /// <summary>
    /// GetSevenGiftRewardData returns the SevenDayGiftData instance, so its name does not match the
    /// type's.
    /// </summary>
    public SevenDayGiftData GetSevenGiftRewardData()
    {
        return m_SevenGiftRewardData;
    }

    public SuperTeamShowData GetSuperTeamShowData ()
    {
        return m_SuperTeamShowData;
    }

    public FriendsBlogData GetFriendsBlogData()
    {
        return m_FriendsBlogData;
    }

    public MusicPlayData GetMusicPlayData ()
    {
        return m_MusicPlayData;
    }

    public SuperTeamShowInfoDailogData GetSuperTeamShowInfoDailogData()
    {
        return m_SuperTeamShowInfoDailogData;
    }

    public SuperTeamShowLeaderData GetSuperTeamShowLeaderData ()
    {
        return m_SuperTeamShowLeaderData;
    }

    public SuperTeamDressUpData GetSuperTeamDressUpData()
    {
        return m_SuperTeamDressUpData;
    }

    public FashionMaualData GetFashionMaualData()
    {
        return m_FashionMaualData;
    }

    public StarComposeData GetStarComposeData()
    {
        return m_StarComposeData;
    }


    public SuperTeamShopData GetSuperTeamShopData()
    {
        return m_SuperTeamShopData;
    }

    public SuperTeamShowSeatData GetSuperTeamShowSeatData()
    {
        return m_SuperTeamShowSeatData;
    }


    public SuperTeamShowScoreData GetSuperTeamShowScoreData()
    {
        return m_SuperTeamShowScoreData;
    }

    public RewardDistributionData GetRewardDistributionData()
    {
        return m_RewardDistributionData;
    }

    public ComposeData GetComposeData()
    {
        return m_ComposeData;
    }

	public GardenData GetGardenData()
	{
		return m_GardenData;
	}

    /// <summary>
    /// Returns a BlackMarketShopData, although the getter and field leave Shop out of their names.
    /// </summary>
    public BlackMarketShopData GetBlackMarketData()
    {
        return m_BlackMarketData;
    }
    
    public ChatNewDialogData GetChatNewDialogData()
    {
        return m_ChatNewDialogData;
    }

    public ProductData GetProductData()
    {
        return m_ProductData;
    }

    public SuperTeamShowHelpData GetSuperTeamShowHelpData()
    {
        return m_SuperTeamShowHelpData;
    }

    public SuperTeamShowPlanData GetSuperTeamShowPlanData()
    {
        return m_SuperTeamShowPlanData;
    }

    public SuperTeamGiftData GetSuperTeamGiftData()
    {
        return m_SuperTeamGiftData;
    }

    public FriendsBlogSendDynamicData GetFriendsBlogSendDynamicData()
    {
        return m_FriendsBlogSendDynamicData;
    }

    public FriendsBlogHomePageData GetFriendsBlogHomePageData()
    {
        return m_FriendsBlogHomePageData;
    }

    public FriendsBlogSocialData GetFriendsBlogSocialData()
    {
        return m_FriendsBlogSocialData;
    }

    public FriendsBlogSettingData GetFriendsBlogSettingData()
    {
        return m_FriendsBlogSettingData;
    }

    public FriendsPhotoData GetFriendsPhotoData()
    {
        return m_FriendsPhotoData;
    }

    public FriendsBlogCommentIsLikeData GetFriendsBlogCommentIsLikeData()
    {
        return m_FriendsBlogCommentIsLikeData;
    }

    public FriendsBlogUserData GetFriendsBlogUserData()
    {
        return m_FriendsBlogUserData;
    }

    public FriendsBlogDynamicDetailData GetFriendsBlogDynamicDetailData()
    {
        return m_FriendsBlogDynamicDetailData;
    }

    public FriendsGiftSendData GetFriendsGiftSendData()
    {
        return m_FriendsGiftSendData;
    }

    public FriendsBlogListData GetFriendsBlogListData()
    {
        return m_FriendsBlogListData;
    }

    /// <summary>
    /// Returns m_FriendsBlogCommentData, whose type is FriendsBlogCommentListData.
    /// </summary>
    public FriendsBlogCommentListData GetFriendsBlogCommentData()
    {
        return m_FriendsBlogCommentData;
    }

    public FriendsBlogDynamicDetailDynamicData GetFriendsBlogDynamicDetailDynamicData()
    {
        return m_FriendsBlogDynamicDetailDynamicData;
    }

    public FriendsBlogSearchUserData GetFriendsBlogSearchUserData()
    {
        return m_FriendsBlogSearchUserData;
    }

    public FriendsBlogDraftBoxData GetFriendsBlogDraftBoxData()
    {
        return m_FriendsBlogDraftBoxData;
    }
    
    public FriendsBlogMyDynamicData GetFriendsBlogMyDynamicData()
    {
        return m_FriendsBlogMyDynamicData;
    }

    public FriendsMarkData GetFriendsMarkData()
    {
        return m_FriendsMarkData;
    }

    public IdentifyCodeData GetIdentifyCodeData()
    {
        return m_IdentifyCodeData;
    }

    public FriendsGiftRankData GetFriendsGiftRankData()
    {
        return m_FriendsGiftRankData;
    }

    public IceBoxSingleData GetIceBoxSingleData()
    {
        return m_IceBoxSingleData;
    }

    public FragmentComposeData GetFragmentComposeData()
    {
        return m_FragmentComposeData;
    }


    public MagicroomData GetMagicroomData()
    {
        return m_MagicroomData;
    }

    public RechargeData GetRechargeData()
    {
        return m_RechargeData;
    }

    public VipRechargeData GetVipRechargeData()
    {
        return m_VipRechargeData;
    }

    /// <summary>
    /// The mahjong getters from here down return objects that Init builds as one block, from
    /// m_MahjongData through m_MahjongRoomGamingInfoData.
    /// </summary>
    public MahjongData GetMahjongData()
    {
        return m_MahjongData;
    }

    public ChatDetailNewData GetChatDetailNewData()
    {
        return m_ChatDetailNewData;
    }

    public SocialSearchUserData GetSocialSearchUserData()
    {
        return m_SocialSearchUserData;
    }

    public MahjongLobbyData GetMahjongLobbyData()
    {
        return m_MahjongLobbyData;
    }
	
	public MahJongShopData GetMahJongShopData(){
		return m_MahJongShopData;
	}
    
    public MahjongRoomData GetMahjongRoomData(){
       return m_MahjongRoomData;
    }

    public MJGameOverCalData GetMJGameOverCalData()
    {
        return m_MJGameOverCalData;
    }

    public MahjongUserDetailData GetMahjongUserDetailData()
    {
        return m_MahjongUserDetailData;
    }

    public MahjongTingPaiData GetMahjongTingPaiData()
    {
        return m_MahjongTingPaiData;
    }

    public MahjongRoomSettingData GetMahjongRoomSettingData()
    {
        return m_MahjongRoomSettingData;
    }

    public Mahjong_biduihuanData GetMahjong_biduihuanData()
    {
        return m_Mahjong_biduihuanData;
    }

    public MahjongRoomGamingInfoData GetMahjongRoomGamingInfoData()
    {
        return m_MahjongRoomGamingInfoData;
    }
    
    public EffectBagData GetEffectBagData()
    {
        return m_EffectBagData;
    }

    public AvatarEvolveData GetAvatarEvolveData()
    {
        return m_AvatarEvolveData;
    }

    public NewActivityData GetNewActivityData()
    {
        return m_NewActivityData;
    }

    public WardrobeData GetWardrobeData()
    {
        return m_WardrobeData;
    }

    public GSSocialData GetGSSocialData()
    {
        return m_GSSocialData;
    }

    public InterActiveCommunityData GetInterActiveCommunityData()
    {
        return m_InterActiveCommunityData;
    }

    public GSChatNewDialogData GetGSChatNewDialogData()
    {
        return m_GSChatNewDialogData;
    }

    public BlocActivityData GetBlocActivityData()
    {
        return m_BlocActivityData;
    }

    public MsgSocialData GetMsgSocialData()
    {
        return m_MsgSocialData;
    }

    /// <summary>
    /// The interactive community getters from here down return the objects Init builds last.
    /// </summary>
    public InterActiveTaskData GetInterActiveTaskData()
    {
        return m_InterActiveTaskData;
    }
    
    public InterActivePlayerListData GetInterActivePlayerListData()
    {
        return m_InterActivePlayerListData;
    }

    public ActiveCommunitySceneListData GetActiveCommunitySceneListData()
    {
        return m_ActiveCommunitySceneListData;
    }

    public CommunityNPCData GetCommunityNPCData()
    {
        return m_CommunityNPCData;
    }

    public PlayerInteractionData GetPlayerInteractionData()
    {
        return m_PlayerInteractionData;
    }

    public RewardItemData GetRewardItemData()
    {
        return m_RewardItemData;
    }

    public CommunityQiYiData GetCommunityQiYiData()
    {
        return m_CommunityQiYiData;
    }
    
    public WorldRoomEntranceData GetWorldRoomEntranceData()
    {
        return m_WorldRoomEntranceData;
    }

    public WorldRoomCreateData GetWorldRoomCreateData()
    {
        return m_WorldRoomCreateData;
    }

    public FlyChipUpData GetFlyChipUpData()
    {
        return m_FlyChipUpData;
    }

    public CommunityMenuData GetCommunityMenuData()
    {
        return m_CommunityMenuData;
    }

    public ComposeShopData GetComposeShopData()
    {
        return m_ComposeShopData;
    }

    public ServerRankShowData GetServerRankShowData()
    {
        return m_ServerRankShowData;
    }

    public FriendsBlogRankPageData GetFriendsBlogRankPageData()
    {
        return m_FriendsBlogRankPageData;
    }
    /// <summary>
    /// Calls Reset on the objects Init created, one after another, without building new ones, so
    /// references already handed out by the getters stay valid and see the cleared state. It must
    /// follow Init, because before that the fields are null and the first call throws a
    /// NullReferenceException. If any object's Reset throws, the calls after it do not run and
    /// those objects keep their old state. No SetValidFlag call is made here, so whether a flag
    /// changes depends on each class's own Reset.
    /// </summary>
    public void Reset()
    {
        m_UserData.Reset();
        m_GSUserData.Reset();
        m_CasinoData.Reset();
        m_FamilytaskData.Reset();
        m_NiuDanData.Reset();
        m_AutoSpeakeresData.Reset();
        m_LadderData.Reset();
        m_ChasrRoomData.Reset();
        m_battleTeamData.Reset();
        m_CommonData.Reset();
        m_MarryData.Reset();
        m_BadgeData.Reset();
        m_RoomData.Reset();
        m_WeddingData.Reset();
        m_AntiPlugData.Reset();
        m_SocialData.Reset();
        m_PayData.Reset();
        m_ShopData.Reset();
        m_DanceData.Reset();
        m_GameSettingData.Reset();
        m_WeddingRankData.Reset();
        m_WeddingRingData.Reset();
        m_WeddingCommemorativeData.Reset();
        m_LoginData.Reset();
        m_ChannelData.Reset();
        m_MailData.Reset();
        m_ActivityData.Reset();
        m_BagData.Reset();
        m_BagBatchUseData.Reset();
        m_SuperGroupData.Reset();
        m_StarForceData.Reset();
        m_StateRankData.Reset();
        m_SevenGiftRewardData.Reset();
        m_PanelTransfigurationData.Reset();
        m_ServerListData.Reset();
        m_RoomListData.Reset();
        m_LadderTaskData.Reset();
        m_DailySignData.Reset();
        m_DressUpData.Reset();
        m_RoomShopData.Reset();
        m_GiftData.Reset();
        m_RideCompositeData.Reset();
        m_NewPlayerNewData.Reset();
        m_BannerData.Reset();
        m_BabyStageData.Reset();
        m_BabyShopData.Reset();
        m_ActiveTaskData.Reset();
        m_ActiveRewardData.Reset();
        m_NormalTaskData.Reset();
        m_ActiveCurrentSeasonData.Reset();
        // The super team show object is cleared before the shop object here, the reverse of the
        // order in which Init builds them.
        m_SuperTeamShowData.Reset();
        m_SuperTeamShopData.Reset();
        m_MusicPlayData.Reset();
        m_FriendsBlogData.Reset();
        m_SuperTeamShowInfoDailogData.Reset();
        m_SuperTeamShowLeaderData.Reset();
        m_SuperTeamDressUpData.Reset();
        m_FashionMaualData.Reset();
        m_StarComposeData.Reset();
        m_SuperTeamShowSeatData.Reset();
        m_SuperTeamShowScoreData.Reset();
        m_RewardDistributionData.Reset();
        m_SuperTeamGiftData.Reset();
        m_ComposeData.Reset();
        m_SuperTeamShowHelpData.Reset();
        m_GardenData.Reset();
        m_BlackMarketData.Reset();
        m_ChatNewDialogData.Reset();
        m_ProductData.Reset();
        m_SuperTeamShowPlanData.Reset();
        m_FriendsBlogSendDynamicData.Reset();
        m_FriendsBlogHomePageData.Reset();
        m_FriendsBlogSettingData.Reset();
        m_FriendsBlogSocialData.Reset();
        m_FriendsPhotoData.Reset();
        m_FriendsBlogUserData.Reset();
        m_FriendsBlogDynamicDetailData.Reset();
        m_FriendsGiftSendData.Reset();
        m_FriendsBlogListData.Reset();
        m_FriendsGiftRankData.Reset();
        m_FriendsBlogCommentData.Reset();
        m_FriendsBlogCommentIsLikeData.Reset();
        m_FriendsBlogDynamicDetailDynamicData.Reset();
        m_FriendsBlogSearchUserData.Reset();
        m_FriendsBlogDraftBoxData.Reset();
        m_FriendsBlogMyDynamicData.Reset();
        m_FriendsMarkData.Reset();
        m_IceBoxSingleData.Reset();
        m_FragmentComposeData.Reset();
        m_FriendsBlogRankPageData.Reset();
        m_MagicroomData.Reset();
        m_RechargeData.Reset();
        m_VipRechargeData.Reset();
        m_MahjongData.Reset();
        m_ChatDetailNewData.Reset();
        m_SocialSearchUserData.Reset();
        m_MahjongLobbyData.Reset();
        m_MahJongShopData.Reset();
        m_MahjongRoomData.Reset();
        m_MJGameOverCalData.Reset();
        m_MahjongUserDetailData.Reset();
        m_MahjongTingPaiData.Reset();
        m_MahjongRoomSettingData.Reset();
        m_Mahjong_biduihuanData.Reset();
        m_MahjongRoomGamingInfoData.Reset();
        m_EffectBagData.Reset();
        m_AvatarEvolveData.Reset();
        m_NewActivityData.Reset();
        m_WardrobeData.Reset();
        m_GSSocialData.Reset();
        m_InterActiveCommunityData.Reset();
        m_GSChatNewDialogData.Reset();
        m_BlocActivityData.Reset();
        m_MsgSocialData.Reset();

        // The objects Init creates last are cleared last, ending with m_ServerRankShowData.
        m_InterActiveTaskData.Reset();
        m_ActiveCommunitySceneListData.Reset();
        m_InterActivePlayerListData.Reset();
        m_CommunityNPCData.Reset();
        m_PlayerInteractionData.Reset();
        m_RewardItemData.Reset();
        m_CommunityQiYiData.Reset();
        m_WorldRoomEntranceData.Reset();
        m_WorldRoomCreateData.Reset();
        m_FlyChipUpData.Reset();
        m_CommunityMenuData.Reset();
        m_ComposeShopData.Reset();
        m_ServerRankShowData.Reset();
    }
}

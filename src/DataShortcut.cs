/// <summary>
/// Caches references to the data objects that the game controller holds, so callers can reach any
/// of them through one static entry point. Each property reads its own field and, when needed,
/// fills it from GameMainControl.instance.GetGameData() before returning it. Most properties fetch
/// only while their field is null. Six of them (user, GS user, common, casino, family and
/// auto-speaker data) also fetch again while the cached object reports M_IsValid false, and they
/// put an invalid-flagged placeholder in place of a null result. Clear resets every field to null,
/// so each property fetches again on its next read. Until Clear runs, a cached reference keeps
/// being returned even if the controller has replaced its object.
/// </summary>
public class DataShortcut
{



    /// <summary>
    /// Cache behind M_UserData, and through it behind M_UserID, GetMyDetail and GetMyDatail. Unlike
    /// most fields here, it is replaced whenever the cached object reports itself invalid, not only
    /// when it is null.
    /// </summary>
    static GameUserData m_UserData;
    /// <summary>
    /// Filled by M_GSUserData under the same rule as m_UserData: it is replaced while null or
    /// flagged invalid, and holds a placeholder when the controller has none.
    /// </summary>
    static GameGSUserData m_GSUserData; //私聊专用数据
    /// <summary>
    /// Each field in this class is written only by its own property getter and by Clear. Nothing
    /// else here assigns them, so a stale reference stays until one of those two runs.
    /// </summary>
    static RoomData m_RoomData;
    static DanceData m_DanceData;
    /// <summary>
    /// One of the six fields that hold a false-flagged placeholder instead of null, so M_CommonData
    /// never returns null.
    /// </summary>
    static CommonData m_CommonData;
    /// <summary>
    /// Exposed through the property M_GetGameSettingData, which fills it from GetSettingData rather
    /// than from a method named after the field.
    /// </summary>
    static GameSettingData m_GameSettingData;
    static PayData m_PayData;
    static ChaseRoomData m_ChaseRoomData;
    static NiuDanData m_NiuDanData;
    static SocialData m_SocialData;
    /// <summary>
    /// Uses the valid-flag rule: M_CasinoData refetches while this is null or its M_IsValid is
    /// false.
    /// </summary>
    static CasinoData m_CasinoData;
    /// <summary>
    /// Filled from GetFamilytaskData under the valid-flag rule, even though both the field and the
    /// property are named for family data.
    /// </summary>
    static FamilyData m_FamilyData;
    /// <summary>
    /// The field and its property M_AutoSpeakeresData share this spelling, which differs from the
    /// type name AutoSpeakersData.
    /// </summary>
    static AutoSpeakersData m_AutoSpeakeresData;

    static LadderData m_LadderData;

    /// <summary>
    /// The only field here with a lowercase stem; it is exposed as M_BattleTeamData.
    /// </summary>
    static BattleTeamData m_battleTeamData;
    static MarryData m_MarryData;

    static BadgeData m_BadgeData;

    static WeddingData m_WeddingData;
    static AntiPlugData m_AntiPlugData;

    static ShopData m_ShopData;

    static WeddingRankData m_WeddingRankData;

    static WeddingRingData m_WeddingRingData;

    static WeddingCommemorativeData m_WeddingCommemorativeData;

    static RankData m_RankData;
    static LoginData m_LoginData;

    static ChannelData m_ChannelData;

    static MailData m_MailData;

    static BagData m_BagData;

    static ActivityData m_ActivityData;

    static BagBatchUseData m_BagBatchUseData;

    static SuperGroupData m_SuperGroupData;

    static StarForceData m_StarForceData;

    static StateRankData m_StateRankData;

    /// <summary>
    /// Exposed as M_TransfigurationData and filled from GetPanelTransfigurationData, so the field,
    /// the property and the fetch method all carry different names.
    /// </summary>
    static TransfigurationData m_PanelTransfigurationData;

    static ServerListData m_ServerListData;

    static RoomListData m_RoomListData;

    static LadderTaskData m_LadderTaskData;

    static DailySignData m_DailySignData;

    static DressUpData m_DressUpData;

    static RoomShopData m_RoomShopData;

    static GiftData m_GiftData;

    static NewPlayerNewData m_NewPlayerNewData;

    static BannerData m_BannerData;

    static BabyStageData m_BabyStageData;

    static BabyShopData m_BabyShopData;

    static ActiveTaskData m_ActiveTaskData;

    static ActiveRewardData m_ActiveRewardData;

    static NormalTaskData m_NormalTaskData;

    static ActiveCurrentSeasonData m_ActiveCurrentSeasonData;

    /// <summary>
    /// The field is named for a seven-gift reward but holds a SevenDayGiftData. Its property is
    /// M_SevenGiftRewardData.
    /// </summary>
    static SevenDayGiftData m_SevenGiftRewardData;

    //星座合成
    static RideCompositeData m_RideCompositeData;

    //好友圈
    static FriendsBlogData m_FriendsBlogData;
    //音乐盒
    static MusicPlayData m_MusicPlayData;
    //超级战队
    static SuperTeamShowData m_SuperTeamShowData;
    static SuperTeamShopData m_SuperTeamShopData;
    static SuperTeamShowInfoDailogData m_SuperTeamShowInfoDailogData;
    static SuperTeamShowLeaderData m_SuperTeamShowLeaderData;
    static SuperTeamDressUpData m_SuperTeamDressUpData;
    static FashionMaualData m_FashionMaualData;
    static StarComposeData m_StarComposeData;
    static SuperTeamShowSeatData m_SuperTeamShowSeatData;
    static SuperTeamShowScoreData m_SuperTeamShowScoreData;
    static RewardDistributionData m_RewardDistributionData;  // 明星守护队奖励发放
    static SuperTeamGiftData m_SuperTeamGiftData;

    static GardenData m_GardenData;
    // 合成
    static ComposeData      m_ComposeData;

    /// <summary>
    /// Holds a BlackMarketShopData but is named without "Shop"; both it and its property
    /// M_BlackMarketData are filled from GetBlackMarketData.
    /// </summary>
    static BlackMarketShopData m_BlackMarketData;

    static ChatNewDialogData m_ChatNewDialogData;

    static ProductData m_ProductData;
    static SuperTeamShowHelpData m_SuperTeamShowHelpData;
    static SuperTeamShowPlanData m_SuperTeamShowPlanData;

    static IdentifyCodeData m_IdentifyCodeData;

    static FriendsBlogSendDynamicData m_FriendsBlogSendDynamicData;
    static FriendsBlogHomePageData m_FriendsBlogHomePageData;
    static FriendsBlogSocialData m_FriendsBlogSocialData;
    static FriendsBlogSettingData m_FriendsBlogSettingData;
    static FriendsPhotoData m_FriendsPhotoData;
    static FriendsBlogUserData m_FriendsBlogUserData;
    static FriendsBlogDynamicDetailData m_FriendsBlogDynamicDetailData;
    static FriendsBlogListData m_FriendsBlogListData;
    static FriendsGiftSendData m_FriendsGiftSendData;
    /// <summary>
    /// Its getter fills it from GetFriendsBlogCommentData, which is named without "List".
    /// </summary>
    static FriendsBlogCommentListData m_FriendsBlogCommentListData;
    static FriendsBlogDynamicDetailDynamicData m_FriendsBlogDynamicDetailDynamicData;
    static FriendsBlogSearchUserData m_FriendsBlogSearchUserData;
    static FriendsBlogDraftBoxData m_FriendsBlogDraftBoxData;
    static FriendsBlogMyDynamicData m_FriendsBlogMyDynamicData;
    static FriendsMarkData m_FriendsMarkData;
    static FriendsBlogCommentIsLikeData m_FriendsBlogCommentIsLikeData;
    static FriendsGiftRankData m_FriendsGiftRankData;
    // 冰箱
    static IceBoxSingleData m_IceBoxSingleData;

    //碎片合成
    static FragmentComposeData m_FragmentComposeData;
    static FriendsBlogRankPageData m_FriendsBlogRankPageData;

    static MagicroomData m_MagicroomData;

    static RechargeData m_RechargeData;

    static VipRechargeData m_VipRechargeData;
    // 麻将
    static MahjongData m_MahjongData;

    static ChatDetailNewData m_ChatDetailNewData;
    static SocialSearchUserData m_SocialSearchUserData;

    static MahjongLobbyData m_MahjongLobbyData; // 大厅
    static MahJongShopData m_MahJongShopData;   // 商店
    static MahjongRoomData m_MahjongRoomData;   // 房间
    static MJGameOverCalData m_MJGameOverCalData; // 房间结算
    static MahjongUserDetailData m_MahjongUserDetailData; // 玩家个人信息
    static MahjongTingPaiData m_MahjongTingPaiData;   // 听牌
    /// <summary>
    /// Returned by M_Mahjong_biduihuanData and, like the other mahjong fields, cached only while it
    /// is null.
    /// </summary>
    static Mahjong_biduihuanData m_Mahjong_biduihuanData;

    static MahjongRoomGamingInfoData m_MahjongRoomGamingInfoData; //恢复游戏到中场服务器发给客户端的游戏数据

    // 道具背包
    static EffectBagData m_EffectBagData;

    static AvatarEvolveData m_AvatarEvolveData;

    static NewActivityData m_NewActivityData;

    //衣橱
    static WardrobeData m_WardrobeData;

    // 私聊
    static GSSocialData m_GSSocialData;

    //牛牛活动
    static InterActiveCommunityData m_InterActiveCommunityData;

    // 聊天
    static GSChatNewDialogData m_GSChatNewDialogData;

    //集体活动
    static BlocActivityData m_BlocActivityData;
    //牛牛活动聊天窗口
    static MsgSocialData m_MsgSocialData;
    //牛牛活动记录
    static InterActiveTaskData m_InterActiveTaskData;

    // 集体活动参与者列表
    static InterActivePlayerListData m_InterActivePlayerListData;
    // 麻将房间设置
    static MahjongRoomSettingData m_MahjongRoomSettingData;

    // 可参与的集体活动列表
    static ActiveCommunitySceneListData m_ActiveCommunitySceneListData;

    // 社区场景npc
    static CommunityNPCData m_CommunityNPCData;

    // 玩家交互数据
    static PlayerInteractionData m_PlayerInteractionData;

    /// <summary>
    /// Null-only cache; it is fetched again only after Clear or while the controller still returns
    /// null.
    /// </summary>
    static RewardItemData m_RewardItemData;

    // 庆祝生日
    static CommunityQiYiData m_CommunityQiYiData;

    // 大世界房间入口
    static WorldRoomEntranceData m_WorldRoomEntranceData;

    // 大世界房间创建
    static WorldRoomCreateData m_WorldRoomCreateData;

    // 活动提升星级
    static FlyChipUpData m_FlyChipUpData;

    // 大世界菜单
    static CommunityMenuData m_CommunityMenuData;

    // 合成商店
    static ComposeShopData m_ComposeShopData;

    // 服务器贡献榜
    static ServerRankShowData m_ServerRankShowData;

    /// <summary>
    /// Drops every cached reference so that the next read of each property asks the controller
    /// again. It changes only this cache, not the controller's objects. It must run after the
    /// controller's game data is rebuilt or swapped. Otherwise the null-only getters keep returning
    /// the old objects, and the valid-flag getters keep an old object for as long as it still
    /// reports M_IsValid true.
    /// </summary>
    public static void Clear()
    {
        // Resetting the valid-flag fields as well discards both placeholders and old objects that
        // are still valid, instead of waiting for them to turn invalid.
        m_UserData = null;
        m_GSUserData = null;
        m_RoomData = null;
        m_DanceData = null;
        m_CommonData = null;
        m_GameSettingData = null;
        m_PayData = null;
        m_ChaseRoomData = null;
        m_NiuDanData = null;
        m_SocialData = null;
        m_CasinoData = null;
        m_FamilyData = null;
        m_AutoSpeakeresData = null;
        m_LadderData = null;
        m_battleTeamData = null;
        m_MarryData = null;

        m_BadgeData = null;

        m_WeddingData = null;
        m_AntiPlugData = null;

        m_ShopData = null;

        m_WeddingRankData = null;

        m_WeddingRingData = null;

        m_WeddingCommemorativeData = null;

        m_RankData = null;

        m_LoginData = null;
        m_ChannelData = null;
        m_MailData = null;
        m_BagData = null;
        m_ActivityData = null;
        m_BagBatchUseData = null;
        m_SuperGroupData = null;

        m_StarForceData = null;

        m_StateRankData = null;

        m_PanelTransfigurationData = null;

        m_ServerListData = null;

        m_RoomListData = null;

        m_LadderTaskData = null;

        m_DailySignData = null;

        m_DressUpData = null;

        m_RoomShopData = null;

        m_GiftData = null;

        m_RideCompositeData = null;

        m_NewPlayerNewData = null;

        m_BannerData = null;

        m_BabyStageData = null;

        m_BabyShopData = null;

        m_ActiveTaskData = null;

        m_ActiveRewardData = null;

        m_NormalTaskData = null;

        m_ActiveCurrentSeasonData = null;

        m_SevenGiftRewardData = null;

        m_FriendsBlogData = null;
        m_MusicPlayData = null;
        m_SuperTeamShowData = null;
        m_SuperTeamShopData = null;
        m_SuperTeamShowInfoDailogData = null;
        m_SuperTeamShowLeaderData = null;
        m_SuperTeamDressUpData = null;
        m_FashionMaualData = null;
        m_StarComposeData = null;

        m_SuperTeamShowSeatData = null;
        m_SuperTeamShowScoreData = null;
        m_RewardDistributionData = null;
        m_SuperTeamGiftData = null;

        m_ComposeData = null;

        m_GardenData = null;

        m_BlackMarketData = null;
        m_SuperTeamShowHelpData = null;
        m_ChatNewDialogData = null;
        m_ProductData = null;
        m_SuperTeamShowPlanData = null;

        m_IdentifyCodeData = null;

        m_FriendsBlogSendDynamicData  = null;
        m_FriendsBlogHomePageData = null;
        m_FriendsBlogSocialData = null;
        m_FriendsBlogSettingData = null;
        m_FriendsPhotoData = null;
        m_FriendsBlogUserData = null;
        m_FriendsBlogDynamicDetailData = null;
        m_FriendsGiftSendData = null;
        m_FriendsBlogListData = null;
        m_FriendsBlogCommentListData = null;
        m_FriendsBlogCommentIsLikeData = null;
        m_FriendsBlogDynamicDetailDynamicData = null;
        m_FriendsBlogSearchUserData = null;
        m_FriendsBlogDraftBoxData = null;
        m_FriendsBlogMyDynamicData = null;
        m_FriendsMarkData = null;
        m_FriendsGiftRankData = null;

        m_IceBoxSingleData = null;

        m_FragmentComposeData = null;

        m_FriendsBlogRankPageData = null;

        m_MagicroomData = null;

        m_RechargeData = null;

        m_VipRechargeData = null;

        m_MahjongData = null;

        m_ChatDetailNewData = null;
        m_SocialSearchUserData = null;

        // 麻将
        m_MahjongLobbyData = null;
        m_MahJongShopData = null;
        m_MahjongRoomData = null;
        m_MJGameOverCalData = null;
        m_MahjongUserDetailData = null;
        m_MahjongTingPaiData = null;
        m_MahjongRoomSettingData = null;
        m_Mahjong_biduihuanData = null;

        m_MahjongRoomGamingInfoData = null; //恢复游戏到中场服务器发给客户端的游戏数据

        // 道具背包
        m_EffectBagData = null;

        m_AvatarEvolveData = null;

        m_NewActivityData = null;

        // 衣橱
        m_WardrobeData = null;

        // 私聊
        m_GSSocialData = null;

        m_InterActiveCommunityData = null;

        // 聊天
        m_GSChatNewDialogData = null;

        // 集体活动
        m_BlocActivityData = null;

        // 牛牛聊天
        m_MsgSocialData = null;

        //牛牛记录
        m_InterActiveTaskData = null;

        // 集体活动参与者数据
        m_InterActivePlayerListData = null;

        // 麻将房间设置
        m_MahjongRoomSettingData = null;

        // 可参与的集体活动列表
        m_ActiveCommunitySceneListData = null;

        // 社区场景npc
        m_CommunityNPCData = null;

        // 玩家交互数据
        m_PlayerInteractionData = null;

        m_RewardItemData = null;

        m_CommunityQiYiData = null;

        m_WorldRoomEntranceData = null;

        m_WorldRoomCreateData = null;

        m_FlyChipUpData = null;

        m_CommunityMenuData = null;

        m_ComposeShopData = null;

        // Once this line runs, no field here holds a reference. An object reachable only through
        // this cache can then be collected, and any read re-enters the fetch path.
        m_ServerRankShowData = null;
    }

    /// <summary>
    /// Goes through M_UserData, which never returns null, so this read does not fail on a missing
    /// user-data object. When only a placeholder exists, it yields whatever M_UserID a newly
    /// constructed GameUserData reports. Each call may also trigger a controller fetch while the
    /// cached copy is flagged invalid.
    /// </summary>
    public static string M_UserID
    {
        get
        {
            return M_UserData.M_UserID;
        }
    }

    /// <summary>
    /// Always returns a non-null GameUserData. Trace: on the first read the cache is null and the
    /// controller returns null, so a placeholder flagged false is stored and returned. On the
    /// second read the false flag forces another fetch; if that now returns an object whose
    /// M_IsValid is true, it is cached and later reads skip the fetch. A fetched object that itself
    /// reports false is returned, but it is fetched again on every read.
    /// </summary>
    public static GameUserData M_UserData
    {
        get
        {
            // The fetch runs when nothing is cached or the cached copy is an invalid placeholder.
            // A cached copy whose flag is true skips this branch.
            if (m_UserData == null || !m_UserData.M_IsValid)
            {
                // Evaluates GameMainControl.instance, then GetGameData(), then GetUserData(). If
                // either of the first two is null, this line throws a NullReferenceException
                // instead of falling through to the placeholder branch. A refetch can also
                // overwrite a placeholder with null, which the next check handles.
                m_UserData = GameMainControl.instance.GetGameData().GetUserData();
            }


            // Covers both a first read and a refetch that came back null, so this getter never
            // hands out null.
            if (m_UserData == null)
            {
                m_UserData = new GameUserData();
                // The false flag marks the placeholder. Because of the check above, it is
                // refetched on the next read.
                m_UserData.SetValidFlag(false);
            }


            // Anything a caller writes into a placeholder stays only in that object. A later read
            // that swaps in the controller's object leaves those writes behind.
            return m_UserData;
        }
    }

    /// <summary>
    /// Same contract as M_UserData, for the GS user data: never null, refetched while missing or
    /// flagged invalid, and a placeholder is substituted when the controller has none.
    /// </summary>
    public static GameGSUserData M_GSUserData
    {
        get
        {
            // Refetched when missing or an invalid placeholder; a valid copy is kept.
            if (m_GSUserData == null || !m_GSUserData.M_IsValid)
            {
                // The cached object is replaced by whatever GetGSUserData returns, including null,
                // which the following check turns into a placeholder.
                m_GSUserData = GameMainControl.instance.GetGameData().GetGSUserData();
            }


            if (m_GSUserData == null)
            {
                m_GSUserData = new GameGSUserData();
                // Setting the flag to false keeps the first condition true on the next read, so
                // the controller's object is picked up as soon as it exists.
                m_GSUserData.SetValidFlag(false);
            }


            // A caller can tell a placeholder from fetched data by its M_IsValid value of false,
            // unless the controller itself returned an object flagged false.
            return m_GSUserData;
        }
    }


    /// <summary>
    /// Never returns null; the trace under M_UserData applies step for step to CommonData.
    /// </summary>
    public static CommonData M_CommonData
    {
        get
        {
            // A missing CommonData or an invalid placeholder is fetched again on each read,
            // picking up whatever instance the controller now holds.
            if (m_CommonData == null || !m_CommonData.M_IsValid)
            {
                m_CommonData = GameMainControl.instance.GetGameData().GetCommonData();
            }

            if (m_CommonData == null)
            {
                // The placeholder is flagged invalid, so the next read fetches again.
                m_CommonData = new CommonData();
                m_CommonData.SetValidFlag(false);
            }


            // Callers that need real common data can test M_IsValid on the result, since a
            // placeholder from this getter always carries false.
            return m_CommonData;
        }
    }

    /// <summary>
    /// Valid-flag getter for casino data: it returns a placeholder instead of null and fetches
    /// again while the cached copy is invalid.
    /// </summary>
    public static CasinoData M_CasinoData
    {
        get
        {
            // Same refetch rule: a missing cache or an invalid placeholder is refreshed, a valid
            // copy is kept.
            if (m_CasinoData == null || !m_CasinoData.M_IsValid)
            {
                m_CasinoData = GameMainControl.instance.GetGameData().GetCasinoData();
            }

            if (m_CasinoData == null)
            {
                m_CasinoData = new CasinoData();
                // Without this false flag the placeholder would count as valid and would never be
                // replaced by the controller's CasinoData.
                m_CasinoData.SetValidFlag(false);
            }


            return m_CasinoData;
        }
    }

    /// <summary>
    /// Valid-flag getter for family data, fetched from GetFamilytaskData. The property name and the
    /// fetch method name differ.
    /// </summary>
    public static FamilyData M_FamilyData
    {
        get
        {
            if (m_FamilyData == null || !m_FamilyData.M_IsValid)
            {
                m_FamilyData = GameMainControl.instance.GetGameData().GetFamilytaskData();
            }

            if (m_FamilyData == null)
            {
                // The placeholder is flagged invalid, so the next read fetches again.
                m_FamilyData = new FamilyData();
                m_FamilyData.SetValidFlag(false);
            }


            return m_FamilyData;
        }
    }

    /// <summary>
    /// Valid-flag getter for the auto-speaker data, spelled M_AutoSpeakeresData like its field.
    /// Like the other five, it never returns null.
    /// </summary>
    public static AutoSpeakersData M_AutoSpeakeresData
    {
        get
        {
            // A missing cache or an invalid placeholder is refetched on each read; a valid copy is kept.
            if (m_AutoSpeakeresData == null || !m_AutoSpeakeresData.M_IsValid)
            {
                m_AutoSpeakeresData = GameMainControl.instance.GetGameData().GetAutoSpeakersData();
            }

            if (m_AutoSpeakeresData == null)
            {
                // Reached when the controller has no AutoSpeakersData yet; the new object stands
                // in until a later read fetches a real one.
                m_AutoSpeakeresData = new AutoSpeakersData();
                m_AutoSpeakeresData.SetValidFlag(false);
            }


            return m_AutoSpeakeresData;
        }
    }

    /// <summary>
    /// Forwards to GetMyDetail, so both spellings return the same value and trigger the same
    /// user-data fetch.
    /// </summary>
    public static UserDetail GetMyDatail()
    {
        return GetMyDetail();
    }

    /// <summary>
    /// Reads M_MyDetail through M_UserData, so it may fetch user data first. Before the controller
    /// has user data, it returns whatever M_MyDetail a placeholder GameUserData holds.
    /// </summary>
    public static UserDetail GetMyDetail()
    {
        return M_UserData.M_MyDetail;
    }

    /// <summary>
    /// From here on the getters use the simpler rule: fetch only while the field is null and keep
    /// whatever comes back. If the controller returns null, the caller gets null and the next read
    /// tries again. Once a fetch returns a non-null object, the same reference is returned until
    /// Clear.
    /// </summary>
    public static RoomData M_RoomData
    {
        get
        {
            // There is no M_IsValid check here. A RoomData that the controller has since replaced
            // stays cached until Clear.
            if (m_RoomData == null)
            {
                // Throws if GameMainControl.instance or its GetGameData() result is null, but only
                // while the field is still empty. A cached value is returned without touching the
                // controller.
                m_RoomData = GameMainControl.instance.GetGameData().GetRoomData();
            }

            return m_RoomData;
        }
    }

    public static DanceData M_DanceData
    {
        get
        {
            if (m_DanceData == null)
            {
                m_DanceData = GameMainControl.instance.GetGameData().GetDanceData();
            }

            return m_DanceData;
        }
    }

    /// <summary>
    /// Despite the "Get" in its name this is a property, read without parentheses. It fills from
    /// GetSettingData.
    /// </summary>
    public static GameSettingData M_GetGameSettingData
    {
        get
        {
            if (m_GameSettingData == null)
            {
                m_GameSettingData = GameMainControl.instance.GetGameData().GetSettingData();
            }

            return m_GameSettingData;
        }
    }

    /// <summary>
    /// Null-only getter: a null from GetPayData reaches the caller unchanged, so callers must check
    /// before use.
    /// </summary>
    public static PayData M_PayData
    {
        get
        {
            if (m_PayData == null)
            {
                m_PayData = GameMainControl.instance.GetGameData().GetPayData();
            }
            return m_PayData;
        }
    }

    /// <summary>
    /// Null-only cache for chase-room data, fetched from GetChaseRoomData the first time it is
    /// non-null.
    /// </summary>
    public static ChaseRoomData M_ChaseRoomData
    {
        get
        {
            if (m_ChaseRoomData == null)
            {
                m_ChaseRoomData = GameMainControl.instance.GetGameData().GetChaseRoomData();
            }

            return m_ChaseRoomData;
        }
    }

    /// <summary>
    /// Cached on the first non-null result of GetNiuDanData and returned unchanged until Clear.
    /// </summary>
    public static NiuDanData M_NiuDanData
    {
        get
        {
            if (m_NiuDanData == null)
            {
                m_NiuDanData = GameMainControl.instance.GetGameData().GetNiuDanData();
            }

            return m_NiuDanData;
        }
    }



    /// <summary>
    /// Null-only getter. Unlike the GS social data further down, it has no placeholder or validity
    /// check.
    /// </summary>
    public static SocialData M_SocialData
    {
        get
        {
            if (m_SocialData == null)
            {
                m_SocialData = GameMainControl.instance.GetGameData().GetSocialData();
            }

            return m_SocialData;
        }
    }


    /// <summary>
    /// Null-only getter for ladder data. While GetLadderData keeps returning null, every read
    /// repeats the fetch.
    /// </summary>
    public static LadderData M_LadderData
    {
        get
        {
            if (m_LadderData == null)
            {
                m_LadderData = GameMainControl.instance.GetGameData().GetLadderData();
            }

            return m_LadderData;
        }
    }

    /// <summary>
    /// Property name M_BattleTeamData over the lowercase field m_battleTeamData. It is filled from
    /// GetBattleTeamData while that field is null.
    /// </summary>
    public static BattleTeamData M_BattleTeamData
    {
        get
        {
            if (m_battleTeamData == null)
            {
                m_battleTeamData = GameMainControl.instance.GetGameData().GetBattleTeamData();
            }

            return m_battleTeamData;
        }
    }

    /// <summary>
    /// Null-only cache for wedding data. The wedding rank, ring and commemorative data below are
    /// separate fields, each fetched on its own.
    /// </summary>
    public static WeddingData M_WeddingData
    {
        get
        {
            if (m_WeddingData == null)
            {
                m_WeddingData = GameMainControl.instance.GetGameData().GetWeddingData();
            }

            return m_WeddingData;
        }
    }
    /// <summary>
    /// Fetched from GetAntiPlugData only while the field is null. After that, the first non-null
    /// object is kept until Clear.
    /// </summary>
    public static AntiPlugData M_AntiPlugData
    {
        get
        {
            if (m_AntiPlugData == null)
            {
                m_AntiPlugData = GameMainControl.instance.GetGameData().GetAntiPlugData();
            }

            return m_AntiPlugData;
        }
    }

    /// <summary>
    /// Null-only cache for shop data. It is separate from the room, baby, super-team, mahjong,
    /// black-market and compose shop fields, which each fetch independently.
    /// </summary>
    public static ShopData M_ShopData
    {
        get
        {
            if (m_ShopData == null)
            {
                m_ShopData = GameMainControl.instance.GetGameData().GetShopData();
            }

            return m_ShopData;
        }
    }

    /// <summary>
    /// Marry data is cached separately from the wedding fields; clearing or refetching one does not
    /// affect the others.
    /// </summary>
    public static MarryData M_MarryData
    {
        get
        {
            if (m_MarryData == null)
            {
                m_MarryData = GameMainControl.instance.GetGameData().GetMarryData();
            }

            return m_MarryData;
        }
    }

    /// <summary>
    /// Null-only getter for badge data; it returns null while the controller has none.
    /// </summary>
    public static BadgeData M_BadgeData
    {
        get
        {
            if (m_BadgeData == null)
            {
                m_BadgeData = GameMainControl.instance.GetGameData().GetBadgeData();
            }

            return m_BadgeData;
        }
    }
    /// <summary>
    /// Fetched through GetWeddingRankData on first non-null read; it is independent of M_RankData.
    /// </summary>
    public static WeddingRankData M_WeddingRankData
    {
        get
        {
            if (m_WeddingRankData == null)
            {
                m_WeddingRankData = GameMainControl.instance.GetGameData().GetWeddingRankData();
            }

            return m_WeddingRankData;
        }
    }

    public static WeddingRingData M_WeddingRingData
    {
        get
        {
            if (m_WeddingRingData == null)
            {
                m_WeddingRingData = GameMainControl.instance.GetGameData().GetWeddingRingData();
            }

            return m_WeddingRingData;
        }
    }

    /// <summary>
    /// Null-only cache; the controller's GetWeddingCommemorativeData is called on each read until
    /// it returns an object.
    /// </summary>
    public static WeddingCommemorativeData M_WeddingCommemorativeData
    {
        get
        {
            if (m_WeddingCommemorativeData == null)
            {
                m_WeddingCommemorativeData = GameMainControl.instance.GetGameData().GetWeddingCommemorativeData();
            }

            return m_WeddingCommemorativeData;
        }
    }

    /// <summary>
    /// General rank data, cached separately from the state, wedding, friends-gift and server rank
    /// fields.
    /// </summary>
    public static RankData M_RankData
    {
        get
        {
            if (m_RankData == null)
            {
                m_RankData = GameMainControl.instance.GetGameData().GetRankData();
            }

            return m_RankData;
        }
    }


    /// <summary>
    /// Login data follows the same null-only rule. Because Clear also drops it, the first read
    /// after Clear asks the controller again.
    /// </summary>
    public static LoginData M_LoginData
    {
        get
        {
            if (m_LoginData == null)
            {
                m_LoginData = GameMainControl.instance.GetGameData().GetLoginData();
            }

            return m_LoginData;
        }
    }
    public static ChannelData M_ChannelData
    {
        get
        {
            if (m_ChannelData == null)
            {
                m_ChannelData = GameMainControl.instance.GetGameData().GetChannelData();
            }

            return m_ChannelData;
        }
    }

    /// <summary>
    /// Null-only cache for mail data; a replaced controller object is only seen after Clear.
    /// </summary>
    public static MailData M_MailData
    {
        get
        {
            if (m_MailData == null)
            {
                m_MailData = GameMainControl.instance.GetGameData().GetMailData();
            }

            return m_MailData;
        }
    }
    public static ActivityData M_ActivityData
    {
        get
        {
            if (m_ActivityData == null)
            {
                m_ActivityData = GameMainControl.instance.GetGameData().GetActivityData();
            }

            return m_ActivityData;
        }
    }
    /// <summary>
    /// Bag data is cached apart from batch-use and effect-bag data, so each has its own first
    /// fetch.
    /// </summary>
    public static BagData M_BagData
    {
        get
        {
            if (m_BagData == null)
            {
                m_BagData = GameMainControl.instance.GetGameData().GetBagData();
            }

            return m_BagData;
        }
    }

    /// <summary>
    /// Fetched from GetBagBatchUseData only while null; it is independent of M_BagData.
    /// </summary>
    public static BagBatchUseData M_BagBatchUseData
    {
        get
        {
            if (m_BagBatchUseData == null)
            {
                m_BagBatchUseData = GameMainControl.instance.GetGameData().GetBagBatchUseData();
            }

            return m_BagBatchUseData;
        }
    }

    public static SuperGroupData M_SuperGroupData
    {
        get
        {
            if (m_SuperGroupData == null)
            {
                m_SuperGroupData = GameMainControl.instance.GetGameData().GetSuperGroupData();
            }

            return m_SuperGroupData;
        }
    }

    public static StarForceData M_StarForceData
    {
        get
        {
            if (m_StarForceData == null)
            {
                m_StarForceData = GameMainControl.instance.GetGameData().GetStarForceData();
            }

            return m_StarForceData;
        }
    }

    /// <summary>
    /// Null-only getter for state rank data, fetched from GetStateRankData.
    /// </summary>
    public static StateRankData M_StateRankData
    {
        get
        {
            if (m_StateRankData == null)
            {
                m_StateRankData = GameMainControl.instance.GetGameData().GetStateRankData();
            }

            return m_StateRankData;
        }
    }
    /// <summary>
    /// The braces sit on the same line here, but the rule is the same: fetch from
    /// GetSevenGiftRewardData only while the field is null.
    /// </summary>
    public static SevenDayGiftData M_SevenGiftRewardData {
        get {
            if (m_SevenGiftRewardData == null) {
                m_SevenGiftRewardData = GameMainControl.instance.GetGameData().GetSevenGiftRewardData();
            }

            return m_SevenGiftRewardData;
        }
    }
    /// <summary>
    /// Exposed as M_TransfigurationData over the field m_PanelTransfigurationData, and filled from
    /// GetPanelTransfigurationData.
    /// </summary>
    public static TransfigurationData M_TransfigurationData
    {
        get
        {
            if (m_PanelTransfigurationData == null)
            {
                m_PanelTransfigurationData = GameMainControl.instance.GetGameData().GetPanelTransfigurationData();
            }

            return m_PanelTransfigurationData;
        }
    }

    /// <summary>
    /// Null-only cache for the server list; it keeps the first non-null object until Clear.
    /// </summary>
    public static ServerListData M_ServerListData
    {
        get
        {
            if (m_ServerListData == null)
            {
                m_ServerListData = GameMainControl.instance.GetGameData().GetServerListData();
            }

            return m_ServerListData;
        }
    }

    /// <summary>
    /// Room list data is cached separately from m_RoomData. Each has its own fetch and its own
    /// reset in Clear.
    /// </summary>
    public static RoomListData M_RoomListData
    {
        get
        {
            if (m_RoomListData == null)
            {
                m_RoomListData = GameMainControl.instance.GetGameData().GetRoomListData();
            }

            return m_RoomListData;
        }
    }

    public static LadderTaskData M_LadderTaskData
    {
        get
        {
            if (m_LadderTaskData == null)
            {
                m_LadderTaskData = GameMainControl.instance.GetGameData().GetLadderTaskData();
            }

            return m_LadderTaskData;
        }
    }

    /// <summary>
    /// Null-only getter for daily sign data; callers get null until the controller provides one.
    /// </summary>
    public static DailySignData M_DailySignData
    {
        get
        {
            if (m_DailySignData == null)
            {
                m_DailySignData = GameMainControl.instance.GetGameData().GetDailySignData();
            }

            return m_DailySignData;
        }
    }

    public static DressUpData M_DressUpData
    {
        get
        {
            if (m_DressUpData == null)
            {
                m_DressUpData = GameMainControl.instance.GetGameData().GetDressUpData();
            }

            return m_DressUpData;
        }
    }

    public static RoomShopData M_RoomShopData
    {
        get
        {
            if (m_RoomShopData == null)
            {
                m_RoomShopData = GameMainControl.instance.GetGameData().GetRoomShopData();
            }

            return m_RoomShopData;
        }
    }

    /// <summary>
    /// Gift data fetched once it exists, independent of the super-team and friends gift fields.
    /// </summary>
    public static GiftData M_GiftData
    {
        get
        {
            if (m_GiftData == null)
            {
                m_GiftData = GameMainControl.instance.GetGameData().GetGiftData();
            }

            return m_GiftData;
        }
    }

    // 星座合成
    public static RideCompositeData M_RideCompositeData
    {
        get
        {
            // The first non-null result of GetRideCompositeData is kept. Star, fragment and
            // general compose data use their own fields.
            if (m_RideCompositeData == null)
            {
                m_RideCompositeData = GameMainControl.instance.GetGameData().GetRideCompositeData();
            }

            return m_RideCompositeData;
        }
    }
    //新手一元礼包
    public static NewPlayerNewData M_NewPlayerNewData
    {
        get
        {
            if (m_NewPlayerNewData == null)
            {
                // Null-only cache filled from GetNewPlayerNewData.
                m_NewPlayerNewData = GameMainControl.instance.GetGameData().GetNewPlayerNewData();
            }

            return m_NewPlayerNewData;
        }
    }

    public static BannerData M_BannerData
    {
        get
        {
            if (m_BannerData == null)
            {
                m_BannerData = GameMainControl.instance.GetGameData().GetBannerData();
            }

            return m_BannerData;
        }
    }

    public static BabyStageData M_BabyStageData
    {
        get
        {
            if (m_BabyStageData == null)
            {
                m_BabyStageData = GameMainControl.instance.GetGameData().GetBabyStageData();
            }

            return m_BabyStageData;
        }
    }

    public static BabyShopData M_BabyShopData
    {
        get
        {
            if (m_BabyShopData == null)
            {
                m_BabyShopData = GameMainControl.instance.GetGameData().GetBabyShopData();
            }

            return m_BabyShopData;
        }
    }

    /// <summary>
    /// Active task, reward and current-season data are three separate null-only caches; fetching
    /// one does not fill the others.
    /// </summary>
    public static ActiveTaskData M_ActiveTaskData
    {
        get
        {
            if (m_ActiveTaskData == null)
            {
                m_ActiveTaskData = GameMainControl.instance.GetGameData().GetActiveTaskData();
            }

            return m_ActiveTaskData;
        }
    }

    public static ActiveRewardData M_ActiveRewardData
    {
        get
        {
            if (m_ActiveRewardData == null)
            {
                m_ActiveRewardData = GameMainControl.instance.GetGameData().GetActiveRewardData();
            }

            return m_ActiveRewardData;
        }
    }

    public static NormalTaskData M_NormalTaskData
    {
        get
        {
            if (m_NormalTaskData == null)
            {
                m_NormalTaskData = GameMainControl.instance.GetGameData().GetNormalTaskData();
            }

            return m_NormalTaskData;
        }
    }

    public static ActiveCurrentSeasonData M_ActiveCurrentSeasonData
    {
        get
        {
            if (m_ActiveCurrentSeasonData == null)
            {
                m_ActiveCurrentSeasonData = GameMainControl.instance.GetGameData().GetActiveCurrentSeasonData();
            }

            return m_ActiveCurrentSeasonData;
        }
    }

    /// <summary>
    /// Base friends-blog cache. The many FriendsBlog properties below each hold their own reference
    /// and fetch it separately.
    /// </summary>
    public static FriendsBlogData M_FriendsBlogData
    {
        get
        {
            if (m_FriendsBlogData == null)
            {
                m_FriendsBlogData = GameMainControl.instance.GetGameData().GetFriendsBlogData();
            }

            return m_FriendsBlogData;
        }
    }


    public static MusicPlayData M_MusicPlayData
    {
        get
        {
            if (m_MusicPlayData == null)
            {
                m_MusicPlayData = GameMainControl.instance.GetGameData().GetMusicPlayData();
            }

            return m_MusicPlayData;
        }
    }


    /// <summary>
    /// Null-only getter for super-team show data; the related seat, score, help, plan and leader
    /// data each use their own field.
    /// </summary>
    public static SuperTeamShowData M_SuperTeamShowData
    {
        get
        {
            if (m_SuperTeamShowData == null)
            {
                m_SuperTeamShowData = GameMainControl.instance.GetGameData().GetSuperTeamShowData();
            }

            return m_SuperTeamShowData;
        }
    }
    //合成
    public static ComposeData M_ComposeData
    {
        get
        {
            if (m_ComposeData == null)
            {
                m_ComposeData = GameMainControl.instance.GetGameData().GetComposeData();
            }

            return m_ComposeData;
        }
    }

    /// <summary>
    /// Property and field use the BlackMarket name, while the type is BlackMarketShopData and the
    /// fetch is GetBlackMarketData.
    /// </summary>
    public static BlackMarketShopData M_BlackMarketData
    {
        get
        {
            if (m_BlackMarketData == null)
            {
                m_BlackMarketData = GameMainControl.instance.GetGameData().GetBlackMarketData();
            }
            return m_BlackMarketData;
        }
    }

    public static SuperTeamShopData M_SuperTeamShopData
    {
        get
        {
            if (m_SuperTeamShopData == null)
            {
                m_SuperTeamShopData = GameMainControl.instance.GetGameData().GetSuperTeamShopData();
            }

            return m_SuperTeamShopData;
        }
    }


    public static SuperTeamShowInfoDailogData M_SuperTeamShowInfoDailogData
    {
        get
        {
            if (m_SuperTeamShowInfoDailogData == null)
            {
                m_SuperTeamShowInfoDailogData = GameMainControl.instance.GetGameData().GetSuperTeamShowInfoDailogData();
            }

            return m_SuperTeamShowInfoDailogData;
        }
    }

    public static SuperTeamDressUpData M_SuperTeamDressUpData
    {
        get
        {
            if (m_SuperTeamDressUpData == null)
            {
                m_SuperTeamDressUpData = GameMainControl.instance.GetGameData().GetSuperTeamDressUpData();
            }

            return m_SuperTeamDressUpData;
        }
    }

    public static SuperTeamShowLeaderData M_SuperTeamShowLeaderData
    {
        get
        {
            if (m_SuperTeamShowLeaderData == null)
            {
                m_SuperTeamShowLeaderData = GameMainControl.instance.GetGameData().GetSuperTeamShowLeaderData();
            }

            return m_SuperTeamShowLeaderData;
        }
    }



    /// <summary>
    /// Field, property and fetch method all use the FashionMaual spelling, matching the type name.
    /// </summary>
    public static FashionMaualData M_FashionMaualData
    {
        get
        {
            if (m_FashionMaualData == null)
            {
                m_FashionMaualData = GameMainControl.instance.GetGameData().GetFashionMaualData();
            }

            return m_FashionMaualData;
        }
    }

    public static StarComposeData M_StarComposeData
    {
        get
        {
            if (m_StarComposeData == null)
            {
                m_StarComposeData = GameMainControl.instance.GetGameData().GetStarComposeData();
            }

            return m_StarComposeData;
        }
    }

    public static SuperTeamShowSeatData M_SuperTeamShowSeatData
    {
        get
        {
            // Written as null == field; this tests the same condition as field == null in the
            // other getters.
            if (null == m_SuperTeamShowSeatData)
            {
                m_SuperTeamShowSeatData = GameMainControl.instance.GetGameData().GetSuperTeamShowSeatData();
            }

            return m_SuperTeamShowSeatData;
        }
    }

    public static SuperTeamShowScoreData M_SuperTeamShowScoreData
    {

        get
        {
            if (null == m_SuperTeamShowScoreData)
            {
                // Fetched only while null, like the seat data above; the score data does not
                // refresh on its own once cached.
                m_SuperTeamShowScoreData = GameMainControl.instance.GetGameData().GetSuperTeamShowScoreData();
            }

            return m_SuperTeamShowScoreData;
        }
    }

    public static RewardDistributionData M_RewardDistributionData
    {

        get
        {
            if (null == m_RewardDistributionData)
            {
                // Reward distribution data is cached on its first non-null fetch and kept until
                // Clear.
                m_RewardDistributionData = GameMainControl.instance.GetGameData().GetRewardDistributionData();
            }

            return m_RewardDistributionData;
        }
    }

    public static SuperTeamGiftData M_SuperTeamGiftData
    {

        get
        {
            if (null == m_SuperTeamGiftData)
            {
                m_SuperTeamGiftData = GameMainControl.instance.GetGameData().GetSuperTeamGiftData();
            }

            return m_SuperTeamGiftData;
        }
    }

    public static GardenData M_GardenData
    {
        get
        {
            if (null == m_GardenData)
            {
                // Garden data follows the null-only rule with the null-first comparison.
                m_GardenData = GameMainControl.instance.GetGameData().GetGardenData();
            }

            return m_GardenData;
        }
    }

    public static ChatNewDialogData M_ChatNewDialogData
    {
        get
        {
            // Only the null check guards this cache; a chat dialog object replaced in the
            // controller keeps returning the old reference here.
            if (null == m_ChatNewDialogData)
            {
                m_ChatNewDialogData = GameMainControl.instance.GetGameData().GetChatNewDialogData();
            }
            return m_ChatNewDialogData;
        }
    }
    //充值数据
    public static ProductData M_ProductData
    {
        get
        {
            if (null == m_ProductData)
            {
                // Null-only cache for product data; it returns null while GetProductData does.
                m_ProductData = GameMainControl.instance.GetGameData().GetProductData();
            }

            return m_ProductData;
        }
    }

    public static SuperTeamShowHelpData M_SuperTeamShowHelpData
    {
        get {
            if (null == m_SuperTeamShowHelpData)
            {
                // Same null-only fetch, filled from GetSuperTeamShowHelpData.
                m_SuperTeamShowHelpData =GameMainControl.instance.GetGameData().GetSuperTeamShowHelpData();
            }
            return m_SuperTeamShowHelpData;
        }
    }

    public static SuperTeamShowPlanData M_SuperTeamShowPlanData
    {
        get
        {
            if (null == m_SuperTeamShowPlanData)
            {
                m_SuperTeamShowPlanData = GameMainControl.instance.GetGameData().GetSuperTeamShowPlanData();
            }
            return m_SuperTeamShowPlanData;
        }
    }

    public static IdentifyCodeData M_IdentifyCodeData
    {
        get
        {
            if (null == m_IdentifyCodeData)
            {
                // Null-only getter for identify-code data; each read before the controller has one
                // repeats the fetch.
                m_IdentifyCodeData = GameMainControl.instance.GetGameData().GetIdentifyCodeData();
            }
            return m_IdentifyCodeData;
        }
    }

    /// <summary>
    /// Each FriendsBlog sub-cache from here on is fetched from its own controller method and can be
    /// null independently of the others.
    /// </summary>
    public static FriendsBlogSendDynamicData M_FriendsBlogSendDynamicData
    {
        get {
            if (null == m_FriendsBlogSendDynamicData)
            {
                m_FriendsBlogSendDynamicData = GameMainControl.instance.GetGameData().GetFriendsBlogSendDynamicData();
            }
            return m_FriendsBlogSendDynamicData;
        }
    }

    public static FriendsBlogHomePageData M_FriendsBlogHomePageData
    {
        get {
            if (null == m_FriendsBlogHomePageData)
            {
                m_FriendsBlogHomePageData = GameMainControl.instance.GetGameData().GetFriendsBlogHomePageData();
            }
            return m_FriendsBlogHomePageData;
        }
    }

    public static FriendsBlogSocialData M_FriendsBlogSocialData
    {
        get {
            if (null == m_FriendsBlogSocialData)
            {
                m_FriendsBlogSocialData = GameMainControl.instance.GetGameData().GetFriendsBlogSocialData();
            }
            return m_FriendsBlogSocialData;
        }
    }

    public static FriendsBlogSettingData M_FriendsBlogSettingData
    {
        get {
            if (null == m_FriendsBlogSettingData)
            {
                m_FriendsBlogSettingData = GameMainControl.instance.GetGameData().GetFriendsBlogSettingData();
            }
            return m_FriendsBlogSettingData;
        }
    }

    public static FriendsPhotoData M_FriendsPhotoData
    {
        get {
            if (null == m_FriendsPhotoData)
            {
                m_FriendsPhotoData = GameMainControl.instance.GetGameData().GetFriendsPhotoData();
            }
            return m_FriendsPhotoData;
        }
    }

    /// <summary>
    /// Cached separately from the comment list data, so the two can hold objects fetched at
    /// different times.
    /// </summary>
    public static FriendsBlogCommentIsLikeData M_FriendsBlogCommentIsLikeData
    {
        get {
            if (null == m_FriendsBlogCommentIsLikeData)
            {
                m_FriendsBlogCommentIsLikeData = GameMainControl.instance.GetGameData().GetFriendsBlogCommentIsLikeData();
            }
            return m_FriendsBlogCommentIsLikeData;
        }
    }


    public static FriendsBlogUserData M_FriendsBlogUserData
    {
        get
        {
            if (null == m_FriendsBlogUserData)
            {
                m_FriendsBlogUserData = GameMainControl.instance.GetGameData().GetFriendsBlogUserData();
            }
            return m_FriendsBlogUserData;
        }
    }

    public static FriendsBlogDynamicDetailData M_FriendsBlogDynamicDetailData
    {
        get
        {
            if (null == m_FriendsBlogDynamicDetailData)
            {
                m_FriendsBlogDynamicDetailData = GameMainControl.instance.GetGameData().GetFriendsBlogDynamicDetailData();
            }
            return m_FriendsBlogDynamicDetailData;
        }
    }

    public static FriendsGiftSendData M_FriendsGiftSendData
    {
        get
        {
            if (null == m_FriendsGiftSendData)
            {
                m_FriendsGiftSendData = GameMainControl.instance.GetGameData().GetFriendsGiftSendData();
            }
            return m_FriendsGiftSendData;
        }
    }

    public static FriendsBlogListData M_FriendsBlogListData
    {
        get
        {
            if (null == m_FriendsBlogListData)
            {
                m_FriendsBlogListData = GameMainControl.instance.GetGameData().GetFriendsBlogListData();
            }
            return m_FriendsBlogListData;
        }
    }

    public static FriendsBlogCommentListData M_FriendsBlogCommentListData
    {
        get
        {
            if (null == m_FriendsBlogCommentListData)
            {
                // Fills the comment-list cache from GetFriendsBlogCommentData, a method name
                // without "List".
                m_FriendsBlogCommentListData = GameMainControl.instance.GetGameData().GetFriendsBlogCommentData();
            }
            return m_FriendsBlogCommentListData;
        }
    }

    /// <summary>
    /// Null-only getter; it is not tied to M_FriendsBlogDynamicDetailData even though the names
    /// overlap.
    /// </summary>
    public static FriendsBlogDynamicDetailDynamicData M_FriendsBlogDynamicDetailDynamicData
    {
        get
        {
            if (null == m_FriendsBlogDynamicDetailDynamicData)
            {
                m_FriendsBlogDynamicDetailDynamicData = GameMainControl.instance.GetGameData().GetFriendsBlogDynamicDetailDynamicData();
            }
            return m_FriendsBlogDynamicDetailDynamicData;
        }
    }

    public static FriendsBlogSearchUserData M_FriendsBlogSearchUserData
    {
        get
        {
            if (null == m_FriendsBlogSearchUserData)
            {
                m_FriendsBlogSearchUserData = GameMainControl.instance.GetGameData().GetFriendsBlogSearchUserData();
            }
            return m_FriendsBlogSearchUserData;
        }
    }

    public static FriendsBlogDraftBoxData M_FriendsBlogDraftBoxData
    {
        get
        {
            if (null == m_FriendsBlogDraftBoxData)
            {
                m_FriendsBlogDraftBoxData = GameMainControl.instance.GetGameData().GetFriendsBlogDraftBoxData();
            }
            return m_FriendsBlogDraftBoxData;
        }
    }

    public static FriendsBlogMyDynamicData M_FriendsBlogMyDynamicData
    {
        get
        {
            if (null == m_FriendsBlogMyDynamicData)
            {
                m_FriendsBlogMyDynamicData = GameMainControl.instance.GetGameData().GetFriendsBlogMyDynamicData();
            }
            return m_FriendsBlogMyDynamicData;
        }
    }

    /// <summary>
    /// Null-only cache for friends mark data, fetched from GetFriendsMarkData.
    /// </summary>
    public static FriendsMarkData M_FriendsMarkData
    {
        get
        {
            if (null == m_FriendsMarkData)
            {
                m_FriendsMarkData = GameMainControl.instance.GetGameData().GetFriendsMarkData();
            }
            return m_FriendsMarkData;
        }
    }


    public static FriendsGiftRankData M_FriendsGiftRankData
    {
        get {
            if (null == m_FriendsGiftRankData)
            {
                m_FriendsGiftRankData = GameMainControl.instance.GetGameData().GetFriendsGiftRankData();
            }
            return m_FriendsGiftRankData;
        }
    }


    //冰箱数据
    public static IceBoxSingleData M_IceBoxSingleData
    {
        get {
            if (null == m_IceBoxSingleData)
            {
                // Fetched from GetIceBoxSingleData only while null; a null result is returned as
                // is.
                m_IceBoxSingleData = GameMainControl.instance.GetGameData().GetIceBoxSingleData();
            }

            return m_IceBoxSingleData;
        }
    }

    public static FragmentComposeData M_FragmentComposeData
    {
        get {
            if (null == m_FragmentComposeData)
            {
                // Fragment compose data cached separately from compose and star compose data.
                m_FragmentComposeData = GameMainControl.instance.GetGameData().GetFragmentComposeData();
            }

            return m_FragmentComposeData;
        }
    }


    public static FriendsBlogRankPageData M_FriendsBlogRankPageData
    {
        get {
            if (null == m_FriendsBlogRankPageData)
            {
                m_FriendsBlogRankPageData = GameMainControl.instance.GetGameData().GetFriendsBlogRankPageData();
            }
            return m_FriendsBlogRankPageData;
        }
    }


    public static MagicroomData M_MagicroomData
    {
        get {
            // Null-only getter for magic-room data.
            if (null == m_MagicroomData)
            {
                m_MagicroomData = GameMainControl.instance.GetGameData().GetMagicroomData();
            }

            return m_MagicroomData;

        }
    }

    /// <summary>
    /// Recharge and VIP recharge data are independent caches, each fetched on its own first read.
    /// </summary>
    public static RechargeData M_RechargeData
    {
        get {
            if (null == m_RechargeData)
            {
                m_RechargeData = GameMainControl.instance.GetGameData().GetRechargeData();
            }
            return m_RechargeData;
        }
    }

    public static VipRechargeData M_VipRechargeData
    {
        get {
            if (null == m_VipRechargeData)
            {
                m_VipRechargeData = GameMainControl.instance.GetGameData().GetVipRechargeData();
            }
            return m_VipRechargeData;
        }
    }


    /// <summary>
    /// Base mahjong data. The lobby, shop, room, game-over, user detail, ting-pai, room-setting and
    /// gaming-info data below each keep their own null-only cache.
    /// </summary>
    public static MahjongData M_MahjongData
    {
        get {
            if (null == m_MahjongData)
            {
                m_MahjongData = GameMainControl.instance.GetGameData().GetMahjongData();
            }
            return m_MahjongData;
        }
    }

    public static ChatDetailNewData M_ChatDetailNewData
    {
        get {
            if (null == m_ChatDetailNewData)
            {
                m_ChatDetailNewData = GameMainControl.instance.GetGameData().GetChatDetailNewData();
            }
            return m_ChatDetailNewData;
        }
    }


    /// <summary>
    /// Social search cache, separate from the friends-blog search user data.
    /// </summary>
    public static SocialSearchUserData M_SocialSearchUserData
    {
        get {
            if (null == m_SocialSearchUserData)
            {
                m_SocialSearchUserData = GameMainControl.instance.GetGameData().GetSocialSearchUserData();
            }
            return m_SocialSearchUserData;
        }
    }

    public static MahjongLobbyData M_MahjongLobbyData
    {
        get {
            if (null == m_MahjongLobbyData)
            {
                m_MahjongLobbyData = GameMainControl.instance.GetGameData().GetMahjongLobbyData();
            }
            return m_MahjongLobbyData;
        } }

    public static MahJongShopData M_MahJongShopData
    {
        get {
            if (null == m_MahJongShopData) {
                // The fetch and closing brace share a line, but the control flow is the same:
                // assign only while null.
                m_MahJongShopData = GameMainControl.instance.GetGameData().GetMahJongShopData(); }
            return m_MahJongShopData;
        } }

    public static MahjongRoomData M_MahjongRoomData
    {
        get {
            if (null == m_MahjongRoomData) {
                // Null-only cache of mahjong room data; a room left and re-entered keeps the same
                // reference unless Clear runs in between.
                m_MahjongRoomData = GameMainControl.instance.GetGameData().GetMahjongRoomData(); }
            return m_MahjongRoomData;
        }
    }

    public static MJGameOverCalData M_MJGameOverCalData
    {
        get {
            if (null == m_MJGameOverCalData) {
                // Filled from GetMJGameOverCalData while null; after that the cached object is
                // returned for every later read.
                m_MJGameOverCalData = GameMainControl.instance.GetGameData().GetMJGameOverCalData(); }
            return m_MJGameOverCalData;
        }
    }
    public static MahjongUserDetailData M_MahjongUserDetailData
    {
        get {
            if (null == m_MahjongUserDetailData) {
            m_MahjongUserDetailData = GameMainControl.instance.GetGameData().GetMahjongUserDetailData(); }
            return m_MahjongUserDetailData;
        }
    }

    public static MahjongTingPaiData M_MahjongTingPaiData
    {
        get {
            if (null == m_MahjongTingPaiData) {
                m_MahjongTingPaiData = GameMainControl.instance.GetGameData().GetMahjongTingPaiData(); }
            return m_MahjongTingPaiData;
        }
    }

    public static MahjongRoomSettingData M_MahjongRoomSettingData
    {
        get {
            if (null == m_MahjongRoomSettingData) {
                // Reached only while the room-setting field is null; the Clear step also resets it
                // to null.
                m_MahjongRoomSettingData = GameMainControl.instance.GetGameData().GetMahjongRoomSettingData(); }
            return m_MahjongRoomSettingData;
        }
    }

    public static Mahjong_biduihuanData M_Mahjong_biduihuanData
    {
        get {
            if (null == m_Mahjong_biduihuanData) {
                m_Mahjong_biduihuanData = GameMainControl.instance.GetGameData().GetMahjong_biduihuanData(); }
            return m_Mahjong_biduihuanData;
        }
    }

    /// <summary>
    /// 恢复游戏到中场的游戏执牌信息
    /// </summary>
    public static MahjongRoomGamingInfoData M_MahjongRoomGamingInfoData
    {
        get {
            if (null == m_MahjongRoomGamingInfoData) {
                // Follows the null-only rule: once fetched, this gaming info stays cached until
                // Clear, even after a match ends.
                m_MahjongRoomGamingInfoData = GameMainControl.instance.GetGameData().GetMahjongRoomGamingInfoData(); }
            return m_MahjongRoomGamingInfoData;
        }
    }


    public static EffectBagData M_EffectBagData
    {
        get {
            if (null == m_EffectBagData)
            {
                // Effect bag data is a separate cache from bag and batch-use data.
                m_EffectBagData = GameMainControl.instance.GetGameData().GetEffectBagData();
            }
            return m_EffectBagData;
        }
    }



    public static AvatarEvolveData M_AvatarEvolveData
    {
        get {
            if (null == m_AvatarEvolveData)
            {
                m_AvatarEvolveData = GameMainControl.instance.GetGameData().GetAvatarEvolveData();
            }
            return m_AvatarEvolveData;
        }
    }


    public static NewActivityData M_NewActivityData
    {
        get
        {
            if (null == m_NewActivityData)
            {
                m_NewActivityData = GameMainControl.instance.GetGameData().GetNewActivityData();
            }
            return m_NewActivityData;
        }
    }

    public static WardrobeData M_WardrobeData
    {
        get
        {
            if (null == m_WardrobeData)
            {
                m_WardrobeData = GameMainControl.instance.GetGameData().GetWardrobeData();
            }
            return m_WardrobeData;
        }
    }

    // 私聊
    public static GSSocialData M_GSSocialData
    {
        get
        {
            if (null == m_GSSocialData)
            {
                // The GS social data has no validity check, unlike M_GSUserData; a null from the
                // controller is passed through.
                m_GSSocialData = GameMainControl.instance.GetGameData().GetGSSocialData();
            }
            return m_GSSocialData;
        }
    }

    public static InterActiveCommunityData M_InterActiveCommunityData
    {
        get
        {
            if (null == m_InterActiveCommunityData)
            {
                m_InterActiveCommunityData = GameMainControl.instance.GetGameData().GetInterActiveCommunityData();
            }
            return m_InterActiveCommunityData;
        }
    }

    public static GSChatNewDialogData M_GSChatNewDialogData
    {
        get
        {
            if (null == m_GSChatNewDialogData)
            {
                // Null-only cache filled from GetGSChatNewDialogData, separate from
                // M_ChatNewDialogData.
                m_GSChatNewDialogData = GameMainControl.instance.GetGameData().GetGSChatNewDialogData();
            }
            return m_GSChatNewDialogData;
        }
    }

    public static BlocActivityData M_BlocActivityData
    {
        get
        {
            if (null == m_BlocActivityData)
            {
                m_BlocActivityData = GameMainControl.instance.GetGameData().GetBlocActivityData();
            }
            return m_BlocActivityData;
        }
    }

    public static MsgSocialData M_MsgSocialData
    {
        get
        {
            if (null == m_MsgSocialData)
            {
                m_MsgSocialData = GameMainControl.instance.GetGameData().GetMsgSocialData();
            }
            return m_MsgSocialData;
        }
    }

    public static InterActiveTaskData M_InterActiveTaskData
    {
        get
        {
            if (null == m_InterActiveTaskData)
            {
                // Fetched from GetInterActiveTaskData while null; independent of the community and
                // player-list caches.
                m_InterActiveTaskData = GameMainControl.instance.GetGameData().GetInterActiveTaskData();
            }
            return m_InterActiveTaskData;
        }
    }

    public static InterActivePlayerListData M_InterActivePlayerListData
    {
        get
        {
            if (null == m_InterActivePlayerListData)
            {
                m_InterActivePlayerListData = GameMainControl.instance.GetGameData().GetInterActivePlayerListData();
            }
            return m_InterActivePlayerListData;
        }
    }




    public static ActiveCommunitySceneListData M_ActiveCommunitySceneListData
    {
        get
        {
            if (null == m_ActiveCommunitySceneListData)
            {
                // Null-only getter for the active community scene list.
                m_ActiveCommunitySceneListData = GameMainControl.instance.GetGameData().GetActiveCommunitySceneListData();
            }
            return m_ActiveCommunitySceneListData;
        }
    }


    public static CommunityNPCData M_CommunityNPCData
    {
        get
        {
            if (null == m_CommunityNPCData)
            {
                m_CommunityNPCData = GameMainControl.instance.GetGameData().GetCommunityNPCData();
            }
            return m_CommunityNPCData;
        }
    }

    public static PlayerInteractionData M_PlayerInteractionData
    {
        get {
            if (null == m_PlayerInteractionData)
            {
                // Null-only cache for player interaction data; callers must handle null before the
                // controller has it.
                m_PlayerInteractionData = GameMainControl.instance.GetGameData().GetPlayerInteractionData();
            }
            return m_PlayerInteractionData;
        }
    }

    public static RewardItemData M_RewardItemData
    {
        get {
            if (null == m_RewardItemData)
            {
                // Reward item data follows the same null-only fetch.
                m_RewardItemData = GameMainControl.instance.GetGameData().GetRewardItemData();
            }
            return m_RewardItemData;
        }
    }


    public static CommunityQiYiData M_CommunityQiYiData
    {
        get {
            if (null == m_CommunityQiYiData)
            {
                m_CommunityQiYiData = GameMainControl.instance.GetGameData().GetCommunityQiYiData();
            }
            return m_CommunityQiYiData;
        }
    }

    public static WorldRoomEntranceData M_WorldRoomEntranceData
    {
        get {
            if (null == m_WorldRoomEntranceData)
            {
                // Entrance and creation data for world rooms are cached in separate fields and
                // fetched separately.
                m_WorldRoomEntranceData = GameMainControl.instance.GetGameData().GetWorldRoomEntranceData();
            }
            return m_WorldRoomEntranceData;
        }
    }

    public static WorldRoomCreateData M_WorldRoomCreateData
    {
        get {
            if (null == m_WorldRoomCreateData)
            {
                m_WorldRoomCreateData = GameMainControl.instance.GetGameData().GetWorldRoomCreateData();
            }
            return m_WorldRoomCreateData;
        }
    }

    public static FlyChipUpData M_FlyChipUpData
    {
        get {
            if (null == m_FlyChipUpData)
            {
                // Null-only getter filled from GetFlyChipUpData.
                m_FlyChipUpData = GameMainControl.instance.GetGameData().GetFlyChipUpData();
            }
            return m_FlyChipUpData;
        }
    }

    public static CommunityMenuData M_CommunityMenuData
    {
        get {
            if (null == m_CommunityMenuData)
            {
                m_CommunityMenuData = GameMainControl.instance.GetGameData().GetCommunityMenuData();
            }
            return m_CommunityMenuData;
        }
    }


    public static ComposeShopData M_ComposeShopData
    {
        get {
            if (null == m_ComposeShopData)
            {
                // Compose shop data is cached apart from the other shop fields.
                m_ComposeShopData = GameMainControl.instance.GetGameData().GetComposeShopData();
            }
            return m_ComposeShopData;
        }
    }

    /// <summary>
    /// Last of the null-only getters. Like the others, it fetches from the controller only while
    /// its field is null, and Clear resets it.
    /// </summary>
    public static ServerRankShowData M_ServerRankShowData
    {
        get {
            if (null == m_ServerRankShowData)
            {
                m_ServerRankShowData = GameMainControl.instance.GetGameData().GetServerRankShowData();
            }
            return m_ServerRankShowData;
        }
    }

}

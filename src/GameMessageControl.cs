/*
 * Routes each message from the server to the code that reacts to it. HandleMessage switches on
 * msg.protocol and passes the whole Message to one destination. That is usually a static method on
 * a per-feature message class, sometimes a method reached through a shared instance such as
 * ChatManager.instance, and for some mahjong protocols a game event raised through the
 * event-control singleton. The class holds no fields, so each call depends only on the message
 * and, in one branch, on the scene state read at that moment. A protocol with no matching case
 * leaves the switch without any call. The chosen handler is called before HandleMessage returns.
 */
using UnityEngine;



/// <summary>
/// Has no fields or events of its own; an instance only holds HandleMessage. Any number of
/// instances would route identically, and whatever a message changes is kept by the classes it is
/// passed to.
/// </summary>
public class GameMessageControl
{
    /// <summary>
    /// Empty because there is nothing to prepare: HandleMessage reads no instance state, so it can
    /// be called as soon as the object exists. Whether the handler classes it reaches are ready is
    /// not checked here.
    /// </summary>
    public GameMessageControl()
    {
    }

    /// <summary>
    /// Reads msg.protocol once and makes at most one call with the same msg, so each handler
    /// decodes its own payload from the message it receives. Nothing is returned and nothing is
    /// reported when no case matches, so a caller cannot learn from this method whether a message
    /// was acted on. Only the mahjong use-item broadcast reads anything besides the message: it
    /// also consults the current scene state.
    /// </summary>
    public void HandleMessage(Message msg)
    {
        // Each case label casts a MESSAGE_PROTOCOL member to int so it can be compared with the
        // protocol value. C# refuses two case labels with the same constant, so if two enum
        // members ever share a number this method stops compiling, which keeps every protocol tied
        // to one section. There is no default section, so a newly added protocol does nothing
        // until a case for it is written here. Case order has no bearing on which section runs, so
        // a new case can go in any group.
        switch (msg.protocol)
        {
            // The seven luck-dial replies that open the switch all go to static methods of
            // CasinoMessage. The handler for the mid reply drops the LUCKDIAL part of its protocol
            // name, so searching CasinoMessage by protocol name alone misses GET_MID_ACK.
            case (int)MESSAGE_PROTOCOL.MSG_LUCKDIAL_LOGIN_ACK:
                CasinoMessage.MSG_LUCKDIAL_LOGIN_ACK(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_LUCKDIAL_TURN_ONE_ACK:
                CasinoMessage.LUCKDIAL_TURN_ONE_ACK(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_LUCKDIAL_TURN_TEN_ACK:
                CasinoMessage.LUCKDIAL_TURN_TEN_ACK(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_LUCKDIAL_GIFT_LOG_ACK:
                CasinoMessage.LUCKDIAL_GIFT_LOG_ACK(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_LUCKDIAL_RANK_ACK:
                CasinoMessage.LUCKDIAL_RANK_ACK(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_LUCKDIAL_MYSELF_RANK_ACK:
                CasinoMessage.LUCKDIAL_MYSELF_RANK_ACK(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_LUCKDIAL_GET_MID_ACK:
                CasinoMessage.GET_MID_ACK(msg);
                break;
            // Two of the three lottery egg replies go to NiuDanMessage, but the egg exchange reply
            // a little further on goes to ShopMessage, so the lottery flow is split across two
            // classes.
            case (int)MESSAGE_PROTOCOL.MSG_LOTTERY_GET_NiuDan_EGG_PRIZE_ACK:
                NiuDanMessage.MSG_LOTTERY_GET_NiuDan_EGG_PRIZE_ACK(msg);
                break;

            case (int)MESSAGE_PROTOCOL.MSG_LOTTERY_GET_EGG_QUAN_ACK:
                NiuDanMessage.MSG_LOTTERY_GET_EGG_QUAN_ACK(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_LOTTERY_GET_NiuDan_INFO_ACK:
                NiuDanMessage.MSG_LOTTERY_GET_NiuDan_INFO_ACK(msg);
                break;

            // The exchange reply for the same lottery feature is handled by
            // ShopMessage.OnNiuDanExchangeAck. Changes to what happens after an exchange therefore
            // belong in the shop class, not in NiuDanMessage.
            case (int)MESSAGE_PROTOCOL.MSG_LOTTERY_NiuDan_EXCHANGE_EGG_ACK:
                ShopMessage.OnNiuDanExchangeAck(msg);
                break;

            // Character info goes to UserMessage, and so do the later user detail, head frame,
            // baby info and baby avatar info replies, even though they sit under different groups
            // in this switch.
            case (int)MESSAGE_PROTOCOL.MSG_CHARINFO_ACK:
                UserMessage.MSG_CHARINFO_ACK(msg);
                break;
            // BackPackMessage receives the twelve protocols from the double-click reply through
            // the head-frame list reply, plus two flight licence replies near the end of the
            // switch, fourteen in all. Two of the enum members here are lower case; labels match
            // by value, so spelling matters only when searching for them.
            case (int)MESSAGE_PROTOCOL.MSG_HOI_BACKPACK_DBLCLICK_ACK:
                BackPackMessage.MSG_HO_DBLCLICK_ACK(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_HOI_WARDROBE_ACK:
                BackPackMessage.HO_WARDROBE_ACK(msg);
                break;
            case (int)MESSAGE_PROTOCOL.hoi_getitemsbytype_ack:
                BackPackMessage.GetItemsByTypeAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_HOI_WARDROBEITEM_ACK:
                BackPackMessage.HO_WARDROBEITEM_ACK(msg);
                break;
            // The one-year item use reply goes to BackPackMessage. The one-year reward info and
            // reward claim replies further down go to RoomMessage, so the three replies for that
            // feature are spread over two classes.
            case (int)MESSAGE_PROTOCOL.hoi_oneyear_item_use_ack:
                BackPackMessage.OnOneYearUseAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_HOI_ITEMUSE_NTF:
                BackPackMessage.OnItemUseNTF(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_HOI_ITEMSCOMPOSITERIDE_ACK:
                BackPackMessage.OnItemsCompositeRideAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_HOI_ITEMSCOMPOSITE_ACK:
                BackPackMessage.OnItemsCompositeItemAck(msg);
                break;
            // Single composites and the all-at-once composite reach separate BackPackMessage
            // methods, even though the all-at-once protocol carries the MR prefix rather than HOI.
            case (int)MESSAGE_PROTOCOL.MSG_MR_ALLITEMSCOMPOSITE_ACK:
                BackPackMessage.OnItemsAllCompositeItemAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.HOI_NEW_AVATAR_EVLOVE_ACK:
                BackPackMessage.NewItemAvatarEvloveAck(msg);
                break;
            
            case (int)MESSAGE_PROTOCOL.HOI_INSET_AVATAR_EFFECT_OP_ACK:
                BackPackMessage.OnInsetEffectOPAck(msg);
                break;

            case (int)MESSAGE_PROTOCOL.MSG_HOI_HEADFRAME_LIST_ACK:
                // The head-frame list reply is handled by HOGetItemsInfoAck. Nothing in either
                // name ties the two together, so this section is the only place that pairs them.
                BackPackMessage.HOGetItemsInfoAck(msg);
                break;
            /////////////Radio
            case (int)MESSAGE_PROTOCOL.MSG_XG_AUTO_AUTO_LABA_ACK:
                // All three auto-speaker protocols, including the add-user notification, go to
                // AutoSpeakersMessage.
                AutoSpeakersMessage.XG_AUTO_AUTO_LABA_ACK(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_XG_AUTO_AUTO_LABA_LIST_ACK:
                AutoSpeakersMessage.XG_AUTO_AUTO_LABA_LIST_ACK(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_XG_AUTO_AUTO_LABA_ADDUSER_NTF:
                AutoSpeakersMessage.XG_AUTO_AUTO_LABA_ADDUSER_NTF(msg);
                break;

            // This BLXG protocol goes to GameCommonMessage.XG_GET_NOW_MB_ACK, whereas
            // MSG_XG_GET_NOW_MB_ACK in the pay group goes to PayMessage.XG_GET_TYPE_PRIZE_ACK. The
            // two enum members have near-identical names but separate handlers, so check which one
            // a server reply uses before editing either handler.
            case (int)MESSAGE_PROTOCOL.MSG_BLXG_GET_NOW_MB_ACK:
                GameCommonMessage.XG_GET_NOW_MB_ACK(msg);
                break;

            /////FAMILY

            case (int)MESSAGE_PROTOCOL.MSG_FAMILY_TASK_INIT_ACK:
                // The three family task replies go to FamilyMessage, like the larger family group
                // that follows. The region markers here and throughout only fold code in the
                // editor and do not change matching.
                FamilyMessage.FAMILY_TASK_INIT_ACK(msg);
                break;

            case (int)MESSAGE_PROTOCOL.MSG_FAMILY_TASK_BOX_REWARD_ACK:
                FamilyMessage.FAMILY_TASK_BOX_REWARD_ACK(msg);
                break;

            case (int)MESSAGE_PROTOCOL.MSG_FAMILY_TASK_TASKREWARD_ACK:
                FamilyMessage.FAMILY_TASK_TASKREWARD_ACK(msg);
                break;
            #region NEW FAMILY
            // Every case in this region goes to FamilyMessage. The family member list reply also
            // goes to FamilyMessage but sits later under the social region, so not all family
            // cases are in this region.
            case (int)MESSAGE_PROTOCOL.MSG_FAMILY_INVITE_ACK:
                FamilyMessage.FAMILY_INVITE_ACK(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_FAMILY_FAMILY_GET_FAMILY_LIST_ACK:
                FamilyMessage.FamilyGetFamilyListAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_FAMILY_BASE_INFO_ACK:
                FamilyMessage.OnFamilyBaseInfoAck(msg);
                break;
            // The in-top reply carries the XG prefix that many social protocols use, yet it goes
            // to FamilyMessage like its neighbours.
            case (int)MESSAGE_PROTOCOL.MSG_XG_FAMILY_FAMILY_IN_TOP_ACK:
                FamilyMessage.IN_TOP_FAMILY_ACK(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_FAMILY_INVITE_NOTICE:
                FamilyMessage.FAMILY_INVITE_NOTICE(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_FAMILY_ACCEPT_INVITE_ACK:
                FamilyMessage.FAMILY_ACCEPT_INVITE_ACK(msg);
                break;
            // Normal apply, quick apply, apply list, single apply check and check-all each have
            // their own FamilyMessage method, so these replies are told apart by protocol alone.
            case (int)MESSAGE_PROTOCOL.MSG_FAMILY_FAMILY_APPLY_ACK:
                FamilyMessage.OnFamilyApplyAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_FAMILY_FAMILY_CREATE_ACK:
                FamilyMessage.OnFamilyCreateAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_FAMILY_FAMILY_GET_FAMILY_INVITE_LIST_ACK:
                FamilyMessage.OnFamilyInviteListAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_FAMILY_FAMILY_QUICK_APPLY_ACK:
                FamilyMessage.OnFamilyQuickApplyAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_FAMILY_FAMILY_GET_SIGN_STATE_ACK:
                FamilyMessage.OnFamilyGetSignStateAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_FAMILY_FAMILY_SIGN_ACK:
                FamilyMessage.OnFamilySignAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_FAMILY_FAMILY_ALTER_MEDAL_ACK:
                FamilyMessage.OnFamilyAlterMedalAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_FAMILY_FAMILY_ALTER_NOTICE_ACK:
                FamilyMessage.OnFamilyAlterNoticeAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_FAMILY_FAMILY_DONATE_ACK:
                FamilyMessage.OnFamilyDonateAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_FAMILY_FAMILY_DISMISS_ACK:
                FamilyMessage.OnFamilyDismissAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_FAMILY_FAMILY_QUIT_ACK:
                FamilyMessage.OnFamilyQuitAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_FAMILY_FAMILY_SET_AUTO_PASS_ACK:
                FamilyMessage.OnFamilySetAutoPassAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_FAMILY_FAMILY_APPLY_LIST_ACK:
                FamilyMessage.OnFamilyApplyListAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_FAMILY_FAMILY_APPLY_CHECK_ACK:
                FamilyMessage.OnFamilyApplyCheckAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_FAMILY_FAMILY_ALL_APPLY_CHECK_ACK:
                FamilyMessage.OnFamilyAllApplyCheckAck(msg);
                break;

            // Master transfer, its cancellation, promotion, demotion and kicking each reach a
            // separate FamilyMessage method; none of them shares a handler.
            case (int)MESSAGE_PROTOCOL.MSG_FAMILY_FAMILY_TRANSFER_MASTER_ACK:
                FamilyMessage.OnFamilTransferMasterAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_FAMILY_FAMILY_CANCEL_TRANSFER_ACK:
                FamilyMessage.OnFamilCancelTransferAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_FAMILY_FAMILY_PROMOTED_TO_MANAGER_ACK:
                FamilyMessage.OnFamilyPromotedToManagerAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_FAMILY_FAMILY_REDUCEED_TO_MEMBER_ACK:
                FamilyMessage.OnFamilyReduceedToMemberAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_FAMILY_FAMILY_KICK_MEMBER_ACK:
                FamilyMessage.OnFamilyKickMemberAck(msg);
                break;
            // Family search replies go to FamilyMessage.OnFamilySearchAck, while character search
            // and world search replies go to SocialMessage.
            case (int)MESSAGE_PROTOCOL.MSG_FAMILY_FAMILY_SEARCH_ACK:
                FamilyMessage.OnFamilySearchAck(msg);
                break;


            #endregion //

            // The chase-room reply is the only protocol routed to ChaseRoomMessage.
            case (int)MESSAGE_PROTOCOL.MSG_XG_USER_CHASE_CHAR_ROOM_ACK:
                ChaseRoomMessage.XG_USER_CHASE_CHAR_ROOM_ACK(msg);
                break;
            // Channel selection, planet list and channel list replies all go to ChannelMessage.
            // The selection handler has a GW_-style name, while the two list handlers use On...
            // names.
            case (int)MESSAGE_PROTOCOL.MSG_GW_CHANNELSEL_ACK:
                ChannelMessage.GW_CHANNELSEL_ACK(msg);
                break;

            case (int)MESSAGE_PROTOCOL.MSG_GW_PLANETLIST_ACK:
                ChannelMessage.OnGWPlanetListAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_GW_CHANNELLIST_ACK:
                ChannelMessage.OnGWChannelListAck(msg);
                break;

            // The before-entry reply goes to RoomMessage even though it sits among user and
            // channel cases. RoomMessage receives protocols scattered through many groups, so
            // searching by handler class is more reliable than reading one region.
            case (int)MESSAGE_PROTOCOL.MSG_RM_INTO_BEFORE_ACK:
                RoomMessage.RM_INTO_BEFORE_ACK(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_XG_USERDETAIL_ACK:
                UserMessage.MSG_XG_USERDETAIL_ACK(msg);
                break;
            // The character head-frame reply goes to UserMessage.UserHeadFrameAck, separate from
            // the head-frame list reply handled by BackPackMessage.
            case (int)MESSAGE_PROTOCOL.MSG_XG_CHAR_HEAD_FRAME_ACK:
                UserMessage.UserHeadFrameAck(msg);
                break;


            #region LmMessage
            // The twelve ladder-match protocols in this region go to LadderMessage. The battle
            // start and battle end replies among the room cases, and the ladder task replies
            // further down, also go to LadderMessage.
            case (int)MESSAGE_PROTOCOL.MSG_LM_STARTVIEW_ACK:
                LadderMessage.LM_STARTVIEW_ACK(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_LM_CREATEM_TEAM_ACK:
                LadderMessage.LM_CREATEM_TEAM_ACK(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_LM_INVITE_TEAM_MEM_ACK:
                LadderMessage.LM_INVITE_TEAM_MEM_ACK(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_LM_INVITE_TEAM_ADD_NTF:
                LadderMessage.LM_INVITE_TEAM_ADD_NTF(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_LM_INVITE_TEAM_ACCEPT_ACK:
                LadderMessage.LM_INVITE_TEAM_ACCEPT_ACK(msg);
                break;
            // The invite-add notification and the member-add notification are two separate
            // protocols and reach two separate LadderMessage methods.
            case (int)MESSAGE_PROTOCOL.MSG_LM_TEAM_EMBER_ADD_NTF:
                LadderMessage.LM_TEAM_EMBER_ADD_NTF(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_LM_TEAM_LEAVE_ACK:
                LadderMessage.LM_TEAM_LEAVE_ACK(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_LM_START_MATC_ACK:
                LadderMessage.LM_START_MATC_ACK(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_LM_STOP_MATCH_ACK:
                LadderMessage.LM_STOP_MATCH_ACK(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_LM_RANKLIST_ACK:
                LadderMessage.LM_RANKLIST_ACK(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_LM_REWARD_ACK:
                LadderMessage.LM_REWARD_ACK(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_LM_TEAM_ENTER_ACK:
                LadderMessage.LM_TEAM_ENTER_ACK(msg);
                break;
            // The two unlock protocols carry the LM prefix but are handled by ShopMessage, so slot
            // unlocking for this feature lives in the shop code.
            case (int)MESSAGE_PROTOCOL.MSG_LM_UNLOCK_LIST_ACK:
                ShopMessage.LMUnlockListAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_LM_UNLOCK_SLOT_ACK:
                ShopMessage.LmShopUnlockSlotAck(msg);
                break;

            #endregion //

            #region BABYMESSAGE
            #region // BABY ADD 2012-09-16 //

            // The first two baby replies go to UserMessage and the thirteen that follow go to
            // BabyMessage. The room-side baby avatar replies further down go to RoomMessage
            // instead.
            case (int)MESSAGE_PROTOCOL.MSG_XG_BABY_INFO_ACK:
                UserMessage.BabyInfoAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_HOI_BABY_AVATAR_INFO_ACK:
                UserMessage.BabyAvatarInfoAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_HOI_BABY_INFO_HIDE_ACK:
                BabyMessage.BABY_INFO_HIDE_ACK(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_HOI_BABY_AVATAR_CHANGE_ACK:
                BabyMessage.MSG_BB_AVATAR_CHANGE_ACK(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_HOI_BABY_PACKAGE_ACK:
                BabyMessage.OnBabyPackageAck(msg);
                break;
            // The baby shop purchase reply is matched through a mixed-case enum member and handled
            // by BabyMessage, not ShopMessage.
            case (int)MESSAGE_PROTOCOL.Msg_Hoi_baby_shop_buy_ack:
                BabyMessage.OnBabyShopBuyAck(msg);
                break;
            // Each GK and ST reply has its own BabyMessage method: times purchase, info, remaining
            // times, reward, explore, and the two speed variants.
            case (int)MESSAGE_PROTOCOL.MSG_BABY_GK_BUY_TIMES_ACK:
                BabyMessage.OnBabyGKBuyTimesAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_BABY_GK_INFO_ACK:
                BabyMessage.OnBabyGKInfoAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_BABY_ST_LEFT_TIMES_ACK:
                BabyMessage.OnBabyStageLeftTimesAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_BABY_ST_REWARD_ACK:
                BabyMessage.OnBabyStageRewardAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_BABY_ST_EXPLORE_ACK:
                BabyMessage.OnBabyStageExploreAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_BABY_ST_SPEED_M_CASH_ACK:
                BabyMessage.OnBabyStageSpeedMCashAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_BABY_ST_SPEED_ACK:
                BabyMessage.OnBabyStageSpeedAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_BABY_ADOPT_BABY_ACK:
                BabyMessage.OnBabyAdoptAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_HOI_BABY_CHANGE_NAME_ACK:
                BabyMessage.OnBabyChangeNameAck(msg);
                break;
            #endregion //
            #region Badge
            // The badge in-use, login badge and badge check replies each get their own
            // BadgeMessage method. The room badge messages further down go to RoomMessage.
            case (int)MESSAGE_PROTOCOL.MSG_HOI_BADGE_IN_USING_ACK:
                BadgeMessage.BadgeInUsingAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_HOI_BADGE_GETLOGINBADGE_ACK:
                BadgeMessage.BadgeGetLoginAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_XG_BADGE_CHECK_ACK:
                BadgeMessage.BadgeCheckACK(msg);
                break;
            // Four protocols share this section, so BadgeSceneAck is called for the JIHUO, UP, USE
            // and NOUSE replies alike and has only the message itself to tell them apart.
            case (int)MESSAGE_PROTOCOL.MSG_XG_BADGE_JIHUO_ACK:
            case (int)MESSAGE_PROTOCOL.MSG_XG_BADGE_UP_ACK:
            case (int)MESSAGE_PROTOCOL.MSG_XG_BADGE_USE_ACK:
            case (int)MESSAGE_PROTOCOL.MSG_XG_BADGE_NOUSE_ACK:
                BadgeMessage.BadgeSceneAck(msg);
                break;
            #endregion
            #endregion
            //--ROOM--//

            #region RoomMessage Ways
            case (int)MESSAGE_PROTOCOL.MSG_ROOMCREATEOK_ACK:
                // The create-ok reply opens the room group. The entering, entering broadcast, full
                // info, avatar change and leave broadcast replies that follow are all RoomMessage
                // methods.
                RoomMessage.MSG_ROOMCREATEOK_ACK(msg);
                break;



            // Three entry-related replies go to three RoomMessage methods: the before-entry reply,
            // this one, and the start reply, which RM_INTO_REVERTMODE_ACK handles.
            case (int)MESSAGE_PROTOCOL.MSG_RM_INTO_ACK:
                RoomMessage.RM_INTO_ACK(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_RM_INTO_BROADCAST_ACK:
                RoomMessage.RM_INTO_BROADCAST_ACK(msg);
                break;

            case (int)MESSAGE_PROTOCOL.MSG_RM_ALLINFO_ACK:
                RoomMessage.RM_ALLINFO_ACK(msg);
                break;

            case (int)MESSAGE_PROTOCOL.MSG_RM_AVATARCHANGE_ACK:
                RoomMessage.MSG_RM_AVATARCHANGE_ACK(msg);
                break;
            // The leave broadcast goes to RM_OUTOF_BROADCAST_ACK. The plain leave reply sits
            // inside the wedding region and goes to RM_OUTOF_ACK.
            case (int)MESSAGE_PROTOCOL.MSG_RM_OUTOF_BROADCAST_ACK:
                RoomMessage.RM_OUTOF_BROADCAST_ACK(msg);
                break;

            // The start reply stays with RoomMessage, while the loading, playing and ending
            // replies that follow go to DanceNetwork. The start of a dance and its progress are
            // therefore handled in different classes.
            case (int)MESSAGE_PROTOCOL.MSG_GX_START_ACK:
                RoomMessage.MSG_GX_START_ACK(msg);
                break;
            // Replies during a dance go to the dance scene's network components.
            case (int)MESSAGE_PROTOCOL.MSG_GX_FINISHLOADING_ACK:
            case (int)MESSAGE_PROTOCOL.MSG_GX_DANCE_START_ACK:
            case (int)MESSAGE_PROTOCOL.MSG_GX_PLAYING_ACK:
            case (int)MESSAGE_PROTOCOL.MSG_GX_EXPRESSION_ACK:
            case (int)MESSAGE_PROTOCOL.MSG_GX_ALLEND_ACK:
            case (int)MESSAGE_PROTOCOL.MSG_GX_CLUBDANCE_PLAYING_ACK:
            case (int)MESSAGE_PROTOCOL.MSG_GX_CLUBDANCE_OVERTRUE_ACK:
            case (int)MESSAGE_PROTOCOL.MSG_GX_CLUBDANCE_ACP_LOVE_ACK:
            case (int)MESSAGE_PROTOCOL.MSG_GX_CLUBDANCE_ALLEND_ACK:
            case (int)MESSAGE_PROTOCOL.MSG_GX_CLUBDANCE_REWARD_ACK:
            case (int)MESSAGE_PROTOCOL.MSG_TUITU_START_ACK:
            case (int)MESSAGE_PROTOCOL.MSG_TUITU_FINISHLOADING_ACK:
            case (int)MESSAGE_PROTOCOL.MSG_TUITU_END_ACK:
                // Thirteen protocols reach this one method with the same argument: the GX dance
                // and club-dance replies plus the three TUITU ones. Any distinction among them is
                // left to OnDanceMessage, which sees only msg.
                DanceNetwork.OnDanceMessage(msg);
                break;
            // The guide step reply is the only protocol routed to NewGuideNetEvent.
            case (int)MESSAGE_PROTOCOL.MSG_GUIDE_GET_STEP_ID_ACK:
                NewGuideNetEvent.GuideGetStepIdAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_RM_LEVEL_UP_INFO_ACK:
                RoomMessage.RM_LEVEL_UP_INFO_ACK(msg);
                break;

            // The one-year reward info and reward claim replies go to RoomMessage, apart from the
            // one-year item use reply, which goes to BackPackMessage.
            case (int)MESSAGE_PROTOCOL.MSG_HOI_ONEYEAR_REWARDINFO_ACK:
                RoomMessage.RM_ONEYEAR_REWARD_ACK(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_HOI_ONEYEAR_GETREWARD_ACK:
                RoomMessage.RM_ONEYEAR_GET_REWARD_ACK(msg);
                break;

            // Invite, notification, cancel-invite, accept and cancel for riding together each have
            // their own RoomMessage method, so each step of that exchange is told apart by
            // protocol.
            case (int)MESSAGE_PROTOCOL.MSG_RM_TOGETHERRIDE_ACK:
                RoomMessage.OnRmTogetherRideAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_RM_TOGETHERRIDE_NTF:
                RoomMessage.OnRmTogetherRideNtf(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_RM_TOGETHERRIDE_CANCEL_INVITE_ACK:
                RoomMessage.OnRmTogetherRideCancelInviteAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_RM_TOGETHERRIDE_ACCEPT_ACK:
                RoomMessage.OnRmTogetherRideAcceptAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_RM_TOGETHERRIDE_CANCEL_ACK:
                RoomMessage.OnRmTogetherRideCancelAck(msg);
                break;

            // Master change and the four slot-change protocols go to RoomMessage. The world-room
            // master change further down goes to WorldRoomMsg.OnRmChangeMasterAck, a same-named
            // method in another class.
            case (int)MESSAGE_PROTOCOL.MSG_RM_CHANGE_ROOM_MASTER_ACK:
                RoomMessage.OnRmChangeMasterAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_RM_CHANGESLOT_ACK:
                RoomMessage.OnRmChangeSlotAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_RM_CHANGESLOT_SUCCESS_BRD:
                RoomMessage.OnRmChangeSlotSuccessBRD(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_RM_CHANGESLOT_ACCEPT_ACK:
                RoomMessage.OnRmChangeSlotAcceptAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_RM_CHANGESLOT_CANCEL_ACK:
                RoomMessage.OnRmChangeSlotCancelAck(msg);
                break;
            // The charm-item notification goes through ChatManager.instance rather than a static
            // class, so it acts on whatever object that member returns when the message arrives.
            case (int)MESSAGE_PROTOCOL.MSG_XG_USER_SETUSECHARMITEM_NTF:
                ChatManager.instance.RM_UPDATE_USER_CHARM_INFO(msg);
                break;
            // Ladder battle start and battle end sit among the room cases but go to LadderMessage.
            case (int)MESSAGE_PROTOCOL.MSG_LM_PK_BATTLESTART_ACK:
                LadderMessage.OnLMBattleStartACK(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_LM_BATTLE_END_NTF_ACK:
                LadderMessage.OnLMBattleEndNTF(msg);
                break;

            // Three room baby avatar protocols, including a variant with an _S suffix, each reach
            // a separate RoomMessage method.
            case (int)MESSAGE_PROTOCOL.MSG_BB_RM_AVATAR_CHANGER_ACK:
                RoomMessage.MSG_BB_RM_AVATAR_CHANGER_ACK(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_BB_RM_AVATAR_INFO_ACK:
                RoomMessage.MSG_BB_RM_AVATAR_INFO_ACK(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_BB_RM_AVATAR_INFO_ACK_S:
                RoomMessage.MSG_BB_RM_AVATAR_INFO_ACK_S(msg);
                break;
            // The ready reply shares RoomMessage.GX_READY_ACK with the world-room ready switch
            // reply near the end, so a change to this handler affects both room kinds.
            case (int)MESSAGE_PROTOCOL.MSG_GX_READY_ACK:
                RoomMessage.GX_READY_ACK(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_XG_ROOM_RENAME_ACK:
                RoomMessage.XG_ROOM_RENAME_ACK(msg);
                break;
            // The state change, talk path, and song star info and prize replies go to RoomMessage.
            // Two of these handler names keep the MSG_ prefix and two drop it.
            case (int)MESSAGE_PROTOCOL.MSG_RM_CHANGE_STATE_ACK:
                RoomMessage.RM_CHANGE_STATE_ACK(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_RM_TALK_PATH_ACK:
                RoomMessage.RM_TALK_PATH_ACK(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_GX_SONG_STAR_INFO_ACK:
                RoomMessage.GX_SONG_STAR_INFO_ACK(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_GX_SONG_STAR_PRIZE_ACK:
                RoomMessage.MSG_GX_SONG_STAR_PRIZE_ACK(msg);
                break;
            // Map, mode and music selection replies for ordinary rooms go to RoomMessage. The
            // world-room versions near the end go to WorldRoomMsg.SelectMapACK, SelectModeACK and
            // SelectMusicACK instead.
            case (int)MESSAGE_PROTOCOL.MSG_GX_SELMAP_ACK:
                RoomMessage.GX_SELMAP_ACK(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_GX_SELMODE_ACK:
                RoomMessage.GX_SELMODE_ACK(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_GX_SELMUSIC_ACK:
                RoomMessage.GX_SELMUSIC_ACK(msg);
                break;
            #region WEDDING
            // Requester lookup, invite fetch and love-letter purchase replies go to MarryMessage,
            // while the pull-in, end and hall limit replies go to WeddingMessage, so the wedding
            // flow spans both classes.
            case (int)MESSAGE_PROTOCOL.MSG_ROOM_MARRY_REQUESTER_GET_ACK:
                MarryMessage.MARRY_REQUESTER_GET_ACK(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_ROOM_MARRY_GETINVITE_ACK:
                MarryMessage.MARRY_GETINVITE_ACK(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_ROOM_MARRY_BUYLOVELETTER_ACK:
                MarryMessage.MARRY_BUYLOVELETTER_ACK(msg);
                break;

            // The plain leave-room reply sits inside the wedding region but goes to RoomMessage,
            // like the leave broadcast handled earlier.
            case (int)MESSAGE_PROTOCOL.MSG_RM_OUTOF_ACK:
                RoomMessage.RM_OUTOF_ACK(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_ROOM_MR_PULLIN_ACK:
                WeddingMessage.MR_PULLIN_ACK(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_ROOM_MR_END_ACK:
                WeddingMessage.MR_END_ACK(msg);
                break;
            #endregion
            #endregion
            #region SOCIAL with XG
            // Friend list, mutual friends, user list, recommendations, friend apply list, add and
            // delete replies all go to SocialMessage static methods.
            case (int)MESSAGE_PROTOCOL.MSG_XG_FRIENDLIST_ACK:
                SocialMessage.XG_FRIENDLIST_ACK(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_XG_FRIEND_BOTH_ACK:
                SocialMessage.XG_FRIEND_BOTH_ACK(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_XG_USERLIST_ACK:
                SocialMessage.XG_USERLIST_ACK(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_XG_FAMILY_RECOMMEND_FRIEND_LIST_ACK:
                SocialMessage.RECOMMEND_FRIEND_LIST_ACK(msg);
                break;
            // The family member list reply sits among the social cases but goes to FamilyMessage.
            case (int)MESSAGE_PROTOCOL.MSG_FAMILY_FAMILY_GET_MEMBER_LIST_ACK:
                FamilyMessage.OnFamilyGetMemberListAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_XG_FAMILY_FRIEND_APPLY_LIST_ACK:
                SocialMessage.XG_FRIEND_APPLY_LIST_ACK(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_XG_FRIENDADD_ACK:
                SocialMessage.XG_FRIENDADD_ACK(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_XG_FRIENDDEL_ACK:
                SocialMessage.XG_FRIENDDEL_ACK(msg);
                break;
            // A new friend-request notification goes to SocialMessage.OnXGFriendNewApplyAck,
            // separate from the friend apply list reply.
            case (int)MESSAGE_PROTOCOL.MSG_XG_NEW_REQUEST_ADD_FRIEND_NTF:
                SocialMessage.OnXGFriendNewApplyAck(msg);
                break;
            // The save-configuration reply goes to GameCommonMessage, although it sits in the
            // social region.
            case (int)MESSAGE_PROTOCOL.MSG_XG_USER_SAVECONFIG_ACK:
                GameCommonMessage.OnSaveConfigAck(msg);
                break;
            // These five enum members have no MSG_ prefix, so a search for MSG_ names misses them.
            // All five go to SocialMessage.
            case (int)MESSAGE_PROTOCOL.OnGetMessageUserInfoAck:
                SocialMessage.OnGetMessageUserInfoAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.OnGetOfflineTimeAck:
                SocialMessage.OnGetOfflineTimeAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.SetAuthAck:
                SocialMessage.OnSetAuthAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.GetAuthAck:
                SocialMessage.OnGetAuthAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.SearchCharAck:
                SocialMessage.OnSearchAck(msg);
                break;
            #endregion
            #region MyRoom
            // Slot control and ban replies go to RoomMessage. RM_BAN_ACK is also called for the
            // world-room ban reply, so both room kinds share one ban handler.
            case (int)MESSAGE_PROTOCOL.MSG_RM_SLOTCTRL_ACK:
                RoomMessage.RM_SLOTCTRL_ACK(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_RM_BAN_ACK:
                RoomMessage.RM_BAN_ACK(msg);
                break;
            #endregion
            // The hall limit purchase and marriage start replies go to WeddingMessage, although
            // they follow the MyRoom region rather than sitting inside the wedding region.
            case (int)MESSAGE_PROTOCOL.MSG_ROOM_MR_BUY_HALLLIMIT_ACK:
                WeddingMessage.MR_BUY_HALLLIMIT_ACK(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_ROOM_MR_START_MARRY_ACK:
                WeddingMessage.MR_START_MARRY_ACK(msg);
                break;

            #region pay
            // The couple pay reply is handled by PayMessage.XG_CHECK_FIRST_PAY_ACK. The handler
            // and protocol names differ, so this section is the only link between them.
            case (int)MESSAGE_PROTOCOL.MSG_XG_PAY_COUPLE_ACK:
                PayMessage.XG_CHECK_FIRST_PAY_ACK(msg);
                break;
            // The first-pay info and reward replies go to PayMessage.
            case (int)MESSAGE_PROTOCOL.MSG_FP_GETINFO_ACK:
                PayMessage.FP_GETINFO_ACK(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_FP_GETREWARD_ACK:
                PayMessage.FP_GETREWARD_ACK(msg);
                break;

            // This XG reply goes to PayMessage.XG_GET_TYPE_PRIZE_ACK, unlike the BLXG reply of
            // similar name, which goes to GameCommonMessage.
            case (int)MESSAGE_PROTOCOL.MSG_XG_GET_NOW_MB_ACK:
                PayMessage.XG_GET_TYPE_PRIZE_ACK(msg);
                break;
            #endregion

            // The cancel-forbidden reply is a MarryMessage method, while the item replies around
            // it are WeddingMessage methods.
            case (int)MESSAGE_PROTOCOL.MSG_ROOM_MR_CANCEL_FORBIDDEN_ACK:
                MarryMessage.MR_CANCEL_FORBIDDEN_ACK(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_ROOM_MR_USEITEM_ACK:
                WeddingMessage.MR_USEITEM_ACK(msg);
                break;

            // Using an item in a wedding produces a reply and a notification, each with its own
            // WeddingMessage method, and item status changes have a third.
            case (int)MESSAGE_PROTOCOL.MSG_ROOM_MR_USEITEM_NTF:
                WeddingMessage.MR_USEITEM_NTF(msg);
                break;

            case (int)MESSAGE_PROTOCOL.MSG_ROOM_MR_ITEM_STATUS_CHANGE_ACK:
                WeddingMessage.MR_ITEM_STATUS_CHANGE_ACK(msg);
                break;


            // The start-entry reply is handled by RM_INTO_REVERTMODE_ACK, the same method used for
            // the world-room revert-mode broadcast near the end.
            case (int)MESSAGE_PROTOCOL.MSG_RM_INTO_START_ACK:
                RoomMessage.RM_INTO_REVERTMODE_ACK(msg);
                break;

            // The change-start reply is handled by RM_CHANGE_REVERTMODE_ACK, which also serves the
            // world-room revert-mode reply near the end, so edits to that method reach both room
            // kinds.
            case (int)MESSAGE_PROTOCOL.MSG_RM_CHANGE_START_ACK:
                RoomMessage.RM_CHANGE_REVERTMODE_ACK(msg);
                break;

            #region Donwdate ACK
            // The team change, one-team info and all-team info replies go to RoomMessage.
            case (int)MESSAGE_PROTOCOL.MSG_DW_CHANGE_TEAM_ACK:
                RoomMessage.DW_CHANGE_TEAM_ACK(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_DW_ONE_TEAM_INFO_ACK:
                RoomMessage.DW_ONE_TEAM_INFO_ACK(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_DW_ALL_TEAM_INFO_ACK:
                RoomMessage.DW_ALL_TEAM_INFO_ACK(msg);
                break;
            #endregion
            // The invite reply is a RoomMessage method.
            case (int)MESSAGE_PROTOCOL.MSG_XG_INVITE_ACK:
                RoomMessage.XG_INVITE_ACK(msg);
                break;


            // Two badge messages aimed at room characters go to RoomMessage rather than
            // BadgeMessage, and their handlers use different naming styles.
            case (int)MESSAGE_PROTOCOL.MSG_HOI_BADGE_ROOMMSG_TOCHAR_ACK:
                RoomMessage.BADGE_ROOMMSG_TOCHAR_ACK(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_HOI_BADGE_ROOMMSG_TOROOMCHAR_ACK:
                RoomMessage.OnBadgeCharMsgRoomCharAck(msg);
                break;

            #region ShopMall
            // The single buy, batch buy, gifting, bill, timer product and star fashion replies go
            // to ShopMessage methods.
            case (int)MESSAGE_PROTOCOL.MSG_SH_BUYITEM_ACK:
                ShopMessage.OnSHBuyItemAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_SH_BATCH_BUY_ACK:
                ShopMessage.OnBatchBuyAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_SH_SENDITEM_ACK:
                ShopMessage.OnSHSendItemAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_SH_BILL_ACK:
                ShopMessage.OnSHBillAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_SH_GET_TIMER_PRODUCT_ACK:
                ShopMessage.OnGetTimerProductAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_GET_STAR_FASHION_ACK:
                ShopMessage.SHGetStarFashionAck(msg);
                break;
            // The TT mail purchase reply goes to ShopMessage.OnTuiTuBuyAck, apart from the TUITU
            // game protocols, which go to DanceNetwork.
            case (int)MESSAGE_PROTOCOL.MSG_TT_MAIL_BUY_ACK:
                ShopMessage.OnTuiTuBuyAck(msg);
                break;
            #endregion ShopMall
            #region UserInfo
            // All ten protocols in this region go to PlayerInfoMessage: zodiac, city, sign, tease,
            // social info, the photo operations and the friend note.
            case (int)MESSAGE_PROTOCOL.MSG_XG_USER_SETZODIAC_ACK:
                PlayerInfoMessage.OnUserSetZodiacAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_XG_USER_SETCITY_ACK:
                PlayerInfoMessage.OnUserSetCityAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_XG_USER_SETSIGN_ACK:
                PlayerInfoMessage.OnUserSetSignAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_XG_TEASE_ACK:
                PlayerInfoMessage.OnTeaseAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_XG_USER_GETSOCIAL_ACK:
                PlayerInfoMessage.OnUserSocialInfoAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_XG_USER_DELETEPHOTO_ACK:
                PlayerInfoMessage.OnDeletePhotoAck(msg);
                break;
            // Adding, deleting, updating and finishing a photo upload each reply under its own
            // protocol and method, so the photo flow is split across separate handlers.
            case (int)MESSAGE_PROTOCOL.MSG_XG_USER_ADDPHOTO_ACK:
                PlayerInfoMessage.OnAddPhotoAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_XG_USER_UPDATEPHOTO_ACK:
                PlayerInfoMessage.OnUpdateSocialPhotoAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_XG_USER_UPLOADPHOTOFINISH_ACK:
                PlayerInfoMessage.OnUploadPhotoFinishAck(msg);
                break;
            // The friend note notification is handled by PlayerInfoMessage.OnFriendNoteAck, not by
            // SocialMessage.
            case (int)MESSAGE_PROTOCOL.MSG_XG_FRIEND_NOTE_NTF:
                PlayerInfoMessage.OnFriendNoteAck(msg);
                break;
            #endregion
            #region RECHARGE
            // The order check, app-store pay, SDK pay success and VIP info replies go to
            // RechargeMessage. Two VIP recharge replies later in the switch also go there.
            case (int)MESSAGE_PROTOCOL.MSG_XG_PAY_ORDER_CHECK_ACK:
                RechargeMessage.OnXGPayOrderCheckAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_XG_APPSTORE_PAY_ACK:
                RechargeMessage.OnXGAppStorePayAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_SDK_PAY_OK_ACK:
                RechargeMessage.OnSDKPayOKAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_VIP_INFO_ACK:
                RechargeMessage.GetVIPInfoAck(msg);
                break;
            #endregion
            #region LOVERS ACK
            // The four lovers replies go to LoversMessage; the wedding record check further down
            // also goes there.
            case (int)MESSAGE_PROTOCOL.MSG_MG_MRGDIV_ACK:
                LoversMessage.MSG_MG_MRGDIV_ACK(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_MG_CHANGERING_ACK:
                LoversMessage.MG_CHANGERING_ACK(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_MG_CHECK_ROOM_ACK:
                LoversMessage.MSG_MG_CHECK_ROOM_ACK(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_MG_ESCAPE_ACK:
                LoversMessage.MG_ESCAPE_ACK(msg);
                break;
            #endregion
            #region ClubACK
            // The monthly gift info and reward replies go to CommunityHallMessage.
            case (int)MESSAGE_PROTOCOL.MSG_XG_MONTH_GET_GIFT_INFO_ACK:
                CommunityHallMessage.MONTH_GIFT_GET_INGO_ACK(msg);
                break;

            case (int)MESSAGE_PROTOCOL.MSG_XG_MONTH_GET_GIFT_REWARD_ACK:
                CommunityHallMessage.MONTH_GIFT_GET_REWARD_ACK(msg);
                break;
            #endregion
            #region Wedding 
            // This region mixes destinations. The record check goes to LoversMessage, time over to
            // WeddingMessage, the room info update to UserMessage.RefreshUserCoupleValue, the two
            // name checks to ReNameCardMessage, and the head change to UserMessage.
            case (int)MESSAGE_PROTOCOL.MSG_ROOM_MR_CHECK_RECORD_ACK:
                LoversMessage.MR_CHECK_RECORD_ACK(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_ROOM_MR_TIME_OVER_ACK:
                WeddingMessage.MR_TIME_OVER_ACK(msg);
                break;
            // The send-info-to-room reply is handled by RefreshUserCoupleValue; the link between
            // them exists only in this section.
            case (int)MESSAGE_PROTOCOL.MSG_XG_SEND_INFO_TO_ROOM_ACK:
                UserMessage.RefreshUserCoupleValue(msg);
                break;
            // The used-name check and the name update reply go to two separate ReNameCardMessage
            // methods.
            case (int)MESSAGE_PROTOCOL.MSG_XG_USER_CHECK_NAME_USED_ACK:
                ReNameCardMessage.RespondCheckNameIsBook(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_XG_USER_CHECK_NAME_UPDATE_ACK:
                ReNameCardMessage.RespondChangeName(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_XG_USER_CHANGE_HEAD_ACK:
                UserMessage.OnOtherSetHeadAck(msg);
                break;
            #endregion

            #region Activity
            // The activity list, reward and have-reward replies go to ActivityMessage.
            case (int)MESSAGE_PROTOCOL.MSG_XG_GET_ACTIVITY_LIST_ACK:
                ActivityMessage.OnActivityGetListAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_XG_GET_ACTIVITY_REWARD_ACK:
                ActivityMessage.OnActivityGetRewardAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_XG_HAVA_ACTIVITY_REWARD_ACK:
                ActivityMessage.OnActivityHavaRewardAck(msg);
                break;
            #endregion
            #region Mail
            // Eight of the nine mail protocols go to MailMessage; the mail state notification goes
            // to MenuMessage.
            case (int)MESSAGE_PROTOCOL.MSG_XG_SET_MAIL_LIST_ACK:
                MailMessage.RespondMailList(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_XG_READ_MAIL_ACK:
                MailMessage.RespondMailToHasRead(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_XG_DELETE_MAIL_ACK:
                MailMessage.RespondDeleteMail(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_XG_SET_MAIL_ATTA_HE_ACK:
                MailMessage.RespondMailAttach(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_XG_DELETE_ALL_MAIL_ACK:
                MailMessage.RespondDeleteAllHasReadMail(msg);
                break;
            // Mail state updates go to MenuMessage.RespondMailState. MenuMessage also receives the
            // task red-point reply further down.
            case (int)MESSAGE_PROTOCOL.MSG_XG_NTF_MAIL_STATE_ACK:
                MenuMessage.RespondMailState(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_XG_SET_ALL_MAIL_ATTA_HE_ACK:
                MailMessage.RespondMailAllAttach(msg);
                break;
			// The marriage attachment and pay-success mail replies each have a MailMessage method
			// separate from the general attachment replies.
			case (int)MESSAGE_PROTOCOL.MSG_XG_SET_MAIL_ATTA_MARRY_ACK:
                MailMessage.RespondMarry(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_XG_NTF_PAY_SUCCESS_MAIL_ACK:
                   MailMessage.RespondPayRet(msg);
                break;
            #endregion
            #region 家族虎战
            // The super family protocols in this region are split among four destinations:
            // SuperGroupMessage, SuperTeamShowLeaderMsg, SuperTeamShowMsg and
            // ChatManager.instance. The group a protocol's name suggests does not always match its
            // handler.
            case (int)MESSAGE_PROTOCOL.MSG_SUPER_FAMILY_INIT_ACK:
                SuperGroupMessage.OnSuperGroupInitAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_SUPER_FAMILY_LASTWEEK_ACK:
                SuperGroupMessage.OnSuperGroupLastWeekAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_SUPER_FAMILY_SELF_INIT_ACK:
                SuperGroupMessage.OnSuperGroupSelfInitAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_SUPER_FAMILY_CREATE_ACK:
                SuperGroupMessage.OnSuperGroupCreateAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_SUPER_FAMILY_INFO_ACK:
                SuperGroupMessage.OnSuperGroupInfoAck(msg);
                break;
            // The apply list, apply, single operation and operate-all replies each have a
            // SuperGroupMessage method.
            case (int)MESSAGE_PROTOCOL.MSG_SUPER_FAMILY_APPLY_LIST_ACK:
                SuperGroupMessage.OnSuperGroupApplyListAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_SUPER_FAMILY_APPLY_ACK:
                SuperGroupMessage.OnSuperGroupApplyAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_SUPER_FAMILY_APPLY_OPER_ACK:
                SuperGroupMessage.OnSuperGroupApplyOperAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_SUPER_FAMILY_APPLY_OPER_ALL_ACK:
                SuperGroupMessage.OnSuperGroupApplyOperAllAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_SUPER_FAMILY_PRAISE_ACK:
                SuperGroupMessage.OnSuperGroupPraiseAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_SUPER_FAMILY_RANK_LIST_ACK:
                SuperGroupMessage.OnSuperGroupRankListAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_SUPER_FAMILY_WEEK_RANK_LIST_ACK:
                SuperGroupMessage.OnSuperGroupWeekRankListAck(msg);
                break;
            // The admin list reply goes to OnSuperGroupUserDetailAck. The names differ, so this
            // section is the only link between them.
            case (int)MESSAGE_PROTOCOL.MSG_SUPER_FAMILY_ADMIN_LIST_ACK:
                SuperGroupMessage.OnSuperGroupUserDetailAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_SUPER_FAMILY_EXIST_ACK:
                SuperGroupMessage.OnSuperGroupExistAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_SUPER_FAMILY_REMOVE_ACK:
                SuperGroupMessage.OnSuperGroupRemoveAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_SUPER_FAMILY_MOVE_ACK:
                SuperGroupMessage.OnSuperGroupMoveAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_SUPER_FAMILY_TRANSFER_ACK:
                SuperGroupMessage.OnSuperGroupTransferAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_SUPER_FAMILY_CHANGE_TITLE_ACK:
                SuperGroupMessage.OnSuperGroupChangeTitleAck(msg);
                break;
            // The member-added and member-removed notifications go to separate SuperGroupMessage
            // methods.
            case (int)MESSAGE_PROTOCOL.MSG_SUPER_FAMILY_ADD_MEMBER_NTF:
                SuperGroupMessage.OnSuperGroupAddMemberNtf(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_SUPER_FAMILY_REMOVE_MEMBER_NTF:
                SuperGroupMessage.OnSuperGroupRemoveMemberNtf(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_SUPER_FAMILY_CHAR_ENTER_MATCH_ACK:
                SuperGroupMessage.SGMatchEnterAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_SUPER_FAMILY_FIGHT_SIGNUP_ACK:
                SuperGroupMessage.OnSGSignUpAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_SUPER_FAMILY_FIGHT_GETACTION_ACK:
                SuperGroupMessage.OnSGGetActionAck(msg);
                break;
            // Each of the four SELFEABLE action replies (save, delete, get and commit) reaches a
            // separate SuperGroupMessage method.
            case (int)MESSAGE_PROTOCOL.MSG_SUPER_FAMILY_FIGHT_SELFEABLE_SAVE_ACTION_ACK:
                SuperGroupMessage.OnSGMemberSaveAvatarActionAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_SUPER_FAMILY_FIGHT_SELFEABLE_DEL_ACTION_ACK:
                SuperGroupMessage.OnSGMemberDelAvatarActionAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_SUPER_FAMILY_FIGHT_SELFEABLE_GET_ACTION_ACK:
                SuperGroupMessage.OnSGMemberGetAvatarActionAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_SUPER_FAMILY_FIGHT_SELFEABLE_UPLOAD_COMMIT_ACTION_ACK:
                SuperGroupMessage.OnSGMemberComitAvatarActionAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_SUPER_FAMILY_UPLOAD_GUIDON_ACK:
                SuperGroupMessage.OnSGUploadGuidonAck(msg);
                break;
            // These ten replies all go to SuperTeamShowLeaderMsg, including the show commit and
            // the avatar-and-motion selection.
            case (int)MESSAGE_PROTOCOL.MSG_SUPER_FAMILY_GET_PLAYERINFO_ACK:
                SuperTeamShowLeaderMsg.OnPlayerInfoAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_SUPER_FAMILY_SELECT_MUSIC_ACK:
                SuperTeamShowLeaderMsg.OnSelectMusicAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_SUPER_FAMILY_REMOVE_MUSIC_ACK:
                SuperTeamShowLeaderMsg.OnRemoveMusicAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_SUPER_FAMILY_SELECT_COUTAINCALL_AND_SCENE_ACK:
                SuperTeamShowLeaderMsg.OnSelectCoutainCallAndSceneAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_SUPER_FAMILY_SHOWSTAR_COMMIT_ACK:
                SuperTeamShowLeaderMsg.OnCommitAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_SUPER_FAMILY_REMOVE_COUTAINCALL_AND_SCENE_ACK:
                SuperTeamShowLeaderMsg.OnRemoveCoutainCallAndSceneAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_SUPER_FAMILY_GET_COUTAINCALL_AND_SCENE_ACK:
                SuperTeamShowLeaderMsg.OnGetCoutainCallAndSceneAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_SUPER_FAMILY_GET_MEMBER_AVATAR_MOTION_ACK:
                SuperTeamShowLeaderMsg.OnGetMemberAvatarMotionAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_SUPER_FAMILY_DELETE_SHOWER_ACK:
                SuperTeamShowLeaderMsg.OnRemoveShowerAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_SUPER_FAMILY_SELECT_AVATARANDMOTION_ACK:
                SuperTeamShowLeaderMsg.OnSelectAvatarAndMotionAck(msg);
                break;
            // The enter-room reply and the match-start broadcast go to SuperGroupMessage, while
            // the exit reply goes to SuperTeamShowMsg.
            case (int)MESSAGE_PROTOCOL.MSG_SUPER_FAMILY_ENTER_ROOM_ACK:
                SuperGroupMessage.SGEnterRoomAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_SUPER_FAMILY_BROADCAST_MATCH_START_ACK:
                SuperGroupMessage.OnBroadCastMatchStartAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_SUPER_FAMILY_EXIT_ACK:
                SuperTeamShowMsg.OnExitAck(msg);
                break;
            // Of the five bullet-screen protocols, the manual, achievement and prize replies go to
            // SuperGroupMessage. The broadcast and plain bullet-screen replies go to
            // SuperTeamShowMsg.
            case (int)MESSAGE_PROTOCOL.MSG_SUPER_FAMILY_SWORD_BULLETSCREEN_GET_MANUAL_ACK:
                SuperGroupMessage.SGFashionManualAck(msg);
                break;
			case (int)MESSAGE_PROTOCOL.MSG_SUPER_FAMILY_SWORD_BULLETSCREEN_GET_ACHIEVEMENT_ACK:
                SuperGroupMessage.SGAchievementAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_SUPER_FAMILY_SWORD_BULLETSCREEN_GET_PRIZE_ACK:
                SuperGroupMessage.SGFashionManualGetPrizeAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_SUPER_FAMILY_SWORD_BULLETSCREEN_BROADCAST_ACK:
                SuperTeamShowMsg.OnBroadCastBarrageAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_SUPER_FAMILY_SWORD_BULLETSCREEN_ACK:
                SuperTeamShowMsg.OnBarrageAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_SUPER_FAMILY_GET_MATCHSTATUS_ACK:
                SuperGroupMessage.SGGetMatchStatusAck(msg);
                break;
            // The seat, grab-seat broadcast, marking, score, history, agree-click, room sync and
            // award protocols go to SuperTeamShowMsg.
            case (int)MESSAGE_PROTOCOL.MSG_SUPER_FAMILY_SEAT_ACK:
                SuperTeamShowMsg.OnSeatAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_SUPER_FAMILY_BROADCAST_GRAB_SEAT_ACK:
                SuperTeamShowMsg.OnBroadCastGradSeatAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_SUPER_FAMILY_MOTION_MARK_ACK:
                SuperTeamShowMsg.OnRoomMarkAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_SUPER_FAMILY_GET_SCORE_ACK:
                SuperTeamShowMsg.OnRoomGetScoreAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_SUPER_FAMILY_GET_HISTORY_SCORE_ACK:
                SuperTeamShowMsg.OnHistoryScoreAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_SUPER_FAMILY_CLICK_AGREE_ACK:
                SuperTeamShowMsg.OnRoomClickAgreeAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_SUPER_FAMILY_BROADCAST_CLICK_AGREE_ACK:
                SuperTeamShowMsg.OnRoomClickAgreeBroadCast(msg);
                break;
            // The new-room sync and its trailer variant reach two different SuperTeamShowMsg
            // methods, OnNextShowBroadCast and OnNextShowTrailerAck.
            case (int)MESSAGE_PROTOCOL.MSG_SUPER_FAMILY_SYNCHRONOUS_NEW_ROOM_ACK:
                SuperTeamShowMsg.OnNextShowBroadCast(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_SUPER_FAMILY_AWARD_BROADCAST_ACK:
                SuperTeamShowMsg.OnAwardBroadCast(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_SUPER_FAMILY_AWARD_INFO_ACK:
                SuperTeamShowMsg.OnAwardInfoAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_SUPER_FAMILY_SGAMMATCH_GET_ALL_REWARDS_ACK:
                SuperGroupMessage.SGGetAllRewardsAck(msg);
                break;
            // The room status reply is handled by SGRoomDistributionAck and the rank reply by
            // OnSGMatchTotalRankAck, separate from the current rank reply.
            case (int)MESSAGE_PROTOCOL.MSG_SUPER_FAMILY_FIGHT_ROOMSTATUS_ACK:
                SuperGroupMessage.SGRoomDistributionAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_SUPER_FAMILY_CURRENT_RANK_ACK:
                SuperGroupMessage.OnSGCurRankAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_SUPER_FAMILY_RANK_ACK:
                SuperGroupMessage.OnSGMatchTotalRankAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_SUPER_FAMILY_SYNCHRONOUS_NEW_ROOM_TRAILER_ACK:
                SuperTeamShowMsg.OnNextShowTrailerAck(msg);
                break;
            // A member's avatar-and-motion selection goes to SuperTeamShowMsg.OnCommitMemberAck,
            // while the leader's selection goes to
            // SuperTeamShowLeaderMsg.OnSelectAvatarAndMotionAck.
            case (int)MESSAGE_PROTOCOL.MSG_SUPER_FAMILY_SHOWSTAR_MEMBER_SELECT_AVATARANDMOTION_ACK:
                SuperTeamShowMsg.OnCommitMemberAck(msg);
                break;
            // The super room gift send and gift broadcast replies go to SuperGroupMessage, apart
            // from the GC gift protocols later handled by GiftMessage.
            case (int)MESSAGE_PROTOCOL.MSG_SUPER_ROOM_SEND_GIFT_ACK:
                SuperGroupMessage.OnSGRoomSendGiftAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_SUPER_ROOM_BOARDCAST_GIFT_ACK:
                SuperGroupMessage.OnSGRoomBoardcastGiftAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_SUPER_ROOMCHAT_CHAT_ACK:
                ChatManager.instance.OnSGChatAck(msg);
                break;
            // The super room T reply and the ordinary room MSG_RM_CHATT_ACK both call
            // ChatManager.instance.OnRMChatTAck, so that one method serves both rooms.
            case (int)MESSAGE_PROTOCOL.MSG_SUPER_ROOMCHAT_T_ACK:
                ChatManager.instance.OnRMChatTAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_RM_CHATT_ACK:
                ChatManager.instance.OnRMChatTAck(msg);
                break;
            // The second argument is false here and for the super room upload. Only the new-scene
            // chat upload passes true, so that argument is the only difference between the calls
            // for the three upload protocols.
            case (int)MESSAGE_PROTOCOL.MSG_RM_TALK_UPLOAD_ACK:
                ChatManager.instance.OnRMTalkUploadAck(msg, false);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_XG_DALABA_ACK:
                ChatManager.instance.OnXGDalabaAck(msg);
                break;
            // The private chat reply goes to OnPrivateERRAck and the private talk notification to
            // OnXGPrivateTalkAck, so the two private-chat protocols have separate handlers.
            case (int)MESSAGE_PROTOCOL.MSG_XG_PRIVATE_CHAT_ACK:
                ChatManager.instance.OnPrivateERRAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_XG_PRIVATE_TALK_NTF:
                ChatManager.instance.OnXGPrivateTalkAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_XG_SEND_FLOWER_ACK:
                ChatManager.instance.OnXGSendFlowerAck(msg);
                break;
            // The offline message and family chat replies are also ChatManager.instance methods
            // placed in this region, though their protocol names carry no SUPER prefix.
            case (int)MESSAGE_PROTOCOL.MSG_XG_OFFLINE_MESSAGE_ACK:
                ChatManager.instance.OnXGOfflineMessageAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_XG_FAMILY_CHAT_ACK:
                ChatManager.instance.OnFamilyChatAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_SUPER_ROOMCHAT_UPLOAD_ACK:
                ChatManager.instance.OnRMTalkUploadAck(msg, false);
                break;


            #endregion
            #region ALL LVUP
            // The forge reply is the only protocol routed to StarForceMessage.
            case (int)MESSAGE_PROTOCOL.MSG_SHOP_FORGE_ACK:
                StarForceMessage.HoForceItemAck(msg);
                break;
            #endregion
            #region SevnDayGift
            // The info, sign, make-up sign and reward replies for the seven-day gift go to
            // SevenDayGiftMessage.
            case (int)MESSAGE_PROTOCOL.MSG_SEVEN_DAY_SIGN_INFO_ACK:
                SevenDayGiftMessage.SevenDayGetInfoAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_SEVEN_DAY_SIGN_ACK:
                SevenDayGiftMessage.OnSevenDaySignAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_SEVEN_DAY_SIGN_ADD_ACK:
                SevenDayGiftMessage.OnSevenDayAddSignAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_SEVEN_DAY_SIGN_REWARD_ACK:
                SevenDayGiftMessage.OnSevenDayGetRewardAck(msg);
                break;
            #endregion
            #region Rank
            // These eight ranking replies go to StateRankMessage with no sort argument; the week
            // ranking block below passes one.
            case (int)MESSAGE_PROTOCOL.MSG_XG_RANKLV_ACK:
                StateRankMessage.OnRKLvACK(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_XG_RANKCONSUME_ACK:
                StateRankMessage.OnRKConsumeACK(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_XG_RANKWEDDING_ACK:
                StateRankMessage.OnRkWeddingAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_XG_RANKCOUPLE_ACK:
                StateRankMessage.OnRKCoupleACK(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_XG_RANKSONGSTAR_ACK:
                StateRankMessage.OnRKSongStarAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_XG_RANKCHARM_ACK:
                StateRankMessage.OnRKFlowerCharmAck(msg);
                break;
            // The friend ranking reply goes to OnRKGetTotalRankFirstAck, a name that does not
            // mention friends; this section is where the two are paired.
            case (int)MESSAGE_PROTOCOL.MSG_XG_RANKFRIEND_ACK:
                StateRankMessage.OnRKGetTotalRankFirstAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_XG_RANKHORN_ACK:
                StateRankMessage.OnRKHornACK(msg);
                break;


            // The transfiguration reply, broadcast and end notification reach three
            // TransfigurationMessage methods.
            case (int)MESSAGE_PROTOCOL.MSG_XG_TRANSFIGURATION_ACK:
                TransfigurationMessage.ChangeModelAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_XG_TRANSFIGURATION_BRD:
                TransfigurationMessage.ChangeModelBroadcastAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_XG_TRANSFIGURATION_END_NFF:
                TransfigurationMessage.ChangeModelEndNff(msg);
                break;

            // Every WeekRankMessage call in this block passes StateRankData.RankSort.Week as a
            // fixed constant. The protocol selects the method, and the sort value is not taken
            // from the message: for example, a WEEKRANK_CHARM reply calls OnWeekCharmAck with
            // Week.
            case (int)MESSAGE_PROTOCOL.MSG_SERVER_WEEKRANK_CONSUME_ACK:
                WeekRankMessage.OnWeekConsumeAck(msg, StateRankData.RankSort.Week);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_SERVER_WEEKRANK_CHARM_ACK:
                WeekRankMessage.OnWeekCharmAck(msg, StateRankData.RankSort.Week);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_SERVER_WEEKRANK_COUPLE_ACK:
                WeekRankMessage.OnWeekCoupleAck(msg, StateRankData.RankSort.Week);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_SERVER_WEEKRANK_FAMILY_ACK:
                WeekRankMessage.OnWeekFamilyAck(msg, StateRankData.RankSort.Week);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_SERVER_WEEKRANK_LV_ACK:
                WeekRankMessage.OnWeekLvAck(msg, StateRankData.RankSort.Week);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_SERVER_WEEKRANK_WEDDING_ACK:
                WeekRankMessage.OnWeekWeddingAck(msg, StateRankData.RankSort.Week);
                break;
            // The week friend ranking reply goes to OnWeekFirstAck, mirroring the non-week friend
            // ranking reply that goes to OnRKGetTotalRankFirstAck.
            case (int)MESSAGE_PROTOCOL.MSG_SERVER_WEEKRANK_FRIENDRANK_ACK:
                WeekRankMessage.OnWeekFirstAck(msg, StateRankData.RankSort.Week);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_SERVER_WEEKRANK_SPEAKER_ACK:
                WeekRankMessage.OnWeekSpeakAck(msg, StateRankData.RankSort.Week);
                break;
            // The starry ranking reply goes back to StateRankMessage after the week block, again
            // with no sort argument.
            case (int)MESSAGE_PROTOCOL.MSG_XG_RANKSTARAL_ACK:
                StateRankMessage.OnStarRankACK(msg);
                break;

            // The two rank-info replies go to StateRankMessage and WeekRankMessage respectively,
            // and neither call passes a sort value.
            case (int)MESSAGE_PROTOCOL.MSG_XG_RANK_INFO_ACK:
                StateRankMessage.OnRKNewRankInfoAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_SERVER_WEEKRANK_INFO_ACK:
                WeekRankMessage.OnWeekNewRankInfoAck(msg);
                break;

            #endregion
            // The exchange record reply is the only protocol routed to ExchangeMessage.
            case (int)MESSAGE_PROTOCOL.MSG_EXCHANGE_USER_RECORDER_ACK:
                ExchangeMessage.OnUserGetPrizeAck(msg);
                break;
            // Two VIP recharge protocols end in RESPOND instead of ACK and go to RechargeMessage.
            case (int)MESSAGE_PROTOCOL.MSG_VIP_RECHARGE_INFO_RESPOND:
                RechargeMessage.OnGetRechargeVipInfoAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_VIP_RECHARGE_GET_REWARD_RESPOND:
                RechargeMessage.OnGetRechargeRewardAck(msg);
                break;
            // The task red-point reply goes to MenuMessage, the same class that handles the mail
            // state notification.
            case (int)MESSAGE_PROTOCOL.MSG_XG_USER_GET_REDPOINT_ACK:
                MenuMessage.RespondTaskRedPoint(msg);
                break;
            // The version shield protocol has an XG_MSG prefix instead of MSG_XG and goes to
            // GameCommonMessage.
            case (int)MESSAGE_PROTOCOL.XG_MSG_VERSION_SHIELD:
                GameCommonMessage.OnRespondVersionShiled(msg);
                break;
            #region ROOM LIST
            // The full room list, room user update, room creation, status update and removal
            // replies go to RoomListMessage, a separate class from RoomMessage.
            case (int)MESSAGE_PROTOCOL.MSG_ROOMALLINFO_ACK:
                RoomListMessage.MSG_ROOMALLINFO_ACK(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_UPDATEROOMUSER_ACK:
                RoomListMessage.MSG_UPDATEROOMUSER_ACK(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_ROOM_CREATE_ACK:
                RoomListMessage.MSG_ROOM_CREATE_ACK(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_ROOM_STATUS_UPDATE_ACK:
                RoomListMessage.MSG_ROOM_STATUS_UPDATE_ACK(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_ROOM_REMOVE_ACK:
                RoomListMessage.MSG_ROOM_REMOVE_ACK(msg);
                break;
            #endregion
            // The ladder task score, refresh and list replies go to LadderMessage.
            case (int)MESSAGE_PROTOCOL.MSG_LADDER_TASK_GET_SCORE_ACK:
                LadderMessage.OnLadderTaskGetScoreACK(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_LADDER_REFRESH_TASK_ACK:
                LadderMessage.OnLadderRefreshTaskACK(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_LADDER_TASK_ACK:
                LadderMessage.OnLadderTasksACK(msg);
                break;
            // The four GC gift protocols (base info, count list, give and broadcast) go to
            // GiftMessage methods named SendPresent..., with the broadcast handled by
            // SendPresentBroadcast.
            case (int)MESSAGE_PROTOCOL.MSG_GC_BASE_INFO_ACK:
                GiftMessage.SendPresentBaseInfoAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_GC_COUNT_LIST_ACK:
                GiftMessage.SendPresentCountListAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_GC_GIVE_ACK:
                GiftMessage.SendPresentAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_GC_BRD:
                GiftMessage.SendPresentBroadcast(msg);
                break;
            // The character creation and avatar selection replies go to NewPlayerMessage.
            case (int)MESSAGE_PROTOCOL.MSG_CHAR_CREATE_ACK:
                NewPlayerMessage.CharCreateAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_XG_SELECTAVATAR_ACK:
                NewPlayerMessage.SelectAvatarAck(msg);
                break;
            // The notice and banner replies go to GameCommonMessage.
            case (int)MESSAGE_PROTOCOL.MSG_XG_NOTICE_MSG_ACK:
                GameCommonMessage.OnNoticeMsgAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_XG_AD_BANNER_ACK:
                GameCommonMessage.OnBannerAck(msg);
                break;
            // Twelve task replies go to ActiveTaskMessage, including the four VIP energy and clean
            // replies, which stay with the tasks rather than going to RechargeMessage.
            case (int)MESSAGE_PROTOCOL.MSG_XG_DAILY_TASK_LIST_ACK:
                ActiveTaskMessage.DailyTaskGetListAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_XG_DAILY_TASK_REWARD_ACK:
                ActiveTaskMessage.DailyTaskGetRewardAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_XG_TASK_EXCHANGE_ACK:
                ActiveTaskMessage.DailyTaskExchangeAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_XG_DAILY_TASK_ACT_REWARD_ACK:
                ActiveTaskMessage.DailyTaskActRewardAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_XG_DAILY_TASK_FRIEND_RAND_ACK:
                ActiveTaskMessage.DailyTaskFriendRandAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_XG_TASK_LIST_ACK:
                ActiveTaskMessage.TaskGetListAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_XG_NORMAL_GET_ACK:
                ActiveTaskMessage.NormalTaskAcceptAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_XG_NORMAL_REWARD_ACK:
                ActiveTaskMessage.NormalTaskGetRewardAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_XG_VIP_GET_ENERGY_INFO_ACK:
                ActiveTaskMessage.VipGetEnergyInfoAck(msg);
                break;
            // The energy claim protocol uses the HOI prefix while its info reply uses XG; both go
            // to ActiveTaskMessage.
            case (int)MESSAGE_PROTOCOL.MSG_HOI_VIP_GET_ENERGY_ACK:
                ActiveTaskMessage.VipGetEnergyAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_XG_VIP_GET_CLEAN_INFO_ACK:
                ActiveTaskMessage.VipGetCleanInfoAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_XG_VIP_GET_CLEAN_ACK:
                ActiveTaskMessage.VipGetCleanAck(msg);
                break;
            #region// MUSIC ADD 2012-09-16 //
            // The music version, vote, mark, rank and list replies go to MusicPlayMsg.
            case (int)MESSAGE_PROTOCOL.MSG_XG_MUSIC_VERSION_ACK:
                MusicPlayMsg.OnMusicVersionAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_XG_MUSIC_VOTE_ACK:
                MusicPlayMsg.OnMusicVoteAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_XG_MUSIC_MARK_ACK:
                MusicPlayMsg.OnMusicMarkAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_XG_MUSIC_RANK_ACK:
                MusicPlayMsg.OnMusicRankAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_XG_MUSIC_LIST_ACK:
                MusicPlayMsg.OnMusicListACK(msg);
                break;
            #endregion //
            // Compose replies go to ComposeMessage, but the handler names do not mirror the
            // protocols. The all-info reply goes to OnComposeRewardGetInfoAck, the refresh-reward
            // reply to OnComposeGetRewardAck, and the refresh-task reply to OnComposeRefreshAck.
            case (int)MESSAGE_PROTOCOL.MSG_COMPOSE_ALL_INFO_ACK:
                ComposeMessage.OnComposeRewardGetInfoAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_COMPOSE_REFRESH_REWARD_ACK:
                ComposeMessage.OnComposeGetRewardAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_COMPOSE_REFRESH_TASK_ACK:
                ComposeMessage.OnComposeRefreshAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_COMPOSE_COMPLETE_TASK_ACK:
                break;
            // The complete-all reply goes to OnComposeCompleteAllTaskAck.
            case (int)MESSAGE_PROTOCOL.MSG_COMPOSE_COMPLETE_ALL_ACK:
                ComposeMessage.OnComposeCompleteAllTaskAck(msg);
                break;
            // SDK registration is handled through XGSdkManger.getInstance, an instance member
            // rather than a static method, so it runs on whatever object that member returns at
            // dispatch time.
            case (int)MESSAGE_PROTOCOL.MSG_XG_REGIST_SDK_ACK:
                XGSdkManger.getInstance.OnXGRegistAck(msg);
                break;
            // The garden info, flower info, slot purchase, flower get and harvest replies go to
            // GardenMessage.
            case (int)MESSAGE_PROTOCOL.MSG_XG_GARDEN_INFO_ACK:
                GardenMessage.OnGardenInfoAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_XG_GARDEN_FLOWER_INFO_ACK:
                GardenMessage.OnGardenFlowerInfoAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_XG_GARDEN_SLOT_BUY_ACK:
                GardenMessage.OnGardenSlotBuyAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_XG_GARDEN_FLOWER_GET_ACK:
                GardenMessage.OnGardenFlowerGetAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_XG_GARDEN_HARVEST_FLOWER_ACK:
                GardenMessage.OnGardenHarvestFlowerAck(msg);
                break;
            // The black market entry and refresh replies go to BlackMarketShopMessage. The chip
            // convert and refresh replies go to FragmentComposeMessage, although their protocols
            // carry the SHOP prefix.
            case (int)MESSAGE_PROTOCOL.MSG_BLACKMARKET_ENTER_ACK:
                BlackMarketShopMessage.OnBlackMarketEnterAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_BLACKMARKET_REFRESH_ACK:
                BlackMarketShopMessage.OnBlackMarketRefreshAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_SHOP_CHIP_CONVERT_ACK:
                FragmentComposeMessage.OnChipConvertAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_SHOP_CHIP_REFRESH_ACK:
                FragmentComposeMessage.OnChipRefreshAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_SUPER_SHOWSTAR_HELP_RANK_NTF:
                SuperTeamShowMsg.OnMatchPlanAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_SUPER_SHOWSTAR_HELP_SHOW_NTF:
                SuperTeamShowMsg.OnHelpRankAck(msg);
                break;
            #region //随机验证码 2013-01-12//
            // The random file list and check replies go to IdentifyCodeMessage, whose handler
            // names start with a lower-case on.
            case (int)MESSAGE_PROTOCOL.MSG_LOCAL_GET_RANDOM_FILE_LIST_ACK:
                IdentifyCodeMessage.onMessageIdentifyListAck(msg);
                break;

            case (int)MESSAGE_PROTOCOL.MSG_LOCAL_CHECK_RANDOM_FILE_ACK:
                IdentifyCodeMessage.onMessageIdentifyCheckAck(msg);
                break;
            #endregion //


            #region // NEW SMS BLOG 2013-01-28//
            // Blog registration is the only protocol routed to FriendsBlogMsg.
            case (int)MESSAGE_PROTOCOL.MSG_XG_BLOG_REGISTER_ACK:
                FriendsBlogMsg.OnBlogRegisterAck(msg);
                break;
            #endregion //
            #region // 日本麻将 2014-12-09//
            // The room creation, fast entry, fast open, leave, channel list and user detail
            // replies in this part of the region go to MahjongRoomMsg.
            case (int)MESSAGE_PROTOCOL.MSG_MAHJONG_CREATE_ROOM_ACK:
                MahjongRoomMsg.OnCreateRoomAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_MAHJONG_FAST_ENTER_ACK:
                MahjongRoomMsg.OnEnterRoomAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_MAHJONG_FAST_OPEN_ACK:
                MahjongRoomMsg.OnFastEnterRoomAck(msg);
                break;
            // Kick, slot change and the master-quit timeout broadcast are not sent to a fixed
            // class. They are raised as one game event, so whichever listeners are registered for
            // MAHJONG_PROTOCOL_PLAYER_FILTER at that moment receive them.
            case (int)MESSAGE_PROTOCOL.MSG_MJ_ROOM_KICK_USER_ACK:
            case (int)MESSAGE_PROTOCOL.MSG_MJ_CHANGE_SLOT_ACK:
            case (int)MESSAGE_PROTOCOL.MSG_MJ_ROOM_MASTER_QUIT_TIMEOUT_BRD:
                // The message is the event argument, so a listener can tell the three protocols
                // apart only by reading msg.
                Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MAHJONG_PROTOCOL_PLAYER_FILTER, msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_MAHJONG_LEAVE_ROOM_ACK:
                MahjongRoomMsg.OnLeaveRoomAck(msg);
                break;
            // The dice update reply goes straight to a static method on Mahjong_biduihuanData
            // rather than to a message class.
            case (int)MESSAGE_PROTOCOL.MSG_MAHJONG_DICEUPDATE_ACK:
                Mahjong_biduihuanData.onExchangeMsgAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_MAHJONG_LIST_ACK:
                MahjongRoomMsg.OnGetChannelListAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_MJ_USER_DETAIL_ACK:
                MahjongRoomMsg.OnUserDetailInfoAck(msg);
                break;
            #region //房间准备 2014-12-09//
            // Master change and ready each arrive as a reply and as a broadcast, and each of the
            // four reaches its own MahjongRoomMsg method.
            case (int)MESSAGE_PROTOCOL.MSG_MJ_CHANGE_ROOM_MASTER_ACK:
                MahjongRoomMsg.OnChangeMasterAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_MJ_CHANGE_ROOM_MASTER_BRD:
                MahjongRoomMsg.OnBroadChangeMasterAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_MJ_ROOM_READY_ACK:
                MahjongRoomMsg.OnRoomReadyAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_MJ_ROOM_READY_BRD:
                MahjongRoomMsg.OnBroadRoomReadyAck(msg);
                break;
            #endregion //

            // The card roll, master selection reply and broadcast, and card play replies go to
            // MahjongMsg, a different class from MahjongRoomMsg.
            case (int)MESSAGE_PROTOCOL.MSG_MJ_ROLL_CARD_ACK:
                MahjongMsg.OnMahjongPushCardAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_MJ_MASTER_SELECT_ACK:
                MahjongMsg.OnSelectLostAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_MJ_MASTER_SELECT_BRD:
                MahjongMsg.OnSelectLostBroad(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_MJ_OUT_CARD_ACK:
                MahjongMsg.OnOutCardAck(msg);
                break;
            // These eight in-game protocols (CAN_ACT, ACT_CARD, settle, round switch and TRY_COIN)
            // are raised as the MAHJONG_PROTOCOL_FILTER event rather than passed to a handler
            // directly.
            case (int)MESSAGE_PROTOCOL.MSG_MJ_CAN_ACT_ACK:
            case (int)MESSAGE_PROTOCOL.MSG_MJ_ACT_CARD_ACK:
            case (int)MESSAGE_PROTOCOL.MSG_MJ_CAN_ACT_BRD:
            case (int)MESSAGE_PROTOCOL.MSG_MJ_ACT_CARD_BRD:
            case (int)MESSAGE_PROTOCOL.MSG_MJ_SETTLE_GAME_BRD:
            case (int)MESSAGE_PROTOCOL.MSG_MJ_ROUND_SWITCH_BRD:
            case (int)MESSAGE_PROTOCOL.MSG_MJ_ONEPLAYERSETTLE_BRD:
            case (int)MESSAGE_PROTOCOL.MSG_MJ_TRY_COIN_BRD:
                // All eight share one event, so a listener that reacts to only some of them has to
                // read msg to decide. The player-filter event above uses a different GameEvent
                // value, so the two sets reach different subscribers.
                Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MAHJONG_PROTOCOL_FILTER, msg);
                break;

            // The in-game reconnect check and the reconnect reply go to two MahjongMsg methods,
            // and the refuse-recharge broadcast is handled by OnPaySucBroad.
            case (int)MESSAGE_PROTOCOL.MSG_MJ_RECONNECT_IN_GAME_ACK:
                MahjongMsg.OnCheckInGameAck(msg);
                break;
			case (int)MESSAGE_PROTOCOL.MSG_MJ_RECONNET_ACK:
                MahjongMsg.ReconnetionAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_MJ_ROOM_REFUSE_RECHARGE_BRD:
                MahjongMsg.OnPaySucBroad(msg);
                break;
			// The mahjong room chat reply and broadcast go to ChatManager.instance methods.
			case (int)MESSAGE_PROTOCOL.MSG_ROOMCHAT_SAY_ACK:
                ChatManager.instance.OnMJChatAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_ROOMCHAT_SAY_BRD:
                ChatManager.instance.OnMJChatBroAck(msg);
                break;
            // The welfare, trustee change, play status, game settings reply and broadcast, BGM
            // broadcast and broadcast info protocols go to MahjongRoomMsg. The BGM broadcast is
            // handled by OnGameFlowAck and the broadcast info reply by OnInviteAck.
            case (int)MESSAGE_PROTOCOL.MSG_MJ_GIVE_WELFARE_ACK:
                MahjongRoomMsg.OnWelfareGetAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_MJ_TRUSTEE_CHANGE_BRD:
                MahjongRoomMsg.OnTrusTeeShipAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_MJ_PLAY_STATUS_BRD:
                MahjongRoomMsg.OnPlayStatusBrd(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_ROOM_GAME_SET_UPDATE_ACK:
                MahjongRoomMsg.OnRoomSetAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_ROOM_GAME_SET_UPDATE_BRD:
                MahjongRoomMsg.OnRoomSetBrd(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_MJ_BGM_BRD:
                MahjongRoomMsg.OnGameFlowAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_MJ_BOARDCAST_INFO_ACK:
                MahjongRoomMsg.OnInviteAck(msg);
                break;
            // The item-use broadcast is shared by three scenes, so its destination is chosen at
            // run time rather than by the protocol alone.
            case (int)MESSAGE_PROTOCOL.MSG_MJ_ROOM_USE_ITEM_BRD:
                {
                    // The braces give eventId a scope of its own; without them, a variable
                    // declared here would belong to the whole switch block. The state is read each
                    // time this broadcast arrives, so the same message goes to
                    // InterActiveCommunityMsg, MahjongRoomMsg or WorldRoomMsg depending on the
                    // scene, and in any other state nothing is called. For example, with
                    // StateMahjong current, MahjongRoomMsg.OnUseItemBrd runs.
                    State eventId = Singleton<SwitchSceneManager>.instance.GetCurState();
                    if (eventId == State.StateInterActiveCommunity)
                    {
                        InterActiveCommunityMsg.OnUseItemBrd(msg);
                    }
                    else if (eventId == State.StateMahjong)
                    {
                        MahjongRoomMsg.OnUseItemBrd(msg);
                    }
                    else if (eventId == State.StateWorldRoom)
                    {
                        WorldRoomMsg.OnUseItemBrd(msg);
                    }
                }
                // The break sits outside the braces and ends the section whichever branch ran,
                // including when none did.
                break;
            // The coin update broadcast and room purchase reply go to MahjongRoomMsg.
            case (int)MESSAGE_PROTOCOL.MSG_MJ_COIN_UPDATE_BRD:
                MahjongRoomMsg.OnPlayerCoinBrd(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_MJ_ROOM_BUY_ACK:
                MahjongRoomMsg.OnRoomBuyAck(msg);
                break;
            #endregion //


            #region 衣橱 20150820
            // The list, slot unlock, use and rename replies for saved outfits go to
            // WardrobeMessage, separate from the wardrobe replies handled by BackPackMessage.
            case (int)MESSAGE_PROTOCOL.MSG_CLOSET_LIST_ACK:
                WardrobeMessage.OnSuitListAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_CLOSET_SLOT_UNLOCK_ACK:
                WardrobeMessage.OnSuitSlotUnlockAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_CLOSET_USE_ACK:
                WardrobeMessage.OnSuitUseAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_CLOSET_MODIFY_NAME_ACK:
                WardrobeMessage.OnSuitModifynameAck(msg);
                break;
            #endregion


            #region 社区相关 WORLD MJ 2015.12.24

            // World social protocols go to SocialMessage's OnWorld... methods, in the same class
            // as the XG social handlers; world chat goes to ChatManager.instance instead.
            case (int)MESSAGE_PROTOCOL.MSG_WORLD_INIT_ACK:
                SocialMessage.OnWorldInitAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_WORLD_FRIEND_ADD_ACK:
                SocialMessage.OnWorldFriendAddAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_WORLD_FRIEND_DEL_ACK:
                SocialMessage.OnWorldFriendDelAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_WORLD_FRIEND_LIST_ACK:
                SocialMessage.OnWorldFriendListAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_WORLD_FRIEND_BASIC_INFO_ACK:
                SocialMessage.OnWorldFriendBasicInfoAck(msg);
                break;
            // The world private chat, private talk and offline replies go to ChatManager.instance
            // methods.
            case (int)MESSAGE_PROTOCOL.MSG_WORLD_PRIVATE_CHAT_ACK:
                ChatManager.instance.OnWorldPrivateChatAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_WORLD_PRIVATE_TALK_ACK:
                ChatManager.instance.OnWorldPrivateTalkAck(msg);
                break;

            case (int)MESSAGE_PROTOCOL.MSG_WORLD_OFFLINE_ACK:
                ChatManager.instance.OnWorldOfflineAck(msg);
                break;
            // The user detail, search, photo, note, MJ info and both invite replies for world
            // friends go to SocialMessage.
            case (int)MESSAGE_PROTOCOL.MSG_WORLD_FRIEND_USERDETAIL_ACK:
                SocialMessage.OnWorldFriendUserDetailAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_WORLD_SEARCH_ACK:
                SocialMessage.OnWorldSearchAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_WORLD_PHOTO_ACK:
                SocialMessage.OnWorldPhotoAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_WORLD_MODIFY_NOTE_ACK:
                SocialMessage.OnWorldModifyNoteAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_WORLD_MJ_INFO_ACK:
                SocialMessage.OnWorldMJInfoAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_WORLD_INVITE_ACK:
                SocialMessage.OnWorldInviteAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_WORLD_INVITE_OPER_ACK:
                SocialMessage.OnWorldInviteOperAck(msg);
                break;
            #endregion

            #region 顶部周排行 WORLD MJ 2016.03.08
            // The world week-rank consume and friend rank replies go to WeekRankMessage without
            // the RankSort argument used in the server week-rank block.
            case (int)MESSAGE_PROTOCOL.MSG_WORLD_WEEKRANK_CONSUME_ACK:
                WeekRankMessage.OnServerWeekRankInfoAck(msg);
                break;

            case (int)MESSAGE_PROTOCOL.MSG_WORLD_FRIENDRANK_ACK:
                WeekRankMessage.OnServerWeekFirstAck(msg);
                break;
            #endregion

            #region  NEW SCENE
            // The new scene list, enter, enter notification, scene change and adventure
            // notification go to InterActiveCommunityMsg.
            case (int)MESSAGE_PROTOCOL.MSG_NEW_SCENE_LIST_ACK:
                InterActiveCommunityMsg.onNewSceneListAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_NEW_SCENE_ENTER_ACK:
                InterActiveCommunityMsg.OnNewSceneEnterAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_NEW_SCENE_ENTER_NTF:
                InterActiveCommunityMsg.OnNewSceneEnterNTF(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_NEW_ADVENTURE_CHANEG_SCENE_ACK:
                InterActiveCommunityMsg.onChangeSceneAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_NEW_ADVENTURE_PLAYER_SCENE_NTF:
                InterActiveCommunityMsg.onSceneAdventureNtf(msg);
                break;
            // The world room create, fast join, leave, join, cell list, player enter and level
            // update protocols go to WorldRoomMsg.
            case (int)MESSAGE_PROTOCOL.MSG_WORLDROOM_CREATEROOM_ACK:
                WorldRoomMsg.OnCreateRoomRoomAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_WORLDROOM_FAST_INTO_ACK:
                WorldRoomMsg.OnQuickAddRoomAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_WORLDROOM_LEAVE_ACK:
                WorldRoomMsg.OnLeaveWorldRoomAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_WORLDROOM_INTO_ACK:
                WorldRoomMsg.OnAddRoomAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_WORLDROOM_CELL_LIST_ACK:
                WorldRoomMsg.OnGetCellListAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_WORLDROOM_PLAYER_ENTER_NTF:
                WorldRoomMsg.OnPlayerEnterNTF(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_WORLDROOM_UPDATE_LEVEL_NTF:
                WorldRoomMsg.OnPlayerLevelNTF(msg);
                break;

                //选歌曲
            case (int)MESSAGE_PROTOCOL.MSG_WORLDROOM_CHANGE_MUSIC_ACK:
                // The world room music, start, mode and map replies go to WorldRoomMsg methods,
                // distinct from the RoomMessage methods used for ordinary rooms.
                WorldRoomMsg.SelectMusicACK(msg);
                break;
                //开始游戏
            case (int)MESSAGE_PROTOCOL.MSG_WORLDROOM_START_ACK:
                WorldRoomMsg.onStartGameAck(msg);
                break;
                //选模式
            case (int)MESSAGE_PROTOCOL.MSG_WORLDROOM_CHANGE_MODE_ACK:
                WorldRoomMsg.SelectModeACK(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_WORLDROOM_CHANGE_MAP_ACK:
                WorldRoomMsg.SelectMapACK(msg);
                break;
                //设置玩法
            case (int)MESSAGE_PROTOCOL.MSG_WORLD_SWITCH_REVERTMODE_ACK:
                // The world revert-mode reply and broadcast reuse RoomMessage's change and into
                // revert-mode handlers, the same two used for the ordinary room start replies, so
                // those handlers receive both room kinds.
                RoomMessage.RM_CHANGE_REVERTMODE_ACK(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_WORLD_SWITCH_REVERTMODE_BRD:
                RoomMessage.RM_INTO_REVERTMODE_ACK(msg);
                break;
            // The world room ban reply reuses RoomMessage.RM_BAN_ACK.
            case (int)MESSAGE_PROTOCOL.MSG_WORLDROOM_BAN_ACK:
                RoomMessage.RM_BAN_ACK(msg);
                break;
			     // Password updates for world rooms go to WorldRoomMsg.RePasswordACK.
			     case (int)MESSAGE_PROTOCOL.MSG_WORLDROOM_UPDATE_PASS_ACK:
                WorldRoomMsg.RePasswordACK(msg);
                break;
            // The user detail, time sync, time sync request and position sync replies go to
            // InterActiveCommunityMsg.
            case (int)MESSAGE_PROTOCOL.MSG_NEW_SCENE_USER_DETAIL_ACK:
                InterActiveCommunityMsg.OnNewSceneUserDetailAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_NEW_SCENE_SYNC_TIME_ACK:
                InterActiveCommunityMsg.OnNewSceneSyncTimeAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_NEW_SCENE_SYNC_TIME_REQ_ACK:
                InterActiveCommunityMsg.OnNewSceneSyncTimeReqAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_NEW_SCENE_SYNC_POS_ACK:
                InterActiveCommunityMsg.OnNewSceneSyncPosAck(msg);
                break;
            // The object appear and disappear notifications go to InterActiveCommunityMsg. So does
            // the item refresh notification, whose enum member starts with DF_ rather than MSG_.
            case (int)MESSAGE_PROTOCOL.MSG_NEW_OBJECT_APPEAR_NTF:
                InterActiveCommunityMsg.onObjectAppearNtf(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_NEW_OBJECT_DISAPPEAR_NTF:
                InterActiveCommunityMsg.onObjectDisappearNtf(msg);
                break;
            case (int)MESSAGE_PROTOCOL.DF_ITEM_REFRESH_NTF:
                InterActiveCommunityMsg.OnObjectAttrUpdateNtf(msg);
                break;
            // The pick-box start reply, start notification and end reply each have their own
            // InterActiveCommunityMsg method.
            case (int)MESSAGE_PROTOCOL.MSG_PICKBOX_START_ACK:
                InterActiveCommunityMsg.onPickBoxStartAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_NEW_PICKBOX_START_NTF:
                InterActiveCommunityMsg.onPickBoxStartNtf(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_NEW_PICKBOX_END_ACK:
                InterActiveCommunityMsg.onPickBoxEndAck(msg);
                break;
            // The scene quit reply, quit notification and position notification go to
            // InterActiveCommunityMsg.
            case (int)MESSAGE_PROTOCOL.MSG_NEW_SCENE_QUIT_ACK:
                InterActiveCommunityMsg.OnNewSceneQutAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_NEW_SCENE_QUIT_NTF:
                InterActiveCommunityMsg.OnNewSceneQutNTF(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_NEW_SCENE_POS_NTF:
                InterActiveCommunityMsg.OnPlayerPosAck(msg);
                break;


            // The task list, accept, reward, info and ride change replies in the new scene go to
            // InterActiveTaskMsg, not InterActiveCommunityMsg.
            case (int)MESSAGE_PROTOCOL.MSG_NEW_SCENE_TASK_LIST_ACK:
                InterActiveTaskMsg.OnNewSceneGetTaskListAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_NEW_SCENE_ACCEPT_TASK_ACK:
                InterActiveTaskMsg.OnNewSceneAcceptTaskAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_NEW_SCENE_GET_TASK_REWARD_ACK:
                InterActiveTaskMsg.OnNewSceneGetTaskRewardAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_NEW_SCENE_GET_INFO_ACK:
                InterActiveTaskMsg.OnNewSceneGetTaskInfoAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_NEW_SCENE_CHANGE_RIDE_ACK:
                InterActiveTaskMsg.OnNewSceneChangeRideAck(msg);
                break;

            // Prop actions and their clearing each arrive as a reply and a notification, with
            // separate PlayerInteractionMessage methods. The invite, invite notification and
            // accept cases follow, and invite cancel is placed further down.
            case (int)MESSAGE_PROTOCOL.MSG_NEW_SCENE_GETPROP_ACTION_ACK:
                PlayerInteractionMessage.OnPropActionAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_NEW_SCENE_PROP_ACTION_NTF:
                PlayerInteractionMessage.OnPropActionNTF(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_NEW_SCENE_CLEAR_PROP_ACTION_ACK:
                PlayerInteractionMessage.OnPropActionStatusClearAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_NEW_SCENE_CLEAR_PROP_ACTION_NTF:
                PlayerInteractionMessage.OnPropActionStatusClearNTF(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_PLAYER_INTERACTION_INVITE_ACK:
                PlayerInteractionMessage.OnInviteACK(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_PLAYER_INTERACTION_INVITE_NTF:
                PlayerInteractionMessage.OnInviteNTF(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_PLAYER_INTERACTION_ACCEPT_INVITE_ACK:
                PlayerInteractionMessage.OnAccecptInviteACK(msg);
                break;
            // The scene chat broadcast goes to ChatManager.instance.OnNewSceneChatBroAck.
            case (int)MESSAGE_PROTOCOL.MSG_SCENE_CHAT_BRD:
                ChatManager.instance.OnNewSceneChatBroAck(msg);
                break;
            // This is the only upload call that passes true; the room and super room uploads pass
            // false.
            case (int)MESSAGE_PROTOCOL.MSG_NEW_SCENE_CHAT_UPLOAD_ACK:
                ChatManager.instance.OnRMTalkUploadAck(msg, true);
                break;
            // The facility, NPC, toy use, toy action, hide, colour change, player sync and
            // ban-leave protocols go to InterActiveCommunityMsg, with separate methods for replies
            // and notifications.
            case (int)MESSAGE_PROTOCOL.MSG_NEW_SCENE_FACILITIES_OPERATE_ACK:
                InterActiveCommunityMsg.OnFacilitiesOperateAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_NEW_SCENE_NPC_OPERATE_ACK:
                InterActiveCommunityMsg.OnNewSceneNPCOperAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_NEW_SCENE_TOY_USING_ACK:
                InterActiveCommunityMsg.OnToyUsingAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_NEW_SCENE_TOY_USING_NTF:
                InterActiveCommunityMsg.OnToyUsingNtf(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_NEW_SCENE_TOY_ACTION_ACK:
                InterActiveCommunityMsg.OnToyActionAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_NEW_SCENE_TOY_ACTION_NTF:
                InterActiveCommunityMsg.OnToyActionNtf(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_NEW_SCENE_HIDE_START_NTF:
                InterActiveCommunityMsg.OnPlayerHideStartNtf(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_NEW_SCENE_HIDE_END_NTF:
                InterActiveCommunityMsg.OnPlayerHideEndNtf(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_NEW_SCENE_TOY_CHANGE_COLOR_NTF:
                InterActiveCommunityMsg.OnToyChangeColorNtf(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_NEW_SCENE_SYNC_PLAYER_ACK:
                InterActiveCommunityMsg.OnPlayersStateAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_NEW_SCENE_BANLEAVE_NTF:
                InterActiveCommunityMsg.OnBanLeaveNtf(msg);
                break;
            // The invite cancel reply goes to PlayerInteractionMessage, the same class as the
            // invite cases above.
            case (int) MESSAGE_PROTOCOL.MSG_PLAYER_INTERACTION_INVITE_CANCEL_ACK:
                PlayerInteractionMessage.OnInviteCancelAck(msg);
                break;

            // The world room full info, slot control, state change, owner change and team change
            // replies go to WorldRoomMsg. The flying status, clear status and completion
            // notifications between them go to InterActiveCommunityMsg.
            case (int)MESSAGE_PROTOCOL.MSG_WORLDROOM_ALLINFO_ACK:
                WorldRoomMsg.onAllInfoAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_NEW_SCENE_FLYING_STATUS_NTF:
                InterActiveCommunityMsg.OnFlyStatusNTF(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_NEW_SCENE_CLEAR_STATUS_NTF:
                InterActiveCommunityMsg.OnClearStatus(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_NEW_SCENE_COMPLETE_NTF:
                InterActiveCommunityMsg.OnNewPlayerCompleteNtf(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_WORLDROOM_ONSLOTCTRL_ACK:
                WorldRoomMsg.OnSlotCtrlAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_WORLDROOM_CHANGESTATE_ACK:
                WorldRoomMsg.OnChangeStateAck(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_WORLDROOM_CHANGEOWNER_ACK:
                WorldRoomMsg.OnRmChangeMasterAck(msg);
                break;
            // The world ready-switch reply reuses RoomMessage.GX_READY_ACK, which it shares with
            // the ordinary room ready reply.
            case (int)MESSAGE_PROTOCOL.MSG_WORLD_SWITCH_READY_ACK:
                RoomMessage.GX_READY_ACK(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_WORLDROOM_CHANGETEAM_ACK:
                WorldRoomMsg.OnChangeTeamACK(msg);
                break;

                #endregion


            // The two flight licence replies are the last BackPackMessage cases.
            case (int)MESSAGE_PROTOCOL.MSG_FLIGHT_GET_ALL_LICENSE_ACK:
                BackPackMessage.FLIGHT_LICENSE_GET_ALL_ACK(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_FLIGHT_UPGRADE_LICENSE_ACK:
                BackPackMessage.FLIGHT_LICENSE_UPGRADE_ACK(msg);
                break;
            // The shop compose reply goes to ShopMessage.OnComposeAck, separate from the
            // ComposeMessage handlers for compose tasks.
            case (int)MESSAGE_PROTOCOL.MSG_HOI_SHOP_COMPOSE_ACK:
                ShopMessage.OnComposeAck(msg);
                break;
            // The three MRRTH protocols go to PayMessage; the one ending in AB rather than ACK is
            // handled by REFRESH_MONTH_CARD_ACK.
            case (int)MESSAGE_PROTOCOL.MSG_MRRTH_GET_INFO_ACK:
                PayMessage.GET_MONTH_CARD_INFO_ACK(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_MRRTH_GET_REWARD_ACK:
                PayMessage.GET_MONTH_CARD_PRIZE_ACK(msg);
                break;
            case (int)MESSAGE_PROTOCOL.MSG_MRRTH_GET_ACTIVITY_INFO_AB:
                PayMessage.REFRESH_MONTH_CARD_ACK(msg);
                break;
        }
    }
}

/// <summary>
/// Declares the client's shared enumerations and a few delegate types. These cover prop categories,
/// screen states, shop, room, slot and social kinds, and ranking kinds, plus per-subsystem tables
/// of request, acknowledge and notify codes. Only each member's integer value matters. Where no
/// value is written, a member takes the previous value plus one, and the first member takes zero.
/// So inserting, removing or reordering members renumbers every later member of that enum, while
/// written values pin a member and may leave gaps. Several enums end with _Last, Last, Count or End
/// markers whose value follows from the members above them.
/// </summary>
public enum PropType {
    Mount = 0,
    Ming,
}

/// <summary>
/// 道具大类和小类，先不确定
/// </summary>
public enum PropSmallType {
    /// <summary>
    /// 经验双倍卡
    /// </summary>
    ExpDoubleCard = 0,

    /// <summary>
    /// 限时道具
    /// </summary>
    Activity,

    /// <summary>
    /// 暂时为点卡,实际为没有使用的道具
    /// </summary>
    UnUse,

    /// <summary>
    /// 鲜花
    /// </summary>
    Flower = 4,
    /// <summary>
    /// 礼包，随机获得一定道具 
    /// </summary>
    GiftPackage,
    /// <summary>
    /// 换装道具，例如更名体，更名券等
    /// </summary>
    ChangeProp,
    /// <summary>
    /// 1
    /// </summary>
    OneUnitVoucher,

    /// <summary>
    /// 10
    /// </summary>
    HunUnitVoucher,

    /// <summary>
    /// 更名卡
    /// </summary>
    RenameCard,
    /// <summary>
    /// 广告牌
    /// </summary>
    BannerCard,
    /// <summary>
    /// 双人经验卡 
    /// </summary>
    CoupleDoubleCard,
    /// <summary>
    /// 礼物卡 
    /// </summary>
    GiftProp,
    /// <summary>
    /// VoteTickets takes 13, one past GiftProp at 12; Flower is pinned at 4, so 3 has no member.
    /// The next member is pinned at 19, so 14 to 18 have no member either.
    /// </summary>
    VoteTickets,
	/// <summary>
	/// 坐骑合成材料
	/// </summary>
	RideMat = 19,
	/// <summary>
	/// 坐骑合成道具
	/// </summary>
	RideComposite,
	/// <summary>
	/// 将坐骑合成到星星的锤子
	/// </summary>
	StarCompositeHammer,
	/// <summary>
	/// 互动动作卡
	/// </summary>
	InterActiveActionCard,
	/// <summary>
	/// 互动玩具
	/// </summary>
	InterActiveToy,
	/// <summary>
	/// 世界之窗-筹码
	/// </summary>
	FlyChip,
    /// <summary>
    /// _Last follows FlyChip at 24, so it is 25. With 3 and 14 to 18 skipped, that is one past the
    /// highest value, not the member count of 19, so a loop from 0 to _Last meets values no member
    /// names.
    /// </summary>
    _Last
}
public enum ProductType
{
        All = 0,
        NotForSale = 1,
        Discount = 2,
}
//筹码
public enum ChessType { Black = 0, White, RedHeart, BassBlue, None };
/// <summary>
/// Every state from 0 to 50 has a written value, so reordering these lines does not renumber them;
/// only the two trailing members are implicit.
/// </summary>
public enum State
{
	StateUpdate = 0,  //正在装载
    StateLogin = 1, //正在登陆
    StateShop = 2, //进入商店
    StateRoom = 3, //进入房间状态
    StateLobbySel = 4, //大厅选择界面  
    StateTeach = 5, //试蛊教程界面
    StateCommunityHall = 6, //社区大厅界面
    StatePlayer = 7,//玩家信息界面
    StateLobby = 8,//进入大厅 
    StateSelSong = 9, //选择曲目界面

    StateGame = 10, // 游戏状态
    StateRank = 11, //排行榜界面
    StateGarden = 12, //园区界面
    StateMarry = 13, //结婚界面
    StateNewPlayer = 14, //界面新手场景
    NewDancer = 15, //跳舞的新手场景

    StateFamily = 16, //家族状态 
    StateTalent = 17, //天赋状态

    StateRift = 18, //裂缝
    StateRiftGame = 19, //裂缝游戏

    StateCompose = 20, //合成日志

    StateAchievement = 21, //成就系统

    StateClubGame = 22, //俱乐部游戏场景

    StateBadgeSystem = 23, //章节系统

    StateBaby = 24, //宝宝产房
    StateBabyShop = 25, //宝宝购物城
    StateBabyTree = 26, //许愿树

    StateCasino = 27, //骰子

    StateLadder = 28, //天梯界面

    StateBattleGame = 29, //联机对战游戏 BattleGame

    StateWedding = 30,    //新婚状态

    StateLadderPanel = 31, //梯子界面

    StateLadderGame = 32,   //Ladder游戏场景

    StateRiftShop=33,         //裂缝商店界面

    StateShopEntry=34,        //豪华商店入口
    StateDisneyShop=35,       //迪士尼商店
    StateSuperGroup=36,       //超级战队
    StateRankEntry=37,       //排行入口
    StateStarRank=38,        //蛊星榜
    StateLadderShop=39,      //天梯商店
    StateHouseFavouriteEntry=40,//家园情人榜入口
    StateHouseFavouriteRank=41, //家园信件反馈界面
    StateNewPlayerNew=42,       //新的新手场景
    StateGuideGame=43,          //新手场景玩棒棒糖游戏界面

    StateFriendsBlog = 44,   //好友动态界面

    StateSuperTeamShow = 45,   // 超级战队演出界面

    StateScoreGame = 46,  // 积分系统游戏场景

    StateMahjong = 47,//麻将游戏界面

    StateMahjongLobby = 48,
    StateInterActiveCommunity = 49,

	/// <summary>
	/// 世界之窗
	/// </summary>
	StateWorldRoom = 50,

	/// <summary>
	/// _Last follows StateWorldRoom at 50, so it is 51, which equals the number of states because 0
	/// to 50 has no gaps. A new state written as 51 above this line moves _Last to 52 and keeps
	/// that equality.
	/// </summary>
	_Last,
    /// <summary>
    /// StateInvalid takes 52, one past _Last, outside the range of real states. default(State) is
    /// still 0, StateUpdate, not this member.
    /// </summary>
    StateInvalid //无效状态 暂时定到这（初始状态）
}
public enum SAV_FILE
{ //用PlayPrefs FOR UnitySave

    TRIGER_CLUB_DANCE = 0,//test   
    CHOOSE_REVERT_FIFFICULTE,
}

/// <summary>
/// 社区ScrollView类型
/// </summary>
public enum SocialType
{
    /// <summary>
    /// Numbering starts at 1: All is 1, Family is 8 and Count is 9. So Count is one more than the
    /// eight kinds, and default(SocialType), which is 0, names no member.
    /// </summary>
    All = 1,            //所有
    Male,               //男
    Female,             //女
    FriendAndAttention, //互相关注
    Attention,          //关注
    Fans,               //粉丝
    Recommend,          //推荐
    Family,             //家族
    Count,
}

public enum SocialChatType
{
    Message,            //消息
    Friends,            //好友对话
    GS,                 //家园联系人对话
}

public enum SocialSetting
{
    Flower,             //收花
    Gift,               //收礼物
    Attention,          //关注&被关注
    Private,            //私密空间
    GS,                 //家园
}

public enum PlayerMenuState
{
    AddFriend,          //添加好友按钮
    DeleteFriend,       //删除好友按钮
}

/// <summary>
/// The values line up with ReportType: HeadPhoto is 0, SuperTeamFlag 1 and FriendsBlog 2 in both. A
/// numeric cast between the two keeps the name only while both orders stay the same.
/// </summary>
public enum DynamicType
{
    HeadPhoto,          //换头像
    SuperTeamFlag,      //创建旗帜
    FriendsBlog,        //好友动态对话界面
}

public enum ReportType
{
    HeadPhoto,          //社交个人头像
    SuperTeamFlag,      //超级战队旗帜
    FriendsBlog,        //好友动态
}

//发送动态时的状态设置
public enum SendDynamicAuth
{
	Public,		//公开
	Friends,	//好友
	Self,		//自己
}

public enum StageLockState
{
    UnLock,     //阶段已解锁
    Lock,       //阶段未解锁
}

public enum StageBtnStage
{
    None = 0,   //无阶段
    Explore,    //探索奖励
    Speed,      //舞速奖励
    Reward,     //阶段奖励
}


/// <summary>
/// Every code is implicit and comes in a REQ/ACK pair from 0, with no unpaired member. So each REQ
/// is even and its ACK is one more: RK_CONSUME_REQ is 12, WEEK_RK_LV_REQ is 14 and
/// RK_WEEK_NEWRANK_INFO_ACK is 41.
/// </summary>
public enum RK_BASE : int
{
    RK_LV_RANK_REQ = 0,     //等极榜
    RK_LV_RANK_ACK,
    RK_ACHIEVE_REQ,     //成就榜
    RK_ACHIEVE_ACK,
    RK_FLOWER_CHARM_REQ,//魅力值达人
    RK_FLOWER_CHARM_ACK,
    RK_SONGSTAR_REQ,//舞力星球
    RK_SONGSTAR_ACK,
    RK_GET_PRIZE_REQ,//领奖品
    RK_GET_PRIZE_ACK,
    RK_COUPLE_VALUE_REQ,        //64情人榜
    RK_COUPLE_VALUE_ACK,

    RK_CONSUME_REQ,        //消费排行榜
    RK_CONSUME_ACK,

    WEEK_RK_LV_REQ,             //周等极榜
    WEEK_RK_LV_ACK,
    WEEK_RK_CHARM_REQ,          //周魅力榜
    WEEK_RK_CHARM_ACK,
    WEEK_RK_COUPLE_REQ,         //周情人榜
    WEEK_RK_COUPLE_ACK,
    WEEK_RK_CONSUME_REQ,        //周消费榜
    WEEK_RK_CONSUME_ACK,
    WEEK_RK_FAMILY_REQ,         //周家族榜
    WEEK_RK_FAMILY_ACK,
    LAST_WEEK_RK_REQ,           //上周周榜冠军查询
    LAST_WEEK_RK_ACK,

    RK_STARFASHION_REQ,         //星星时装排行榜
    RK_STARFASHION_ACK,

    RK_MERRY_BLESS_REQ,        //64祝福排行榜
    RK_MERRY_BLESS_ACK,

    RK_WEEK_MERRY_BLESS_REQ,        //周祝福排行榜
    RK_WEEK_MERRY_BLESS_ACK,
    RK_ALL_FIRST_RANK_REQ,          //所有上榜Top1
    RK_ALL_FIRST_RANK_ACK,
    RK_LABA_REQ,                //大喇叭总榜
    RK_LABA_ACK,
    RK_WEEK_LABA_REQ,           //大喇叭周榜
    RK_WEEK_LABA_ACK,
    RK_NEWRANK_INFO_REQ,        //新排行榜协议
    RK_NEWRANK_INFO_ACK,
    RK_WEEK_NEWRANK_INFO_REQ,        //新排行榜周榜协议
    RK_WEEK_NEWRANK_INFO_ACK,
}

public enum RANKKIND
{
    CONSUME,                //消费 
    SKILL,                  //舞技
    COUPLE,                 //情侣
    WEDDING,                //结婚
    CHARM,                  //魅力
    FAMILY,                 //家族
}


public enum Relation 
{
    None = 0 ,    //无关系
    Attention = 1,//关注  
    Fans = 2,     //粉丝  
    Friend = 3,   //朋友  
}
/// <summary>
/// The pairs run 0 to 5 implicitly. The written values 6 to 9 equal what implicit numbering would
/// give, so they pin those members without changing them.
/// </summary>
public enum SEND_PRESENT_BASE
{
    SEND_PRESENT_BASEINFO_REQ = 0, //赠送基本信息
    SEND_PRESENT_BASEINFO_ACK,
    SEND_PRESENT_COUNTLIST_REQ,    //赠送人数榜
    SEND_PRESENT_COUNTLIST_ACK,
    SEND_PRESENT_REQ,              //赠送动作
    SEND_PRESENT_ACK,    
    /// <summary>
    /// This broadcast has no partner, so the pairs after it start on odd numbers:
    /// SEND_PRESENT_TV_TOKEN_REQ is 7 and its ACK is 8.
    /// </summary>
    SEND_PRESENT_BROADCAST = 6,          //赠送动作广播
    SEND_PRESENT_TV_TOKEN_REQ = 7,                //风车赠送扣费
    SEND_PRESENT_TV_TOKEN_ACK = 8,

    /// <summary>
    /// From 9 the codes come in threes: REQ 9, ACK 10 and OK 11, then TVGIFT_CONSUME_REQ 12, ACK 13
    /// and OK 14.
    /// </summary>
    TVGIFT_GAIN_ORDER_REQ=9,        //风车赠送 联网---客户端向服务器申请生成订单：发包
    TVGIFT_GAIN_ORDER_ACK,
	TVGIFT_GAIN_ORDER_OK,

    TVGIFT_CONSUME_REQ,             //风车赠送，支付完成，客户端向服务器报告支付结果：发包
    TVGIFT_CONSUME_ACK,
    TVGIFT_CONSUME_OK,
}
public enum SceneId
{
    ChineseScn = 0,//古园
    NewFieldScn = 1,//情蛊林
    BearScn = 2,// 熊
    ChristmasScn = 3,// 圣诞节
    BeautyScn = 4,//苏蛊灭海

    /// <summary>
    /// _Last is written, not implicit, and equals the five scenes 0 to 4. A scene added above it
    /// does not move it, so it has to be raised by hand to stay one past the last scene.
    /// </summary>
    _Last = 5
}
/// <summary>
/// The values run from Normal at 0 to Compose at 18 with no gaps, so Last is 19, the number of shop
/// types.
/// </summary>
public enum ShopType
{//商店类型
    Normal = 0,//普通类型商店
    Vip,//VIP商店
    Rift,//裂缝商店
    Marry,//商店
    Disney,//迪士尼商店
    Ladder,//天梯商店
    ChangeModel,//换肤商店
    DressUp,//装扮商店
    Gift,//礼品商店
    SuperTeam,//超级战队商店
    SuperTeamGift,//超级战队礼品店
	BlackMarket,//黑市商店
    Kitty,//对战服装商店
    FriendsDressUp,//好友动态装扮
    FriendsGift,//好友动态会员商店
    MahJong,//麻将商店
    Interaction,//互动商店

    NiuDan,//扭蛋商店

    Compose,//合成商店

    Last,
}
public enum ChatMsgType
{
    None = 0,//仅有文本信息
    OneShareEvent,//单个分享事件,隐私空间转发（开花，送礼，送家具，家园保存，超级战队礼物，留言留影，头像更换）
}

public enum BreadCastType
{
    /// <summary>
    /// 什么都不做
    /// </summary>
    None,
    /// <summary>
    /// 对当前广播
    /// </summary>
    Local,
    /// <summary>
    /// 对游戏全局广播
    /// </summary>
    Global,
    /// <summary>
    /// 对游戏中某一个局部进行广播
    /// </summary>
    Scene
}

/// <summary>
/// The only member is pinned at 200. RoleEvent, another internal enum, starts at 100, so the two
/// use separate numbers.
/// </summary>
internal enum StatisEvent
{
    DelayShow = 200,
}

/// <summary>
/// Follower的追随状态，只有跟着状态才会播放动作，没有跟着状态则原地不动播放Idle
/// </summary>
public enum SignType
{
    /// <summary>
    /// Stop is 0, so default(SignType) is Stop, not None; None is 4.
    /// </summary>
    Stop,//不跟随状态
    Walk,//跟随状态
    CanUp,//可以跳上的状态
    Fly,//飞行状态
    None,

}

/// <summary>
/// 角色运动状态:站在地上还是腾空
/// </summary>
public enum RoleGroundState
{
    Ground,
    Sky,
    Water,//扎入水里
    Jump,
}

/// <summary>
/// 角色在Logic中的标识符号
/// </summary>
public enum RoleSign
{
    /// <summary>
    /// 主角
    /// </summary>
    Master,
    /// <summary>
    /// NPC
    /// </summary>
    Npc

}

public enum ROLE_ACTION_ENUM
{
    IDLE,//陆地站立
    WALK,//陆地行走
    JUMP,//陆地蹦
    WALK_AND_IDE,//人物走同时骑物件
    SLEEP,
}

/// <summary>
/// 超级战队比赛的状态
/// </summary>
public enum SuperTeamMatchStatus : byte
{
    /// <summary>
    /// The underlying type is byte, so values must fit in 0 to 255. All ten are written, 0 to 9,
    /// and default is None.
    /// </summary>
    None = 0,//init
    Init = 1,//未报名及战队未创建
    SignUp = 2,//报名时间
    DressUpStart = 3,//装扮时间开始，未装扮
    DressUp = 4,//可装扮
    READY = 5,//准备
    Matching = 6,//比赛中
    HELP = 7,
    Reward = 8,//发奖
    MatchEnd = 9,//战队比赛已结束
}
/// <summary>
/// It shares names with SuperTeamMotionType but not values: Walk is 2 here and 0 there, and Display
/// is 3 here and 2 there. A cast maps this Walk to Display in that enum.
/// </summary>
public enum SuperTeamShopType
{
    None = 0,//default
    Scene = 1,//大关试装
    Walk = 2,//走秀
    Display = 3,//展示
    Show = 4,//表演
    End = 5,
}
/// <summary>
/// 走秀的动画
/// </summary>
public enum SuperTeamMotionType
{
    Walk = 0,//走路
    WalkPlay = 1,//表演中的走路
    Display = 2,//展示中的动作
    Show = 3,//比赛表演中的动作
    CurtainCall = 4,//谢幕
    Camera = 5,//比赛表演中的相机动作
}
public enum SuperTeamShowTutorial
{
    WaitSignUp = 0,//等待报名（未报名的提示）
    Filtrate = 1,//筛选（超级战队筛选战队）
    MemberDressUp = 2,//队员装扮（超级战队队长该队员可装扮）
    MasterDressUp = 3,//队长装扮（超级战队队长所属装扮）
    MasterDressUpMember = 4,//队长装扮队员（此队员装扮状态）
    End = 5, //无引导
}
/// <summary>
/// 家园开花 送鲜花
/// </summary>
public enum PraiseBtnType
{
    /// <summary>
    /// These are positions, not amounts: casting Cnt100 to int gives 2, not 100.
    /// </summary>
    Cnt1,
    Cnt10,
    Cnt100,
}
/// <summary>
/// The values 0 to 3 match CANCEL, ISREADY, MASTER and LOOKON in ROOM_USERDETAIL_TYPE one for one,
/// so a numeric cast lines up only while both keep this order.
/// </summary>
public enum RoomUserState
{
	IsCancel = 0,//离开
	IsReady,//已经在等待服务器启动；		
	IsMaster,//是该房间房主
	IsLookOn,//观众
}
public enum ROOM_TYPE//房间类型
{
	/// <summary>
	/// UNKNOW is -1, so default(ROOM_TYPE) is GENERAL at 0; WEDDING, VIP and SUPERGROUP are 1, 2
	/// and 3.
	/// </summary>
	UNKNOW = -1,
	GENERAL = 0, //普通房间类型
	WEDDING, //行兄房间
	VIP,     //vip房间
	SUPERGROUP
}
public enum ROOM_STATE
{
	ROOM_EMPTY = 0,
	ROOM_WATING,
	ROOM_PLAYING,
}
public enum RoomEnterType
{
	Create = 0,
	Enter,
	Fast,
}
/// <summary>
/// The names overlap SLOT_STATE with other numbers. SLOT_CLOSE is 1 here and 2 there, and SLOT_OPEN
/// is 2 here and 0 there, so a value read as the other enum names a different member.
/// </summary>
public enum SLOT_EVENT
{
	SLOT_BAN = 0,
	SLOT_CLOSE,
	SLOT_OPEN,
}
public enum SLOT_STATE
{
	SLOT_OPEN = 0,
	SLOT_USER,
	SLOT_CLOSE,
	SLOT_ERROR,
}
/// <summary>
/// 结束卡顿显示的界面
/// </summary>
public enum JankOver
{
    /// <summary>
    /// MemberNum_JoyChorus is 3 here but 5 in JankSign, so the same name does not mean the same
    /// number in the two enums.
    /// </summary>
    User_Login,         //玩家登陆情况
    User_Compose,       //玩家合唱情况
    User_StarRank,      //玩家跳蛊星榜歌曲成绩
    MemberNum_JoyChorus,//蛊歌会歌曲排名人数
    
}
/// <summary>
/// 卡顿标志
/// </summary>
public enum JankSign
{
    Login_Success,//登陆成功
    Login_Timeout,//登陆超时

    Compose_Success,//合唱成功
    Compose_Timeout,//合唱超时

    Get_Score,     //蛊力榜
    MemberNum_JoyChorus,//玩歌蛊星榜，歌曲排名
}
public enum AvatarTempAttr//作用为修改轮盘严重不一致的bug增加的影子attr
{
    /// <summary>
    /// Both values are written and far from zero, so default(AvatarTempAttr), which is 0, names no
    /// member.
    /// </summary>
    HANDgrip = 100001,
    WINGflap = 200002,

}

public enum SelectMode
{
    Add = 0,
    Remove,
}

public enum SelectReqMode
{
    None = 0,
    Scene,
    CurtainCall,
}
/// <summary>
/// NONE takes 0, so Count is 4, one more than the three named kinds after it.
/// </summary>
public enum PaiType
{
    NONE = 0,
    Wang,//王
    Tiao,//条
    Tong,//筒
    Count,//数量
}

public enum PartType
{
    Bone = 0,
    Appendent,
    Other,
}

public enum PayState
{
    /// <summary>
    /// FirstPay is 0, so default(PayState) is FirstPay, not None, which is 3. SortPrice and
    /// PlayerInfoMainType also put None last, at 2.
    /// </summary>
    FirstPay = 0,
    Prople,
    Reward,
    None,
}

public enum PlayerInfoMainType
{
    Energy = 0,
    CasualMoney,
    None,
}

public enum PlayerPart
{
    Hair = 0,
    Face,
    Coat,
    Pants,
    Shoes,
    RightHand,
    Wing,
    Tail,
    Pack,
    Pate,
    Shoulder,
    Leg,
    Glasses,
    Horse,
    Mouth,
    Mark,
    HandBand,
    FootHalo,
    Necklace,
    Item,
    Rider,
    Back,
    ChangeAll,
    RightRing,
    LeftHand,
    LeftHandMoving,
    RightHandMoving,
    LeftRing,
    Girdle,
    Hand,
    /// <summary>
    /// Hair at 0 through Hand at 29 has no gaps, so _Last is 30, the number of parts. A part
    /// inserted above renumbers every part after it and raises _Last.
    /// </summary>
    _Last
}

public enum SONG_TYPE
{
    NONE = 0,
    ALL,
    NEW,
    EASY,
    DIFF,
}

public enum SendBehavior
{
    Constant = 0,
    RecordThenSend,
}

public enum ServerState
{
    free = 0,
    busy,
    hot,
    repair,
}

public enum ShowStatus
{
    Playing = 0,
    Awards,
}

public enum SortPrice
{
    ExpensiveFirst = 0,
    CheapFirst,
    None,
}

public enum SpeakerMode
{
    Local = 0,
    Remote,
}


#region 亲密度瑞云功能枚举

public enum ROOM_USERDETAIL_TYPE
{
	CANCEL = 0,
	ISREADY,
	MASTER,
	LOOKON
}


/// <summary>
/// The params array lets a caller pass any number of extra arguments after the object. Passing none
/// gives an empty objs, and passing null explicitly gives a null array.
/// </summary>
public delegate void OnWidgetStart(UnityEngine.GameObject obj, params System.Object[] objs);

/// <summary>
/// window usage
/// </summary>
public delegate object DelegateRTeleportStart();

public delegate void DelegatePlayerInfoWindowKiss();

public delegate void AfterWinModelWindowShowCallback();

#endregion

// 是否连接到服务器,不是root服务器，是房间服务器
public delegate bool DelegateIsRoomIP(string _log = null);

#region socket码表
/// <summary>
/// The REQ/ACK pairs run implicitly from 0. For example, SEVEN_DAY_SIGN_REQ is 8,
/// OTHER_SET_HEAD_REQ is 32, PAY_INFO_REQ is 64 and NICKNAME_CHANGE_ACK is 81.
/// </summary>
public enum OTHER_BASE
{
	OTHER_PAYPRIZE_INFO_REQ = 0,	//九宫格
	OTHER_PAYPRIZE_INFO_ACK,

	OTHER_YKINFO_REQ,	//游客身份
	OTHER_YKINFO_ACK,

	OTHER_YK_GETMB_REQ,	//游客蛊币
	OTHER_YK_GETMB_ACK,

    SEVEN_DAY_GET_INFO_REQ,  //连续七日签到信息
    SEVEN_DAY_GET_INFO_ACK,
    SEVEN_DAY_SIGN_REQ,   //签到
    SEVEN_DAY_SIGN_ACK,
    SEVEN_DAY_ADD_SIGN_REQ,   //领取补签机会
    SEVEN_DAY_ADD_SIGN_ACK,
    SEVEN_DAY_GET_REWARD_REQ,
    SEVEN_DAY_GET_REWARD_ACK,

    XG_USER_SET_CITY_REQ,  //设置个性化
    XG_USER_SET_CITY_ACK,
    XG_USER_SET_SIGN_REQ,
    XG_USER_SET_SIGN_ACK,
    XG_USER_SET_AGE_REQ,
    XG_USER_SET_AGE_ACK,
    XG_USER_SET_ZODIAC_REQ,
    XG_USER_SET_ZODIAC_ACK,

    XG_FRIEND_APPLY_LIST_REQ,//请求好友申请列表
    XG_FRIEND_APPLY_LIST_ACK,
    XG_FRIEND_APPLY_REFUSE_REQ,//拒绝某一个用户的好友申请
    XG_FRIEND_APPLY_REFUSE_ACK,
    XG_FRIEND_APPLY_ALL_DEL_REQ,//清空好友申请列表
    XG_FRIEND_APPLY_ALL_DEL_ACK,

    MONTH_GIFT_GET_INGO_REQ,        //获取月豪华礼包信息
    MONTH_GIFT_GET_INGO_ACK,
    MONTH_GIFT_GET_REWARD_REQ,      //领取月豪华礼包物品
    MONTH_GIFT_GET_REWARD_ACK,

    OTHER_SET_HEAD_REQ,//设置游戏头像
    OTHER_SET_HEAD_ACK,

    OTHER_GET_HEAD_REQ,//获取好友头像列表
    OTHER_GET_HEAD_ACK,


    COMPOSE_REWARD_GET_INFO_REQ,//查询奖励信息
    COMPOSE_REWARD_GET_INFO_ACK,

    COMPOSE_GET_REWARD_REQ,//领取蛊币
    COMPOSE_GET_REWARD_ACK,

    COMPOSE_REFRESH_REWARD_REQ,//刷新任务
    COMPOSE_REFRESH_REWARD_ACK,

    COMPOSE_COMPLETE_TASK_REQ,//完成一个任务
    COMPOSE_COMPLETE_TASK_ACK,

    RECOMMEND_FRIEND_LIST_REQ,//新手推荐好友界面
    RECOMMEND_FRIEND_LIST_ACK,

	TEASE_REQ,//调戏
	TEASE_ACK,

	VOICE_SIGN_REQ,
	VOICE_SIGN_ACK,

	ADD_PHOTO_REQ,
	ADD_PHOTO_ACK,

	LBS_REQ,//上传地理位置
	LBS_ACK,

	PUSH_INFO_DETAIL_REQ,//获取消息的详细描述
	PUSH_INFO_DETAIL_ACK,

	DELETE_PHOTO_REQ,
	DELETE_PHOTO_ACK,
    //获取社交个人信息
    USER_SOCIAL_INFO_REQ,
    USER_SOCIAL_INFO_ACK,
    //社交头像上传
    UPDATE_SOCIAL_PHOTO_REQ,
    UPDATE_SOCIAL_PHOTO_ACK,
    //上传图片完成请求
    UPLOAD_PHOTO_FINISH_REQ,
    UPLOAD_PHOTO_FINISH_ACK,
	PAY_INFO_REQ,           //游戏支付请求
    PAY_INFO_ACK,
    PAY_BEFORE_REQ,
    PAY_BEFORE_ACK,
    COMPOSE_COMPLETE_ALL_TASK_REQ,//一键完成所有任务
    COMPOSE_COMPLETE_ALL_TASK_ACK,
	IN_TOP_FAMILY_REQ,
    IN_TOP_FAMILY_ACK,
  	ENTER_SHOP_LOG_REQ, // 进入商店
    ENTER_SHOP_LOG_ACK, 
    OPEN_CHARGE_PAGE_REQ, // 打开购买界面
    OPEN_CHARGE_PAGE_ACK,
    CLICK_CHARGE_RANGE_REQ, // 选择充值档位
    CLICK_CHARGE_RANGE_ACK,
	OPEN_ACTIVITY_DETAIL_REQ,
	OPEN_ACTIVITY_DETAIL_ACK,
	NICKNAME_CHANGE_REQ,//昵称编辑请求
	NICKNAME_CHANGE_ACK,//昵称编辑返回
	/// <summary>
	/// This request has no partner and takes 82, and 83 has no member because the next line is
	/// pinned at 84. Two members inserted above would push this one onto 84, and C# compiles
	/// duplicate enum values without error.
	/// </summary>
	USER_LOCATION_UPDATE_REQ,//用户位置更新
	/// <summary>
	/// The members after it count on from 84 and end with SOCIAL_SEARCH_ACK at 102.
	/// </summary>
	GET_FRIEND_NICK_LIST_REQ = 84,//获取好友昵称列表
	HO_COUPLE_VALUE_CHANGE_ACK,//情侣值变化
	NICKNAME_CHANGE_ALREADY_REQ,//可修改昵称次数
	NICKNAME_CHANGE_ALREADY_ACK,//可修改昵称次数
	CHANGE_MODEL_REQ,		// 换肤使用
	CHANGE_MODEL_ACK,		// 换肤使用
	CHANGE_MODEL_BROADCASR_ACK, // 换肤使用 广播一次
	CHANGE_MODEL_END_BDR_NTF, // 换肤结束 广播一次

	/// <summary>
	/// This code takes 92, after unpaired codes at 85, 90 and 91, and has no partner itself. So the
	/// SOCIAL pairs below start on odd numbers, from 93/94 to 101/102.
	/// </summary>
	DANCE_STAND_ALONE_REQ,          //单人跳舞领奖励物品

	SOCIAL_GET_SEND_MESSAGE_USER_INFO_REQ,//查询聊天信息
	SOCIAL_GET_SEND_MESSAGE_USER_INFO_ACK,

	SOCIAL_GET_OFFLINE_TIME_REQ,//查询指定用户在线信息
	SOCIAL_GET_OFFLINE_TIME_ACK,

	SOCIAL_SET_AUTH_REQ,//设置自己的社交权限
	SOCIAL_SET_AUTH_ACK,
	SOCIAL_GET_AUTH_REQ,//查询指定用户的社交权限
	SOCIAL_GET_AUTH_ACK,

	SOCIAL_SEARCH_REQ,//查询社交信息
	SOCIAL_SEARCH_ACK,
}

public enum REDPACKET_BASE
{
	REDPACKET_QIANG_REQ = 0,
	REDPACKET_QIANG_ACK,
	REDPACKET_BROADCAST_ACK,
}

public enum RM_BASE
{
	RM_INTO_REQ = 0,
	RM_INTO_ACK,
	RM_INTO_BROADCAST_ACK,
	RM_OUTOF_REQ,
	RM_OUTOF_ACK,
	RM_OUTOF_BROADCAST_ACK,
	RM_INTO_BEFORE_ACK,
	RM_CHATT_REQ,
	RM_CHATT_ACK,
	RM_AVATARCHANGE_ACK,
	RM_ALLINFO_REQ,
	RM_ALLINFO_ACK,
	RM_SLOTCTRL_REQ,
	RM_SLOTCTRL_ACK,
	RM_BAN_ACK,
	RM_RMINTO_OK_REQ,
	RM_TALK_PATH_REQ,
	RM_TALK_PATH_ACK,
	RM_TALK_UPLOAD_REQ,
	RM_TALK_UPLOAD_ACK,
	RM_CHANGE_DJ_ACK,
	RM_LEVEL_UP_INFO_ACK,
	RM_CHANGE_STATE_REQ,
	RM_CHANGE_STATE_ACK,
	RM_INTO_REVERTMODE_REQ,
	RM_INTO_REVERTMODE_ACK,
	RM_CHANGE_REVERTMODE_REQ,
	RM_CHANGE_REVERTMODE_ACK,

	/// <summary>
	/// The implicit codes above end at 27, so pinning this at 53 leaves 28 to 52 without a member.
	/// The rest count on to RM_UPDATE_USER_CHARM_INFO at 78.
	/// </summary>
	RM_ONEYEAR_REWARD_REQ = 53,
	RM_ONEYEAR_REWARD_ACK,
	RM_ONEYEAR_GET_REWARD_REQ,
	RM_ONEYEAR_GET_REWARD_ACK,
	RM_TOGETHER_RIDE_REQ,
	RM_TOGETHER_RIDE_ACK,
	RM_TOGETHER_RIDE_NTF,
	RM_TOGETHER_RIDE_CANCEAL_INVITE_REQ,
	RM_TOGETHER_RIDE_CANCEAL_INVITE_ACK,
	RM_TOGETHER_RIDE_ACCEPT_REQ,
	RM_TOGETHER_RIDE_ACCEPT_ACK,
	RM_TOGETHER_RIDE_CANCEAL_REQ,
	RM_TOGETHER_RIDE_CANCEAL_ACK,
	RM_TARGET_SCORE_BRD_START_NTF,
	RM_TARGE_SCORE_REFRESH_NTF,
	RM_TARGET_SCORE_FINISH_NTF,
	RM_CHANGE_MASTER_REQ,
	RM_CHANGE_MASTER_ACK,
	RM_CHANGE_SLOT_REQ,
	RM_CHANGE_SLOT_ACK,
	RM_CHANGE_SLOT_SUCCESS_BRD,
	RM_CHANGE_SLOT_ACCEPT_REQ,
	RM_CHANGE_SLOT_ACCEPT_ACK,
	RM_CHANGE_SLOT_REQ_CANCEAL_REQ,
	RM_CHANGE_SLOT_REQ_CANCEAL_ACK,
	RM_UPDATE_USER_CHARM_INFO,
}

/// <summary>
/// Sixteen implicit codes form REQ/ACK pairs from 0 to 15, so SH_PAYBILL_REQ is 6 and
/// SH_GET_TIMER_PRODUCT_ACK is 15.
/// </summary>
public enum SH_BASE
{
	SH_BUYITEM_REQ = 0,
	SH_BUYITEM_ACK,
	SH_SENDITEM_REQ,
	SH_SENDITEM_ACK,
	SH_BILL_REQ,
	SH_BILL_ACK,
	SH_PAYBILL_REQ,
	SH_PAYBILL_ACK,
	SH_BATCHBUY_REQ,
	SH_BATCHBUY_ACK,
	SH_BUYITEM_3DAY_REQ,
	SH_BUYITEM_3DAY_ACK,
	SH_GET_STARFAHSION_REQ,
	SH_GET_STARFAHSION_ACK,
	SH_GET_TIMER_PRODUCT_REQ,
	SH_GET_TIMER_PRODUCT_ACK,
}

public enum SOCIAL_BASE
{
	SOCIAL_INFO_REQ = 0,
	SOCIAL_INFO_ACK,
	SOCIAL_UNLOAD_VOICE_REQ,
	SOCIAL_UNLOAD_VOICE_ACK,
	SOCIAL_UNLOAD_PHOTO_REQ,
	SOCIAL_UNLOAD_PHOTO_ACK,
	SOCIAL_DEL_PHOTO_REQ,
	SOCIAL_DEL_PHOTO_ACK,
	SOCIAL_TEASE_REQ,
	SOCIAL_TEASE_ACK,
}

/// <summary>
/// All values are implicit, and unpaired codes shift the parity of later pairs. The two member
/// notifications at 36 and 37 keep SG_SIGN_UP_REQ even at 38, and the list ends with
/// SG_GET_HELP_RANK_ACK at 131.
/// </summary>
public enum SUPER_GROUP_BASE
{
	SUPER_GROUP_INIT_REQ = 0,
	SUPER_GROUP_INIT_ACK,
	SUPER_GROUP_INFO_REQ,
	SUPER_GROUP_INFO_ACK,
	SUPER_GROUP_CREATE_REQ,
	SUPER_GROUP_CREATE_ACK,
	SUPER_GROUP_APPLY_REQ,
	SUPER_GROUP_APPLY_ACK,
	SUPER_GROUP_APPLY_LIST_REQ,
	SUPER_GROUP_APPLY_LIST_ACk,
	SUPER_GROUP_APPLY_OPER_REQ,
	SUPER_GROUP_APPLY_OPER_ACK,
	SUPER_GROUP_APPLY_OPER_ALL_REQ,
	SUPER_GROUP_APPLY_OPER_ALL_ACK,
	SUPER_GROUP_PRAISE_REQ,
	SUPER_GROUP_PRAISE_ACK,
	SUPER_GROUP_RANK_LIST_REQ,
	SUPER_GROUP_RANK_LIST_ACK,
	SUPER_GROUP_WEEK_RANK_LIST_REQ,
	SUPER_GROUP_WEEK_RANK_LIST_ACK,
	SUPER_GROUP_USERDETAIL_REQ,
	SUPER_GROUP_USERDETAIL_ACK,
	SUPER_GROUP_EXIST_REQ,
	SUPER_GROUP_EXIST_ACK,
	SUPER_GROUP_REMOVE_REQ,
	SUPER_GROUP_REMOVE_ACK,
	SUPER_GROUP_CHANGE_TITLE_REQ,
	SUPER_GROUP_CHANGE_TITLE_ACK,
	SUPER_GROUP_MOVE_REQ,
	SUPER_GROUP_MOVE_ACK,
	SUPER_GROUP_TRANSFER_REQ,
	SUPER_GROUP_TRANSFER_ACK,
	SUPER_GROUP_SELF_INIT_REQ,
	SUPER_GROUP_SELF_INIT_ACK,
	SUPER_GROUP_LASTWEEK_REQ,
	SUPER_GROUP_LASTWEEK_ACK,
	SUPER_GROUP_REMOVE_MEMBER_NTF,
	SUPER_GROUP_ADD_MEMBER_NTF,
	SG_SIGN_UP_REQ,
	SG_SIGN_UP_ACK,
	SG_GET_ACTION_REQ,
	SG_GET_ACTION_ACK,
	SG_MEMBER_SAVE_AVATAR_ACTION_REQ,
	SG_MEMBER_SAVE_AVATAR_ACTION_ACK,
	SG_MEMBER_DEL_AVATAR_ACTION_REQ,
	SG_MEMBER_DEL_AVATAR_ACTION_ACK,
	SG_MEMBER_GET_AVATAR_ACTION_REQ,
	SG_MEMBER_GET_AVATAR_ACTION_ACK,
	SG_MEMBER_COMIT_AVATAR_ACTION_REQ,
	SG_MEMBER_COMIT_AVATAR_ACTION_ACK,
	SG_MASTER_SELECT_AVATAR_ACTION_REQ,
	SG_MASTER_SELECT_AVATAR_ACTION_ACK,
	SG_MASTER_GET_MEMBER_AVATAR_ACTION_REQ,
	SG_MASTER_GET_MEMBER_AVATAR_ACTION_ACK,
	SG_MASTER_DEL_SLOT_AVATAR_ACTION_REQ,
	SG_MASTER_DEL_SLOT_AVATAR_ACTION_ACK,
	SG_SELECT_SCENE_FINISHACTION_REQ,
	SG_SELECT_SCENE_FINISHACTION_ACK,
	SG_DEL_SCENE_FINISHACTION_REQ,
	SG_DEL_SCENE_FINISHACTION_ACK,
	SG_SELECT_MUSIC_REQ,
	SG_SELECT_MUSIC_ACK,
	SG_DEL_MUSIC_REQ,
	SG_DEL_MUSIC_ACK,
	SG_SHARE_SCENE_FINISHACTION_REQ,
	SG_SHARE_SCENE_FINISHACTION_ACK,
	SG_COMMIT_PLAY_REQ,
	SG_COMIT_PLAY_ACK,
	SG_PLAYINFO_REQ,
	SG_PLAYINFO_ACK,
	SG_T_CUR_RANK_REQ,
	SG_T_CUR_RANK_ACK,
	SG_T_MATCH_ENTER_REQ,
	SG_T_MATCH_ENTER_ACK,
	SG_UPLOAD_GUIDON_REQ,
	SG_UPLOAD_GUIDON_ACK,
	SG_ENTER_ROOM_REQ,
	SG_ENTER_ROOM_ACK,
	SG_LEAVE_ROOM_REQ,
	SG_LEAVE_ROOM_ACK,
	SG_ROOM_LIKES_REQ,
	SG_ROOM_LIKES_ACK,
	SG_ROOM_BARRAGE_REQ,
	SG_ROOM_BARRAGE_ACK,
	SG_ROOM_SEND_GIFT_REQ,
	SG_ROOM_SEND_GIFT_ACK,
	/// <summary>
	/// This unpaired code is 86, so SG_ROOM_CHAT_REQ is 87 and later requests are odd until
	/// SG_BROADCAST_MATCH_START_ACK at 107 makes SG_GET_MATCH_STATUS_REQ an even 108.
	/// </summary>
	SG_ROOM_BORDCAST_GIFT_ACK,
	SG_ROOM_CHAT_REQ,
	SG_ROOM_CHAT_ACK,
	SG_CHAT_REQ,
	SG_CHAT_ACK,
	SG_UPLOAD_AUDIO_REQ,
	SG_UPLOAD_AUDIO_ACK,
	SG_ROOM_MARK_REQ,
	SG_ROOM_MARK_ACK,
	SG_FASHION_MANUAL_REQ,
	SG_FASHION_MANUAL_ACK,
	SG_ARCHIEVEMENT_REQ,
	SG_ARCHIEVEMENT_ACK,
	SG_FASHION_MANUAL_GET_PRIZE_REQ,
	SG_FASHION_MANUAL_GET_PRIZE_ACK,
	SG_ROOM_GET_SCORE_REQ,
	SG_ROOM_GET_SCORE_ACK,
	SG_ROOM_GRAB_SEAT_REQ,
	SG_ROOM_GRAB_SEAT_ACK,
	SG_ROOM_DISTRIBUTION_REWARD_REQ,
	SG_ROOM_DISTRIBUTION_REWARD_ACK,
	SG_BROADCAST_MATCH_START_ACK,
	SG_GET_MATCH_STATUS_REQ,
	SG_GET_MATCH_STATUS_ACK,
	SG_BROADCAST_BARRAGE_ACK,
	SG_BROADCAST_GRABSEAT_ACK,
	SG_GET_HISTORY_SCORE_REQ,
	SG_GET_HISTORY_SCORE_ACK,
	SG_ROOM_BROADCAST_SCORE_ACK,
	SG_GET_ALL_REWARDS_REQ,
	SG_GET_ALL_REWARDS_ACK,
	SG_BROADCAST_LIKES_ACK,
	SG_MATCH_TOTAL_RANK_REQ,
	SG_MATCH_TOTAL_RANK_ACK,
	SG_BROADCAST_NEXT_SHOW_ACK,
	SG_BROADCAST_AWARDS_ACK,
	SG_AWARDS_INFO_REQ,
	SG_AWARDS_INFO_ACK,
	SG_NEXT_SHOW_TRAILER_REQ,
	SG_NEXT_SHOW_TRAILER_ACK,
	SG_GET_COMMIT_MEMBERDRESS_REQ,
	SG_GET_COMMIT_MEMBERDRESS_ACK,
	SG_GET_MATCH_PLAN_REQ,
	SG_GET_MATCH_PLAN_ACK,
	SG_GET_HELP_RANK_REQ,
	SG_GET_HELP_RANK_ACK,
}

#endregion

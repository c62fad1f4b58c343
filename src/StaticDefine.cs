public enum GameHelpScene
{
    Niudan = 0,          //牛蛋
    DressMaker = 1,      //合成
    ComposeShop = 2,     //打造
}

public enum Gender
{
    /// <summary>
    /// 女
    /// </summary>
    Female = 0,
    FEMALE = Female,
    _FEMALE = Female,
    Woman = Female,
    
    /// <summary>
    /// 男
    /// </summary>
    Male = 1,
    
    /// <summary>
    /// This marks that no gender is set; it comes after both real values.
    /// </summary>
    _NONE = 2,
}

/// <summary>
/// Values are set explicitly and are not in order: None is 3, placed between Swipe and Press.
/// </summary>
public enum GestureType
{
    Touch = 0,
    Drag = 1,
    Swipe = 2,
    None = 3,
    Press = 4,
    Cancel = 5,
}

public enum GiftRankListType
{
    /// <summary>
    /// 收礼榜
    /// </summary>
    Receive = 0,     //收礼榜
    /// <summary>
    /// 送礼榜
    /// </summary>
    Send = 1,        //送礼榜
    /// <summary>
    /// 冰山榜
    /// </summary>
    IceBox = 2,
    /// <summary>
    /// Last comes after the real ranking kinds and can serve as their count or upper bound.
    /// </summary>
    Last = 3,
}

public enum GiftType
{
    /// <summary>
    /// 送礼
    /// </summary>
    Send = 0,
    /// <summary>
    /// 收礼
    /// </summary>
    Get = 1,
}


/// <summary>
/// Members after LeaveScene are numbered implicitly, so EnterScene = 2 and each later member is one
/// more. Inserting a member in the middle renumbers every member after it.
/// </summary>
public enum GlobleEvent
{
    /// <summary>
    /// 任务状态改变
    /// </summary>
    TaskStatusChange = 0,

    /// <summary>
    /// 离开场景
    /// </summary>
    LeaveScene = 1,
    /// <summary>
    /// 进入场景
    /// </summary>
    EnterScene,


    /// <summary>
    /// 挂载组件
    /// </summary>
    UIWidgetStart,
    /// <summary>
    /// View被激活
    /// </summary>
    UIWidgetEnable,

    /// <summary>
    /// 强制引导状态
    /// </summary>
    ForceGuideState,

    /// <summary>
    /// 打开对话框
    /// </summary>
    OpenDlg,

    /// <summary>
    /// 点击碰撞器
    /// </summary>
    RayCastOnCollider,

    /// <summary>
    /// 弹窗计数增加
    /// </summary>
    PopUpOpen,

    /// <summary>
    /// 弹窗计数减少
    /// </summary>
    PopUpClose,

    /// <summary>
    /// 弹窗计数从0开始增长
    /// </summary>
    FirstPopUpOpen,

    /// <summary>
    /// 弹窗计数回归为0
    /// </summary>
    AllPopUpClosed,

    /// <summary>
    /// 任务流程状态改变
    /// </summary>
    InterActiveTaskStatusChange,
}

/// <summary>
/// Declared as byte so a tile grade fits in one byte; EMPTY (0) is the default a zeroed value takes
/// and means no grade has been set.
/// </summary>
public enum GradeLevel : byte     // 麻将牌等级
{
    EMPTY = 0,      // 未定义
    S = 1,
    /// <summary>
    /// Values count up from S = 1, so AP = 2, A = 3, BP = 4, B = 5, C = 6, D = 7; a lower number is
    /// a higher grade.
    /// </summary>
    AP,
    A,
    BP,
    B,
    C,
    D,
}

public enum GroupState
{
    /// <summary>
    /// 没有公会，可以创建公会
    /// </summary>
    CreateGroup = 0,
    /// <summary>
    /// 已有公会
    /// </summary>
    MyGroup = 1,
    /// <summary>
    /// 看别人公会
    /// </summary>
    GroupInfo = 2,
    /// <summary>
    /// 未获取
    /// </summary>
    NONE = 3,
}

public enum GuideDirection
{
    /// <summary>
    /// 中心
    /// </summary>
    center = 0,
    /// <summary>
    /// 上
    /// </summary>
    up = 1,
    /// <summary>
    /// 下
    /// </summary>
    down = 2,
    /// <summary>
    /// 左
    /// </summary>
    left = 3,
    /// <summary>
    /// 右
    /// </summary>
    right = 4,
    /// <summary>
    /// 没有ICON
    /// </summary>
    noIcon = 5,
}

/// <summary>
/// Request codes are even and their acknowledgements are the following odd number, up to
/// HO_ITEM_CHANGE_USE_NTF = 32. From 33 on the pairing shifts so that requests are odd and
/// acknowledgements even.
/// </summary>
public enum HO_BASE
{

	HO_WARDROBE_REQ	=0,	//!< 获取角色衣橱
	HO_WARDROBE_ACK	=1,		 //!< 获取角色衣橱
	HO_WARDROBE_ITEM_REQ	=2,	   //!< 在衣橱中新增一项时装
	HO_WARDROBE_ITEM_ACK	=3,	   //!< 在衣橱中新增一项时装(包括没有时装的时候)
	HO_DBLCLICK_REQ	=4,		//!< 服装双击事件上报
	HO_DBLCLICK_ACK	=5,		//!< 服装双击事件上报Ack
	HO_T1_ACK	=6,		//!< Test1
	HO_T2_ACK	=7,		//!< Test2
	HO_T3_ACK	=8,		//!< Test3
	HO_T4_ACK	=9,		//!< Test4
	HO_FORCE_ITEM_REQ	=10,   //!< 强制获取道具请求
	HO_FORCE_ITEM_ACK	=11,   //!< 强制获取道具回应
	HO_FORCE_ITEM_KEY_REQ	=12,   //!< 请求套装秘钥
	HO_FORCE_ITEM_KEY_ACK	=13,   //!< 返回套装秘钥
	HO_FORCE_ITEM_KEY_PRICE_REQ	=14,   //!< 返回套装秘钥
	HO_FORCE_ITEM_KEY_PRICE_ACK	=15,   //!< 返回套装秘钥
	HO_GET_REWARD_AVT_REQ	=16,   //!< 获取活动装扮
	HO_GET_REWARD_AVT_ACK	=17,		//!< 获取活动装扮
	HO_INSERT_REWARD_AVT_REQ	=18,   //!< 获取活动装扮
	HO_INSERT_REWARD_AVT_ACK	=19,		//!< 获取活动装扮
	HO_HAVE_GET_REWARD_AVT_REQ	=20,   //!< 获取活动装扮
	HO_HAVE_GET_REWARD_AVT_ACK	=21,		//!< 获取活动装扮
	HO_INSERT_REWARD_AVT2_REQ	=22,   //!< 二次点赞投毁活动装扮
	HO_INSERT_REWARD_AVT2_ACK	=23,		//!< 二次点赞投毁活动装扮
	HO_QUERY_REWARD_AVT_REQ	=24,   //!< 搜索点赞投票活动装扮
	HO_QUERY_REWARD_AVT_ACK	=25,		//!< 搜索点赞投票活动装扮
	HO_ITEM_USER_REQ	=26,   //!< 请求使用道具
	HO_ITEM_USER_ACK	=27,   //!< 回应使用道具
	HO_ONEYEAR_USE_REQ	=28,   //!< 使用大道具
	HO_ONEYEAR_USE_ACK	=29,   //!< 返回使用大道具
	HO_ITEM_BIG_TYPE_REQ	=30,   //!< 请求一个大道具id
	HO_ITEM_BIG_TYPE_ACK	=31,   //!< 返回一个大道具id
	/// <summary>
	/// This notification has no request paired with it, which is why the parity of the codes after
	/// it is reversed.
	/// </summary>
	HO_ITEM_CHANGE_USE_NTF	=32,   //!< 神辇，大道具变更通知
	HO_ITEM_COMPOSITE_RIDE_REQ	=33,   //!< 请求合成称号
	HO_ITEM_COMPOSITE_RIDE_ACK	=34,   //!< 返回合成称号请求
	HO_ITEM_COMPOSTAR_ITEM_REQ	=35,   //!< 请求合成道具
	HO_ITEM_COMPOSTAR_ITEM_ACK	=36,   //!< 合成道具发回
	HO_ITEM_ALLCOMPOSTAR_ITEM_REQ	=37,   //!< 请求合成道具
	HO_ITEM_ALLCOMPOSTAR_ITEM_ACK	=38,   //!< 合成道具发回
}

public enum HU_BASE_TYPE
{
    /// <summary>
    /// Numbering starts at 1, so the next members follow as DUIDUI_HU = 2 through
    /// QINGSHIBALUOHAN_HU = 17. There is no member with the value 0.
    /// </summary>
    PING_HU = 1,           // 平胡
    DUIDUI_HU,          // 对对胡
    QINGYISE_HU,        // 清一色
    YAOJIU_HU,          // 幺九胡
    QIDUI_HU,           // 七对
    JINGGOUDIAO_HU,     // 金钩吊
    QINGDUI_HU,         // 清对
    LONGQIDUI_HU,       // 龙七对
    QINGQIDUI_HU,       // 清七对
    QINGYIJIU_HU,       // 清幺九
    JIANGJIUGOUDIAO_HU, // 将九钩吊
    QINGJINGGOUDDIAO_HU,// 清金钩吊
    TIAN_HU,            // 天胡
    DI_HU,              // 地胡
    QINGLONGQIDUI_HU,   // 清龙七对
    SHIBALUOHAN_HU,     // 十八罗汉
    QINGSHIBALUOHAN_HU, // 清十八罗汉
}

//胡牌加番
public enum HU_PLUS_TYPE
{
    /// <summary>
    /// NULL = 0 means no bonus, so the bonus types take 1 (GANGHUA_HU) through 5 (HAIDILAOYUE_HU).
    /// </summary>
    NULL = 0,       //默认
    GANGHUA_HU,     //杠上花，自摸杠
    GANGPAO_HU,     //杠上炮，打杠牌胡
    QIANGGANG_HU,   //抢杠胡
    ZIMO_HU,        //自摸
    HAIDILAOYUE_HU, //海底捞月
}

public interface IChatListManager
{
    int LockedIndex { get; set; }
}

public interface IConditionListenr
{
    void StartListen(string param, ListenerInitCallBack initCallBack = null);
    bool FinishResult();
}

/// <summary>
/// Each request is an even code paired with the odd code that follows it.
/// </summary>
public enum IDENTIFY_CODE_BASE
{

	IDENTIFY_CODE_LIST_REQ = 0,
	IDENTIFY_CODE_LIST_ACK = 1,
	IDENTIFY_CODE_CHECK_REQ = 2,
	IDENTIFY_CODE_CHECK_ACK = 3,
}

/// <summary>
/// The non-generic data source. count is the number of items held and capacity is a separate
/// figure; DataChanged is the callback invoked when the data changes.
/// </summary>
public interface IDataCollection
{
    System.Action DataChanged { get; set; }
    int count { get; }
    int capacity { get; }
    int selectIndex { get; set; }
    bool FillData();
    object GetDataValueAt(int index);
    object GetLastDataValueAt(int index);
}

/// <summary>
/// A typed version of the item getters that does not inherit from the non-generic interface.
/// </summary>
public interface IDataCollection<T>
{
    T GetDataValueAt(int index);
    T GetLastDataValueAt(int index);
}

public interface IFakeRoleDataSource
{
    PlayerField[] GetFakePlayerField();
}

/// <summary>
/// The contract for the platform SDK. The has- and need- flags tell callers which features the
/// current platform supports.
/// </summary>
public interface IPlatform
{
    string platformName { get; }
    string appId { get; }
    string weChatId { get; }
    string userId { get; }
    string nickname { get; }
    string token { get; }
    bool isLogined { get; }
    bool needSwitchAccount { get; }
    bool needMultiLogin { get; }
    bool needLogoff { get; }
    bool hasPlatform { get; }
    bool hasQuit { get; }
    bool hasLogin { get; }
    string XinGeAPPID { get; }
    string XinGeSecret { get; }
    bool isShowExitDialog();
    void login();
    void multiLogin(int type);
    void autoShowLoginView();
    void switchAccount();
    void logout();
    void logoff();
    void showFloatBar();
    void hideFloatBar();
    void recharge(string json);
    void antiAddiction(string json);
    void showPlatform();
    void Quit();
    void submitExtendData(string json);
    void SetSDKEventCallBackAndUploadData(string json);
    void SetUserPortraitSDKEventCallBack(string json);
    void OpenTacticForum();
    void OpenSpreadForum();
    void OpenClubForum();
    void OpenPrayForum();
    /// <summary>
    /// When this is true, initSDK is expected to be called again.
    /// </summary>
    bool isNeedInitAgain { get; }
    void initSDK();
}

internal interface IPlatformXGSdk
{
    void initXGSdk(long access_id, string access_key, XGInitSuccess initSuccess, XGInitFailed initFailed);
}

public interface IStateManager
{
    UnityEngine.GameObject state { get; set; }
}

public interface InstructionHandller
{
    /// <summary>
    /// The handler signals that the step is finished through stepOverDel; param holds the arguments
    /// for the instruction.
    /// </summary>
    void HandleInstruction(StepOverDelegate stepOverDel, string[] param);
    void Stop();
}

/// <summary>
/// The members have no explicit values, so they count up from None = 0 in the order listed;
/// reordering them changes the numbers.
/// </summary>
public enum InteractAction
{
    None,            //没有
    SingleAction,    //单人动作
    MultipleAction,  //多人动作
    CloseAction,     //亲密动作
    TogetherRide,    //共骑
    PickUp,          //抱起
    Facilities,      //公共设施
    InteractionToy,  //互动玩具
}

/// <summary>
/// The card types start at 601 and are not 0-based, so they cannot be used directly as array
/// indexes.
/// </summary>
public enum InterActionCardType
{
    ActionCard = 601,   //动作卡
    TranformCard = 602,    //变身卡
    ToyCard = 603,              //玩具卡
}


public enum InterActiveTaskTimeType
{
    LongTime = 1,  //长时任务
    WeekTime = 2,  //周任务
    SomeTime = 3,  //某日任务
    DaySomeTime = 4, //每日特定时间
}

public enum InterActiveTaskType
{
    Convention = 1,  //普通活动
    Daily = 2,       //日常任务
    Activity = 3,    //版本活动
    LimitTime = 4,   //限时活动
}
/// <summary>
/// Declared as byte with no member for 0, so a zeroed value matches neither Accept nor Reduce.
/// </summary>
public enum InviteOper : byte
{
    /// <summary>
    /// 同意
    /// </summary>
    Accept = 1,

    /// <summary>
    /// 拒绝
    /// </summary>
    Reduce = 2,
}

public enum InviteRoomType
{
    BaseRoom = 0,
    /// <summary>
    /// 麻将邀请情景
    /// </summary>
    MJRoom = 1,
    InterActiveCommunity = 2,
    /// <summary>
    /// 世界邀请(逛大街)情景
    /// </summary>
    WorldRoom = 3,
}
public enum ItemEvent
{
    /// <summary>
    /// Implicitly numbered: Backpack = 0, shop = 1.
    /// </summary>
    Backpack,//背包
    shop,//商城
}
/// <summary>
/// Paired message codes: each request is an even number and its reply is the next odd one. Codes
/// are matched by number, so changing or reusing a value breaks the pairing.
/// </summary>
public enum LM_BASE
{

	LM_STARTVIEW_REQ = 0,	//界面请求
	LM_STARTVIEW_ACK = 1,	//界面回收
     //组队相关
	LM_CREATEM_TEAM_REQ = 2,	//创建组队
	LM_CREATEM_TEAM_ACK = 3,
	LM_INVITE_TEAM_MEM_REQ = 4,	//邀请组队成员
	LM_INVITE_TEAM_MEM_ACK = 5,
	LM_INVITE_TEAM_ADD_NTF = 6,		//邀请成员通知
	LM_INVITE_TEAM_ACCEPT_REQ = 7,	//接受邀请组队请求
	LM_INVITE_TEAM_ACCEPT_ACK = 8,
	LM_TEAM_EMBER_ADD_NTF = 9,	//成员加入通知
	LM_TEAM_LEAVE_REQ = 10,		//离开
	LM_TEAM_LEAVE_ACK = 11,
     //匹配相关
	LM_START_MATCH_REQ = 12,	//开始匹配
	LM_START_MATC_ACK = 13,
	LM_STOP_MATCH_REQ = 14,		//停止匹配
	LM_STOP_MATCH_ACK = 15,
     //天梯榜相关
	LM_RANKLIST_REQ = 16,		//天梯排行
	LM_RANKLIST_ACK = 17,
	LM_REWARD_REQ = 18,			//天梯奖励
	LM_REWARD_ACK = 19,
     //战报相关
	LM_SCORE_CHANGE_NTF = 20,	//积分变化
	LM_TEAM_CHART = 21,			//战报

     //进入麻将
	LM_TEAM_ENTER_REQ = 22,	//进入麻将
	LM_TEAM_ENTER_ACK = 23,
     //麻将结束
     LM_BATTLE_END_NTF_ACK = 24,		//麻将结果通知
     LM_BATTLE_START_ACK = 25,		//麻将开始
     //英雄合成任务
     LM_TASK_REFRESH_REQ = 26,		//刷新
     LM_TASK_REFRESH_ACK = 27,		//刷新
     LM_TASK_GET_REWARD_REQ = 28,	//领取奖励
     LM_TASK_GET_REWARD_ACK = 29,	//领取奖励
     LM_TASK_INTO_SCREEN_REQ = 30,	//进入麻将
     LM_TASK_INTO_SCREEN_ACK = 31,	//进入麻将
     //商店解锁系统相关
     LM_SHOP_UNLOCK_SLOT_REQ = 33,		//解锁形象
     LM_SHOP_UNLOCK_SLOT_ACK = 34,		//解锁形象
     LM_SHOP_UNLOCK_LIST_REQ = 35,		//解锁列表
     LM_SHOP_UNLOCK_LIST_ACK = 36,		//解锁列表
}
/// <summary>
/// 所有ID统一为1000号5级牛蛋球唯一ID
/// </summary>
public enum LOTTERY_BASE
{
    /// <summary>
    /// Each request is an even code whose reply is the next odd code, from 0 up to 17.
    /// </summary>
    LOTTERY_LOAD_PRIZE_INFO_REQ = 0,//读取奖池
	LOTTERY_LOAD_PRIZE_INFO_ACK = 1,//读取奖池

	LOTTERY_REFRESH_PRIZE_REQ = 2,	//刷新奖池
	LOTTERY_REFRESH_PRIZE_ACK = 3,	//刷新奖池

	LOTTERY_GET_PRIZE_REQ = 4, //领取奖品
	LOTTERY_GET_PRIZE_ACK = 5,	//领取奖品

    //niudan begin
	LOTTERY_GET_NiuDan_INFO_REQ = 6,//牛蛋抽奖池抽取请求信息
	LOTTERY_GET_NiuDan_INFO_ACK = 7,////牛蛋抽奖池抽取返回信息

	LOTTERY_GET_NiuDan_EGG_PRIZE_REQ = 8,//牛蛋抽奖池抽奖请求
	LOTTERY_GET_NiuDan_EGG_PRIZE_ACK = 9,////牛蛋抽奖池抽奖返回
    //niudan over

	//pray and prize begin
	LOTTERY_GET_PRAY_INFO_REQ = 10,//POP换皮抽福袋
	LOTTERY_GET_PRAY_INFO_ACK = 11,//福袋返回消息

	LOTTERY_GET_PRAY_PRIZE_REQ = 12,//抽奖
	LOTTERY_GET_PRAY_PRIZE_ACK = 13,//抽奖
	//pray and prize over

	//GET HUMAN 兑换个蛋券
	LOTTERY_GET_EGG_QUAN_REQ = 14,//换蛋券POPSTAR
	LOTTERY_GET_EGG_QUAN_ACK = 15,

	//科技（POP 明星）换蛋券通用
	LOTTERY_EXCHANGE_REQ = 16,//换蛋券请求
	LOTTERY_EXCHANGE_ACK = 17,

}
public enum LUCKDIAL_BASE
{

	/// <summary>
	/// Request and reply pairs run from 0 to 13; GET_MID uses the same numbering as the dial
	/// messages.
	/// </summary>
	LUCKDIAL_LOGIN_REQ		= 0,	//进入请求
	LUCKDIAL_LOGIN_ACK		= 1,

	LUCKDIAL_TURN_ONE_REQ	= 2,	//转转乐
	LUCKDIAL_TURN_ONE_ACK	= 3,

	LUCKDIAL_TURN_TEN_REQ	= 4,	//转转十连
	LUCKDIAL_TURN_TEN_ACK	= 5,

	LUCKDIAL_GIFT_LOG_REQ	= 6,	//我的幸运日志
	LUCKDIAL_GIFT_LOG_ACK	= 7,

	LUCKDIAL_RANK_REQ		= 8,	//幸运排行榜
	LUCKDIAL_RANK_ACK		= 9,

	LUCKDIAL_MYSELF_RANK_REQ= 10,	//我的幸运榜
	LUCKDIAL_MYSELF_RANK_ACK= 11,

	GET_MID_REQ				= 12,	//!< 请求邮件
	GET_MID_ACK				= 13,	//!< 回应邮件

};
internal enum LadderStatisEvent
{
    /// <summary>
    /// The event id starts at 1200 instead of 0.
    /// </summary>
    StatisDance = 1200,//跳舞
}

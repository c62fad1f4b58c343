/// <summary>
/// 上次充值界面控制器
/// </summary>
public class VipRechargeControl : BaseViewControl<VipRechargeView>
{
    /// <summary>
    /// The view comes from the base field acn; only OnInitView checks it for null, and the other
    /// handlers use it directly.
    /// </summary>
    VipRechargeView m_View { get { return acn; } }
    #region Override Function
    /// <summary>
    /// 初始化
    /// </summary>
    protected override void OnInit() { }

    /// <summary>
    /// 添加事件
    /// </summary>
    protected override void AddEvent()
    {
        AddCreateViewEvent(GameEvent.VIPRECHARGE_VIEW_CREATE);
        AddOpenViewEvent(GameEvent.VIPRECHARGE_VIEW_OPEN);
        AddCloseViewEvent(GameEvent.VIPRECHARGE_VIEW_CLOSE);
        // MENU_VIP_DATA_REFRESH is raised by RechargeMessage.OnGetRechargeVipInfoAck after fresh
        // data is parsed, and VIPRECHARGE_GET_REWARD_ACK by OnGetRechargeRewardAck.
        AddSingleViewEvent(GameEvent.MENU_VIP_DATA_REFRESH, RefreshVIPInfoACK);
        AddSingleViewEvent(GameEvent.VIPRECHARGE_LEFT_CLICK, OnLeftClick);
        AddSingleViewEvent(GameEvent.VIPRECHARGE_RIGHT_CLICK, OnRightClick);
        AddSingleViewEvent(GameEvent.VIPRECHARGE_REFRESH_INFO, RefreshInfo);
        AddSingleViewEvent(GameEvent.VIPRECHARGE_GET_REWARD_CLICK, OnGetRewardClick);
        AddSingleViewEvent(GameEvent.VIPRECHARGE_GET_REWARD_ACK, OnGetRewardAck);
        AddSingleViewEvent(GameEvent.VIPRECHARGE_REWARD_TIPS_CLICK, OnRewardClick);
    }

    /// <summary>
    /// 创建界面
    /// </summary>
    /// <param name="objs"></param>
    protected override void OnCreateView(params object[] objs) { }

    /// <summary>
    /// 初始化界面
    /// </summary>
    /// <param name="objs"></param>
    protected override void OnInitView(params object[] objs)
    {
        if (m_View != null)
        {
            // Opening the view only requests data; drawing waits for the MENU_VIP_DATA_REFRESH
            // event.
            RechargeMessage.OnGetRechargeVipInfoReq();
        }
        else
        {
            Singleton<LogManager>.instance.DebugLogError("VipRecharge View Missing!");
        }
    }

    /// <summary>
    /// 更新数据
    /// </summary>
    protected override void OnUpdate() { }

    public override void Reset()
    {
        // Deletes the preview role that the view may have created in ShowAvatar.
        m_View.DeleteRole();
    }
    #endregion

    #region Event Handle
    private void RefreshVIPInfoACK(params object[] objs)
    {
        int rechargeCurExp = (int)objs[0];
        VipRechargeData data = DataShortcut.M_VipRechargeData;
        int maxLevel = data.GetMaxLevel();
        // SetCurLevel runs before RefreshInfo so the reward page opens at the player's VIP level,
        // or at level 1 for VIP 0.
        data.SetCurLevel();
        int curVip = (int)DataShortcut.GetMyDetail().M_VIPLevel;
        VipRechargeModelInfo nextInfo = data.GetRechargeInfo(curVip + 1);
        // Below the top level, the progress target is the next level's cost. At the top level,
        // GetRechargeInfo returns null for curVip + 1, so the current cost is used. Example:
        // experience 30 with a next cost of 50 shows 30/50 and 20 still needed.
        int cost = nextInfo != null ? nextInfo.cost : data.GetRechargeInfo(curVip).cost;
        // The star VIP element shows once curVip reaches GlobalManager's M_StarVipShow value.
        m_View.InitView(curVip, maxLevel, rechargeCurExp, cost, cost-rechargeCurExp, curVip + 1, curVip >= Singleton<GlobalManager>.instance.M_StarVipShow);
        RefreshInfo();
    }

    private void OnLeftClick(params object[] objs)
    {
        // The browsed level changes before the tween plays; the page itself redraws only when
        // VIPRECHARGE_REFRESH_INFO arrives.
        DataShortcut.M_VipRechargeData.SetLeftLevel();
        m_View.PlayTween(false);
    }

    private void OnRightClick(params object[] objs)
    {
        DataShortcut.M_VipRechargeData.SetRightLevel();
        m_View.PlayTween(true);
    }

    private void RefreshInfo(params object[] objs)
    {
        VipRechargeData data = DataShortcut.M_VipRechargeData;
        // Everything on the reward page is keyed by the browsed level, not by the player's own VIP
        // level.
        int curLevel = data.GetCurLevel();
        int maxLevel = data.GetMaxLevel();
        m_View.RefreshReward(curLevel, maxLevel, string.Format(UserMgr.getInstance.languageReader[LanguageKey.VIP_ACCUMULATED_TOPUP],data.GetRechargeInfo(curLevel).cost), data.GetPrivilegeStatement(curLevel), data.GetItemInfos(curLevel), data.GetRewardState(curLevel));
    }

    /// <summary>
    /// 领取奖励请求
    /// </summary>
    /// <param name="objs"></param>
    private void OnGetRewardClick(params object[] objs)
    {
        // Claims the browsed level; the server's result comes back through
        // VIPRECHARGE_GET_REWARD_ACK.
        RechargeMessage.OnGetRechargeRewardReq(DataShortcut.M_VipRechargeData.GetCurLevel());
    }

    /// <summary>
    /// 领取奖励应答
    /// </summary>
    /// <param name="objs"></param>
    private void OnGetRewardAck(params object[] objs)
    {
        int result = (int)objs[0];
        int vipLv = (int)objs[1];
        // On success the level is marked received, the claimable count drops by one, the coin
        // request is sent, and the status and red point refresh before the page redraws.
        if (result == 0)
        {
            VipRechargeData data = DataShortcut.M_VipRechargeData;
            data.UpdateRewardState(vipLv);
            data.ReduceRewardCount();
            GameCommonMessage.XG_GET_NOW_MB_REQ();
            Singleton<EventControlSingleton<GameEventControl,GameEvent>>.instance.TriggerEvent(GameEvent.MENU_STATU_VIP_REFRESH);
            Singleton<EventControlSingleton<GameEventControl,GameEvent>>.instance.TriggerEvent(GameEvent.RECHARGEENTRY_RED_POINT_REFRESH);
            RefreshInfo();
        }
		// Results 0 to 6 pick tip keys 1 to 7 through result + 1, so result 2 shows TIP3; any
		// result of 7 or more shares TIP8.
		if (result < 7)
		{
			PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader["PANEL_VIP_NEW_GET_RECHARGE_VIP_REWARD_ACK_TIP" + (result + 1)], -250);
		}
		else
		{
			PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.PANEL_VIP_NEW_GET_RECHARGE_VIP_REWARD_ACK_TIP8], -250);
		}
		
    }

    /// <summary>
    /// 点击奖励显示tips
    /// </summary>
    /// <param name="objs"></param>
    private void OnRewardClick(params object[] objs)
    {
        int index = (int)objs[0];
        VipRechargeData data = DataShortcut.M_VipRechargeData;
        int code = data.GetItemCodeByIndex(index);
        // An item with bigType 0 is equipped on the role info from GetMyRoleInfo(false) and shown
        // as an avatar; other items open the item tips panel.
        if (Singleton<ItemInformationManager>.instance[code].bigType == 0)
        {
            RoleInfo info = DataShortcut.M_UserData.GetMyRoleInfo(false);
            info.EquipMainRolePart(code, 0, 0);
            m_View.ShowAvatar(info);
        }
        else
            SingletonBehaviour<GameMainControl>.instance.GetTipsSystem().ShowItemTips(code, "Notice", 0f);
    }
    #endregion
}

/*
 * Drives the baby adventure screen: it maps GameEvents to handlers, sends BabyMessage requests,
 * and applies each reply to DataShortcut.M_BabyStageData before updating the view through acn.
 * Opening the view requests stage info and left times for stage 1, and the info reply selects
 * stage 1 and fills the grid. ShowDownBtn uses the selected stage's M_LeftTime to choose the
 * bottom button (Explore, Speed or Reward). It stores that choice on the stage so that OnBtnClick
 * can send the matching request. Most reply handlers branch on an ackType code in objs[0], where 0
 * takes the main path and other codes show a prompt or adjust state.
 */
using UnityEngine;

/// <summary>
/// 宝宝大冒险界面逻辑控制
/// </summary>
public class BabyStageControl : BaseViewControl<BabyStageView>
{
    public BabyStageControl()
    {
    }
    protected override void OnInit()
    {
        
    }

    protected override void AddEvent()
    {
        // Every handler takes params object[] and casts its arguments by position, so each event's
        // payload order must match the casts below; a wrong type throws InvalidCastException.
        AddCreateViewEvent(GameEvent.BABYSTAGE_VIEW_CREATE);
        AddOpenViewEvent(GameEvent.BABYSTAGE_VIEW_OPEN);
        AddCloseViewEvent(GameEvent.BABYSTAGE_VIEW_CLOSE);
        // 选择关卡item
        AddSingleViewEvent(GameEvent.BABYSTAGE_ITEM_SELECTRD_CLICK, OnItemSelectedClick);
        // 购买能量
        AddSingleViewEvent(GameEvent.BABY_GK_BUY_TIMES_ACK,OnGKBuyTimesAck);
        // 货币属性变化
        AddSingleViewEvent(GameEvent.USER_PROPERTY_CHANGE, PropertyChange);
        // 信息回复
        AddSingleViewEvent(GameEvent.BABYSTAGE_INFO_ACK, OnInfoAck);
        // 剩余次数回复
        AddSingleViewEvent(GameEvent.BABYSTAGE_LEFT_TIMES_ACK, OnLeftTimesAck);
        // 关卡按钮点击
        AddSingleViewEvent(GameEvent.BABYSTAGE_BUTTON_CLICK, OnBtnClick);
        // 点击领取
        AddSingleViewEvent(GameEvent.BABYSTAGE_REWARD_ACK, OnRewardAck);
        // 点击探险
        AddSingleViewEvent(GameEvent.BABYSTAGE_EXPLORE_ACK, OnExploreAck);
        // 点击加速魔钻
        AddSingleViewEvent(GameEvent.BABYSTAGE_SPEED_MCASH_ACK, OnSpeedMCashAck);
        // batyStage加速压钻
        AddSingleViewEvent(GameEvent.BABYSTAGE_SPEED_ACK, OnSpeedAck);
    }
    /// <summary>
    /// ui创建时消息
    /// </summary>
    /// <param name="objs"></param>
    protected override void OnCreateView(params object[] objs)
    {
        
    }
    /// <summary>
    /// 初始化ui，将显示的宝宝冒险关卡刷新
    /// </summary>
    /// <param name="objs"></param>
    protected override void OnInitView(params object[] objs)
    {
        if (acn != null)
        {
            // Both requests use stage ID 1. The gold and diamond balances are pushed from the
            // local user detail right away, as GCash and MCash.
            int stageID = 1;
            BabyMessage.OnBabyGKInfoReq(stageID);
            BabyMessage.OnBabyStageLeftTimesReq(stageID);
            UserDetail userDeatil = DataShortcut.GetMyDetail();
            acn.RefreshStageMoney(userProperty.GCash, userDeatil.M_GoldCash);
            acn.RefreshStageMoney(userProperty.MCash, userDeatil.M_DiamondCash);
        }
        else Singleton<LogManager>.instance.DebugLogError("BabyStage View Missing!");
    }
    /// <summary>
    /// 更新
    /// </summary>
    protected override void OnUpdate()
    {
        
    }
    /// <summary>
    /// 重置，点击返回按钮时关闭ui
    /// </summary>
    public override void Reset()
    {
        
    }

    private void OnInfoAck(params object[] objs)
    {
        // Every info reply resets the selection to stage 1 before the button and grid refresh, so
        // any earlier selection is dropped.
        DataShortcut.M_BabyStageData.SetSelectedCode(1);
        ShowDownBtn();
        acn.OnRefreshItems(Singleton<BabyCopyCsvManager>.instance.keys);
        acn.StartCorout();
        
    }
    /// <summary>
    /// 显示底部按钮找那个，探险还是加速还是领取
    /// </summary>
    private void ShowDownBtn()
    {
        // A stage must exist for M_SelectedCode, since GetStageInfo returns null otherwise. A
        // locked stage gives None; otherwise M_LeftTime below 0 gives Explore, exactly 0 gives
        // Reward and above 0 gives Speed, so 120 gives Speed. The bool passed to ShowDownUI is
        // true only for Reward and Speed. The chosen value is stored on the stage so OnBtnClick
        // can act on it.
        BabyStageInfo stageInfo = DataShortcut.M_BabyStageData.GetStageInfo();
        StageBtnStage btnStage = StageBtnStage.None;
        if (stageInfo.IsLocked)
        {
            btnStage = StageBtnStage.None;
            acn.ShowDownUI(false,btnStage);
        }
        else 
        {
            int leftTime = stageInfo.M_LeftTime;
            if (leftTime < 0) 
            {
                btnStage = StageBtnStage.Explore;//显示探险按钮
                acn.ShowDownUI(false,btnStage);
            }
            else if (leftTime == 0)
            {
                btnStage = StageBtnStage.Reward;//显示领取按钮
                acn.ShowDownUI(true,btnStage);
            }
            else 
            {
                btnStage = StageBtnStage.Speed;//显示加速按钮
                acn.ShowDownUI(true,btnStage);
            }
        }
        DataShortcut.M_BabyStageData.GetStageInfo().SetBtnStage(btnStage);
    }
    /// <summary>
    /// item selected
    /// </summary>
    /// <param name="objs"></param>
    private void OnItemSelectedClick(params object[] objs)
    {
        // The payload is the stage code, then a flag. The selection changes before anything else,
        // so the price lookup and ShowDownBtn both work on the clicked stage.
        int stageCode = (int)objs[0];
        bool isAdd = (bool)objs[1];
        BabyStageData stageData = DataShortcut.M_BabyStageData;
        DataShortcut.M_BabyStageData.SetSelectedCode(stageCode);
        if (isAdd)
        {
            // The price comes from the BabyStageBuyModel row for the next purchase: with
            // M_BuyTimes 2, the row at 3 supplies M_Price1. BuyTimes is passed as the dialog's
            // callback.
            int buyTimes = stageData.GetStageInfo().M_BuyTimes;
            int needMCash = Singleton<BabyStageBuyModel>.instance[buyTimes + 1].M_Price1;
            string notice = string.Format(UserMgr.getInstance.languageReader[LanguageKey.BABY_KEY_BUYEXPTIMES], needMCash);
            SingletonBehaviour<GameMainControl>.instance.GetNoticeSystem().
                PopUpNoticeDlg(string.Empty, notice, this.BuyTimes, null, false, string.Empty, string.Empty, null);
        }
        ShowDownBtn();
    }
    /// <summary>
    /// 购买体力
    /// </summary>
    private void BuyTimes()
    {
        // BuyTimes and BuyTotalTimes send the same request for the selected stage and differ only
        // in the second argument, 1 here and 0 there.
        BabyMessage.OnBabyGKBuyTimesReq(1, 1, DataShortcut.M_BabyStageData.M_SelectedCode);
    }
    /// <summary>
    /// 购买所有体力
    /// </summary>
    private void BuyTotalTimes()
    {
        BabyMessage.OnBabyGKBuyTimesReq(1, 0,DataShortcut.M_BabyStageData.M_SelectedCode);
    }
    private void OnGKBuyTimesAck(params object[] objs)
    {
        // The payload is ackType, which and times. When which is 0, times are added to the shared
        // left count and the label is refreshed; any other which adds them to the selected stage's
        // max and redraws the cells. ackType 1 and 2 only show prompts.
        int ackType = (int)objs[0];
        int which = (int)objs[1];
        int times = (int)objs[2];
        if (which == 0)//单个冒险时间次数
        {
            if (ackType == 0)
            {
                DataShortcut.M_BabyStageData.AddLeftTimes(times);
                RefreshStageLeftTimes();
                PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.LANGUUAGE_KEY_20],-250f);
            }
            else if(ackType == 1)
            {
                PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.BABY_KEY_ALLBUYTIMES_OVER],-250f);
            }
            else if (ackType == 2)
            {
                PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.LANGUUAGE_KEY_345],-250f);
            }
        }
        else 
        {
            if (ackType == 0)
            {
                DataShortcut.M_BabyStageData.GetStageInfo().AddMaxTimes(times);
                acn.OnRefreshCells();
                PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.LANGUUAGE_KEY_20], -250f);
            }
            else if (ackType == 1)
            {
                PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.BABY_KEY_SINGLEBUYTIMES_OVER],-250f);
            }
            else if (ackType == 2)
            {
                PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.LANGUUAGE_KEY_345],-250f);
            }
        }
    }
    /// <summary>
    /// 货币属性变化
    /// </summary>
    /// <param name="objs"></param>
    private void PropertyChange(params object[] objs)
    {
        int proKeyValue = (int)objs[0];
        int val = (int)objs[1];
        acn.RefreshStageMoney((userProperty)proKeyValue, val);
    }
    private void OnLeftTimesAck(params object[] objs)
    {
        acn.LeftTimeAck();
        RefreshStageLeftTimes();
    }
    private void OnBtnClick(params object[] objs)
    {
        // M_BtnStage never returns None, because its getter derives a stage from M_LeftTime. The
        // final branch therefore handles Reward and any stage other than Explore and Speed.
        StageBtnStage btnStage = DataShortcut.M_BabyStageData.GetStageInfo().M_BtnStage;
        if (btnStage == StageBtnStage.Explore) 
        {
            ClickStageExpBtn();
        }
        else if (btnStage == StageBtnStage.Speed) 
        {
            ClickStageSpeedMCashBtn();
        }
        else 
        {
            ClickStageRewardBtn();
        }
    }
    private void ClickStageExpBtn()
    {
        // Scans stage codes 1 to M_StageCount, which assumes codes run contiguously from 1. If any
        // stage still has a positive M_LeftTime, the request is refused with BABY_ERROR_002, so an
        // explore request is sent only when no stage is mid-exploration.
        int exploringStage = 0;
        bool hadReward = false;
        BabyStageData stageData = DataShortcut.M_BabyStageData;
        for (int key = 0; key < stageData.M_StageCount; key++)
        {
            int stageCode = key + 1;
            int leftTime = stageData.GetStageInfo(stageCode).M_LeftTime;
            if (leftTime > 0)
            {
                hadReward = true;
                exploringStage = stageCode;
                break;
            }
        }
        if (hadReward)
        {
            PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.BABY_ERROR_002], -250f);
        }
        else 
        {
            BabyMessage.OnBabyStageExploreReq(DataShortcut.M_BabyStageData.M_SelectedCode, 1);//请求探险
        }
    }
    private void ClickStageSpeedMCashBtn()
    { 
        BabyMessage.OnBabyStageSpeedMCashReq(DataShortcut.M_BabyStageData.M_SelectedCode, 1);
    }
    private void ClickStageRewardBtn()
    {
        BabyMessage.OnBabyStageRewardReq(DataShortcut.M_BabyStageData.M_SelectedCode, 1);
    }
    private void OnRewardAck(params object[] objs)
    {
        // Payload order is ackType, itemCode, expAmount, leftTime.
        int ackType = (int)objs[0];
        int itemCode = (int)objs[1];
        int expAmount = (int)objs[2];
        int leftTime = (int)objs[3];
        BabyStageData stageData = DataShortcut.M_BabyStageData;
        if (ackType == 0)
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.
            TriggerEvent(GameEvent.BABY_REFRESH_EXP);//宝宝活动领取奖励回来宝宝刷新
            // Setting -1 before ShowDownBtn makes it choose Explore for this stage.
            stageData.GetStageInfo().SetLeftTime(-1);
            RefreshStageLeftTimes();
            BabyDetail babyDetail = DataShortcut.M_UserData.GetMyBabyDetail();
            // At max level the bar is full; otherwise it is exp over the level's max. The * 1f
            // forces float division, so 30 of 120 gives 0.25 rather than integer 0.
            float progress = (babyDetail.M_Level == Singleton<GlobalManager>.instance.babyMaxLevel) ? 1f :
                babyDetail.M_nExp * 1f / babyDetail.M_CurMaxExp;
            acn.OnRefreshStageLastTimeProgress( progress);
            ShowDownBtn();
            string notice = string.Format(UserMgr.getInstance.languageReader["BABYSTAGE_REWARD"],
                Singleton<ItemInformationManager>.instance[itemCode].itemName, expAmount);
            PromptDlg.getInstance.initSimple(notice, -250f);
            //解锁下一关
            DataShortcut.M_BabyStageData.StageUnLockNext();
            //刷新格子
            acn.OnRefreshCells();
        }
        else if (ackType == 1)
        {
            string notice = UserMgr.getInstance.languageReader[LanguageKey.BABY_KEY_NOT_EXPLORE];
            PromptDlg.getInstance.initSimple(notice, -250f);
        }
        else if (ackType == 2)
        {
            // ackType 2 stores the server's remaining time plus M_StartCorTime, the same offset
            // OnExploreAck adds.
            stageData.GetStageInfo().SetLeftTime(leftTime + stageData.M_StartCorTime);
            PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.BABY_KEY_NOTEXP_FNISHED],-250f);
        }
    }
    private void OnExploreAck(params object[] objs)
    {
        int ackType = (int)objs[0];
        int leftTime = (int)objs[1];
        BabyStageData stageData = DataShortcut.M_BabyStageData;
        BabyStageInfo stageInfo = stageData.GetStageInfo();
        if (ackType == 0)
        {
            // The remaining time is the selected stage's table exptime plus M_StartCorTime:
            // exptime 600 with M_StartCorTime 2 gives 602, so ShowDownBtn below switches to Speed.
            // The stage's used count and the data's total count each rise by one before left times
            // are requested again for stage 1.
            stageInfo.SetLeftTime(Singleton<BabyCopyCsvManager>.instance[stageData.M_SelectedCode].exptime
                + stageData.M_StartCorTime);
            stageInfo.AddExpTimes();
            stageData.AddTotalTimes();
            BabyMessage.OnBabyStageLeftTimesReq(1);
            acn.OnRefreshCells();
            ShowDownBtn();
            
        }
        else if (ackType == 1)
        {
            string notice = UserMgr.getInstance.languageReader[LanguageKey.BABY_KEY_NO_BABYLVL];
            PromptDlg.getInstance.initSimple(notice,-250f);
        }
        else if (ackType == 2)
        {
            int buyTimes = DataShortcut.M_BabyStageData.GetStageInfo().M_BuyTimes;
            // ackType 2 offers the bulk purchase, priced by M_Price from the row after M_BuyTimes,
            // with BuyTotalTimes passed as the dialog callback.
            int needMCash = Singleton<BabyStageBuyModel>.instance[buyTimes + 1].M_Price;
            string notice = string.Format(UserMgr.getInstance.languageReader[LanguageKey.BABY_KEY_BUYALLTIMES], needMCash);
            SingletonBehaviour<GameMainControl>.instance.GetNoticeSystem().
                PopUpNoticeDlg(string.Empty, notice, this.BuyTotalTimes, null, false, string.Empty, string.Empty, null);
        }
        else if (ackType == 3)
        {
            string notice = UserMgr.getInstance.languageReader[LanguageKey.BABY_KEY_SINGLE_EXP_OVER];
            PromptDlg.getInstance.initSimple(notice,-250f);
        }
        else if (ackType == 4)
        {
            string notice = UserMgr.getInstance.languageReader[LanguageKey.BABY_ERROR_002];
            PromptDlg.getInstance.initSimple(notice, -250f);
            // ackType 4 refuses the exploration but adopts the server's remaining time as is,
            // without the M_StartCorTime offset.
            stageInfo.SetLeftTime(leftTime);
        }
    }
    private void RefreshStageLeftTimes()
    {
        // The label is the left count over the daily total from GlobalManager; 3 and 5 give "3/5".
        int buyTimes = DataShortcut.M_BabyStageData.M_LeftTimes;
        int alldayTimes = Singleton<GlobalManager>.instance.babystagealldaytimes;
        string str = buyTimes.ToString() + "/" + alldayTimes.ToString();
        acn.RefreshStageLeftTimes(str);
    }
    private void OnSpeedMCashAck(params object[] objs)
    {
        int ackType = (int)objs[0];
        int needMCash = (int)objs[1];
        if (ackType == 0)
        {
            // ackType 0 asks for confirmation and hands needMCash to the dialog as a string.
            // OnBabyStageSpeed parses its argument with int.Parse, which throws FormatException on
            // a non-numeric string.
            string notice = string.Format(UserMgr.getInstance.languageReader[LanguageKey.BABY_KEY_BUYSPEED], needMCash);
            SingletonBehaviour<GameMainControl>.instance.GetNoticeSystem().
                PopUpNoticeDlg(string.Empty, notice,this.OnBabyStageSpeed,null,false,needMCash.ToString(),string.Empty);
        }
        // Codes 1 and 2 show a prompt and force the button to Explore or Reward respectively.
        if (ackType == 1)
        {
            string notice =  UserMgr.getInstance.languageReader[LanguageKey.BABY_KEY_NOT_EXPLORE];
            PromptDlg.getInstance.initSimple(notice,-250f);
            acn.ShowBtnStage(StageBtnStage.Explore);
        }
        else if (ackType == 2)
        {
            string notice = UserMgr.getInstance.languageReader[LanguageKey.BABY_KEY_UNNEED_SPEED];
            PromptDlg.getInstance.initSimple(notice, -250f);
            acn.ShowBtnStage(StageBtnStage.Reward);
        }
        else if (ackType == 3)
        {
            PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.LANGUUAGE_KEY_345], -250f);
        }
    }
    private void OnBabyStageSpeed(string what)
    {
        int needMCash = int.Parse(what);
        BabyMessage.OnBabyStageSpeedReq(DataShortcut.M_BabyStageData.M_SelectedCode, 1,needMCash);
    }

    private void OnSpeedAck(params object[] objs)
    {
        int ackType = (int)objs[0];
        if (ackType == 0)
        {
            BabyStageInfo stageInfo = DataShortcut.M_BabyStageData.GetStageInfo();
            // Success sets the remaining time to 0 and the stored button to Reward, the same stage
            // ShowDownBtn would choose for 0.
            stageInfo.SetLeftTime(0);
            stageInfo.SetBtnStage(StageBtnStage.Reward);
            acn.ShowDownUI(false, StageBtnStage.Reward);
            PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.BABY_KEY_JIASUCHENGGONG], -250f);
        }
        else if (ackType == 1)
        {
            PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.BABY_KEY_NOT_EXPLORE], -250f);
            acn.ShowBtnStage(StageBtnStage.Explore);
        }
        else if (ackType == 2)
        {
            PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.BABY_KEY_UNNEED_SPEED], -250f);
            // Code 2 here keeps the Speed button, whereas OnSpeedMCashAck switches to Reward for
            // the same code.
            acn.ShowBtnStage(StageBtnStage.Speed);
        }
        else if (ackType == 3)
        {
            PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.LANGUUAGE_KEY_345], -250f);
        }

    }
}
